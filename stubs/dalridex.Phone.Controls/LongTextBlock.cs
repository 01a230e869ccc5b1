// Stand-in for LongTextBlock of the maker's control library dalridex.Phone.Controls, which can't
// be had: shows its text as a column of TextBlocks, one a paragraph, so that no TextBlock passes
// the phone's 2048-pixel limit.
using System;
using System.Windows;
using System.Windows.Controls;

namespace dalridex.Phone.Controls
{
    public class LongTextBlock : UserControl
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(LongTextBlock), new PropertyMetadata(null, OnTextChanged));

        private readonly StackPanel paragraphs = new StackPanel();

        public LongTextBlock()
        {
            Content = paragraphs;
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LongTextBlock block = (LongTextBlock)d;
            block.paragraphs.Children.Clear();
            string text = (string)e.NewValue ?? string.Empty;
            foreach (string paragraph in text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                block.paragraphs.Children.Add(new TextBlock { Text = paragraph.Trim(), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12, 0, 12, 12) });
            }
        }
    }
}
