/*
 * Shows every image of one post chosen through the query string. OnNavigatedTo parses selectedItem
 * as an index and looks the post up in the App.ViewModel collection that source names. It then
 * binds the page to an ImageLinkItem that lists the thumbnail first and then each img of the
 * post's HTML in document order.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using dalridex.Wordpress.Data;

namespace SolneRio
{
    /// <summary>
    /// Lists the images of the post that DetailsPage shows: its thumbnail and each img of its
    /// content.
    /// </summary>
    public partial class ImageGallery : PhoneApplicationPage
    {
        public ImageGallery()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // selectedItem is the post's position within the collection that source names: with
            // source Featured, 3 selects App.ViewModel.Featured[3].
            int index = int.Parse(NavigationContext.QueryString["selectedItem"]);
            Post p = null;
            switch (NavigationContext.QueryString["source"])
            {
                case "Posts":
                    p = App.ViewModel.Items[index];
                    break;
                case "PageTwo":
                    p = App.ViewModel.PageTwo[index];
                    break;
                case "Featured":
                    p = App.ViewModel.Featured[index];
                    break;
            }
            ImageLinkItem images = new ImageLinkItem();
            if (!String.IsNullOrEmpty(p.Thumbnail))
            {
                images.ImageList.Add(new ImageLink { URL = new Uri(p.Thumbnail, UriKind.RelativeOrAbsolute) });
            }
            // Scans RawContent rather than Content, because Content has its tags stripped. Only
            // double-quoted src values are caught, so <img class="a" src="/x.jpg"> adds /x.jpg.
            foreach (Match m in Regex.Matches(p.RawContent, "<img[^>]*src=\"([^\"]*)\""))
            {
                images.ImageList.Add(new ImageLink { URL = new Uri(m.Groups[1].Value, UriKind.RelativeOrAbsolute) });
            }
            DataContext = images;
        }
    }
}
