using System;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using dalridex.Wordpress;

namespace SolneRio
{
    /// <summary>
    /// Sends a comment on the post whose postID DetailsPage passed, then returns to the post.
    /// </summary>
    public partial class Comment : PhoneApplicationPage
    {
        private int postID;

        public Comment()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            postID = int.Parse(NavigationContext.QueryString["postID"]);
        }

        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // The handler is attached per send and removed on completion, as DetailsPage does.
            App.ViewModel.wp.submit_comment_complete += new Event(wp_submit_comment_complete);
            App.ViewModel.wp.submit_comment(postID, txtName.Text, txtEmail.Text, txtComment.Text);
            Progress.IsIndeterminate = true;
        }

        private void wp_submit_comment_complete(object item, EventArgs args)
        {
            App.ViewModel.wp.submit_comment_complete -= new Event(wp_submit_comment_complete);
            Progress.IsIndeterminate = false;
            MessageBox.Show("Comment: " + ((dalridex.Wordpress.Data.Comment)item).Status);
            NavigationService.GoBack();
        }
    }
}
