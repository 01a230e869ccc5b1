// Stand-in for the phone's System.Windows.MessageBox, so that dalridex.Wordpress runs on .NET
// here: Show writes the text to standard output instead of opening a dialog.
namespace System.Windows
{
    public static class MessageBox
    {
        /// <summary>
        /// Writes the message to standard output.
        /// </summary>
        public static void Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
        }
    }
}
