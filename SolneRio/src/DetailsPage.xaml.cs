/*
 * Shows one Post from one of three view-model lists ("Posts", "PageTwo", "Featured"), picked by
 * the source and selectedItem query values, and lets the user step through that list, refresh the
 * post, comment on it, or open it elsewhere. Each time the DataContext changes, SetDataSource or
 * the refresh callback runs IsMarketplace and IsYoutube. These scan the post's raw content for
 * known link prefixes and set MarketplaceEnabled and YoutubeVideo. Both properties raise
 * PropertyChanged, and the Marketplace setter also adds or removes a menu item on the application
 * bar. The index and source fields are the shared state handed on to the comment and gallery
 * pages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using dalridex.Wordpress.Data;
using Microsoft.Phone.Tasks;
using dalridex.Wordpress;

namespace SolneRio
{
    public partial class DetailsPage : PhoneApplicationPage, INotifyPropertyChanged
    {
        public DetailsPage()
        {
            InitializeComponent();
            // itm is created by its field initializer before this constructor body runs, so it can
            // be set up here; it goes on the application bar only when MarketplaceEnabled becomes
            // true.
            itm.Text = "find in zune";
            itm.Click += appbar_app_Click;
            // The page's own DataContext is replaced by a Post, so the YouTube button's
            // DataContext is set to the page itself to reach YoutubeVideo.
            btnYoutube.DataContext = this;
        }
        ApplicationBarMenuItem itm = new ApplicationBarMenuItem();
        /// <summary>
        /// Names the list the post comes from; it is read from the query string and passed on to
        /// the comment and gallery pages.
        /// </summary>
        string source = "";
        /// <summary>
        /// Position of the shown post in that list; it starts at 0.
        /// </summary>
        private int index;
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            string selectedIndex = "";
            // The single & evaluates both lookups, so source is read even when selectedItem is
            // missing; data is loaded only when both are present.
            if (NavigationContext.QueryString.TryGetValue("selectedItem", out selectedIndex)
                & NavigationContext.QueryString.TryGetValue("source", out source))
            {
                // int.Parse throws on a non-numeric value; a negative value keeps the current
                // index, so selectedItem=-1 on first navigation shows item 0.
                if (int.Parse(selectedIndex) >= 0)
                {
                    index = int.Parse(selectedIndex);
                }
                SetDataSource(source);
            }
        }

        /// <summary>
        /// Prefixes looked for in a post's raw content; each Marketplace form is followed by an app
        /// ID and the YouTube one by a video ID.
        /// </summary>
        static DetailsPage()
        {
            MarketplaceKeys = new List<string>();
            MarketplaceKeys.Add("http://redirect.zune.net/External/LaunchZuneProtocol.aspx?pathuri=navigate%3FphoneAppID%3D");
            MarketplaceKeys.Add("http://social.zune.net/redirect?type=phoneApp&id=");
            MarketplaceKeys.Add("http://social.zune.net/External/LaunchZuneProtocol.aspx?pathuri=navigate%3FphoneAppID%3D");
            YoutubeKeys = new List<string>();
            YoutubeKeys.Add("http://www.youtube.com/v/");
        }
        static List<string> MarketplaceKeys;
        static List<string> YoutubeKeys;
        /// <summary>
        /// Filled in by the scans; they keep their last value when a later post has no match, and
        /// only the enabled flag or visibility is cleared.
        /// </summary>
        private string MarketplaceUrl = string.Empty;
        private string YoutubeUrl = string.Empty;

        /// <summary>
        /// MarketplaceEnabled is cleared first, so a post without a match hides the menu item. For
        /// each prefix found, the 36 characters after its first occurrence are taken as the app ID;
        /// if several prefixes match, the last one in the list wins.
        /// </summary>
        private void IsMarketplace()
        {
            Post p = (Post)this.DataContext;
            MarketplaceEnabled = false;
           
            foreach (var item in MarketplaceKeys)
            {
                if (p.RawContent.Contains(item) == true)
                {
                    int index = p.RawContent.IndexOf(item);
                    MarketplaceUrl = p.RawContent.Substring(index + item.Length, 36);
                    MarketplaceEnabled = true;
                }
            }
        }
        /// <summary>
        /// Only the first occurrence of each prefix is examined, and an ID is taken only if a
        /// terminator follows it; with no "?fs" or "&amp;" after the key, YoutubeUrl is left
        /// unchanged and the button is collapsed unless another key matched.
        /// </summary>
        private void IsYoutube()
        {
            bool youtubeEnabled = false;
            Post p = (Post)this.DataContext;
             foreach (var item in YoutubeKeys)
            {
                if (p.RawContent.Contains(item) == true)
                {
                    
                    int index = p.RawContent.IndexOf(item);
                    string subString = p.RawContent.Substring(index);
                    // The ID runs from the end of the key to whichever of "?fs" and "&" comes first;
                    // e.g. ".../v/abc123?fs=1&amp;hl=en_US" gives watch?v=abc123.
                    int eindex = subString.IndexOf("?fs", item.Length);
                    int aindex = subString.IndexOf("&", item.Length);
                    if (eindex == -1 || (aindex != -1 && aindex < eindex))
                    {
                        eindex = aindex;
                    }
                    if (eindex != -1)
                    {
                        YoutubeUrl = "http://www.youtube.com/watch?v=" +
                           subString.Substring(item.Length,
                            eindex - item.Length);
                        youtubeEnabled = true;
                    }
                }
            }
             if (youtubeEnabled == true)
             {
                 YoutubeVideo = Visibility.Visible;
             }
             else
             {
                 YoutubeVideo = Visibility.Collapsed;
             }
        }

        private bool _MarketplaceEnabled = false;
        public bool MarketplaceEnabled
        {
            get
            {
                return _MarketplaceEnabled;
            }
            set
            {
                // Only a real change notifies and touches the application bar; since IsMarketplace
                // sets false before true, a post that still matches removes and then re-adds the
                // item.
                if (_MarketplaceEnabled != value)
                {
                    _MarketplaceEnabled = value;
                    NotifyPropertyChanged("MarketplaceEnabled");
                    try
                    {
                        bool exists = false;
                        foreach (ApplicationBarMenuItem itemtochange in
                            ApplicationBar.MenuItems)
                        {
                            // The menu item is found by its text, so at most one entry with itm's
                            // text is added; any exception from the application bar is swallowed.
                            if (itemtochange.Text == itm.Text)
                            {
                                exists = true;
                                if (MarketplaceEnabled == false)
                                    ApplicationBar.MenuItems.Remove(itemtochange);
                            }
                        }
                        if (exists == false && MarketplaceEnabled == true)
                            ApplicationBar.MenuItems.Add(itm);
                    }
                    catch { }
                }
            }
        } 
        private Visibility _YoutubeVideo = Visibility.Collapsed;

        public Visibility YoutubeVideo
        {
            get
            {
                return _YoutubeVideo;
            }
            set
            {
                if (_YoutubeVideo != value)
                {
                    _YoutubeVideo = value;
                    NotifyPropertyChanged("YoutubeVideo");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// PropertyChanged is raised only when a handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void btnPostComment_Click(object sender, RoutedEventArgs e)
        {
            Post p = (Post)this.DataContext;
            // Passes the post ID together with source and index, the same pair this page reads in
            // OnNavigatedTo.
            NavigationService
                .Navigate(new Uri("/Comment.xaml?postID=" + p.ID.ToString() + "&source=" + source
                                  +"&selectedItem=" +index
                    , UriKind.Relative));
        }

        private void appbar_refresh_Click(object sender, EventArgs e)
        {
            Post p = (Post)this.DataContext;
            // Subscribes for one reply; the handler unsubscribes itself, and the progress bar
            // stays indeterminate until it runs.
            App.ViewModel.wp.get_post_complete += new Event(wp_get_post_complete);
            App.ViewModel.wp.get_post(p.ID);
            Progress.IsIndeterminate = true;
        }

        private void wp_get_post_complete(object item, EventArgs args)
        {
            // A new delegate for the same method and target equals the subscribed one, so this
            // removes it.
            App.ViewModel.wp.get_post_complete -= new Event(wp_get_post_complete);
            SinglePost post = (SinglePost)item;
            // A failed refresh has no Post; the page and the list keep the post they show.
            if (post.Post == null)
            {
                Progress.IsIndeterminate = false;
                return;
            }
            switch (source)
            {
                case "Posts":
                    // The refreshed post replaces the stale entry at index in its own list and
                    // becomes the DataContext in one assignment; an unknown source leaves both
                    // unchanged.
                    this.DataContext = App.ViewModel.Items[index] = post.Post;
                    break;
                case "PageTwo":
                    this.DataContext = App.ViewModel.PageTwo[index] = post.Post;
                    break;
                case "Featured":
                    this.DataContext = App.ViewModel.Featured[index] = post.Post;
                    break;
            }
            // The scans run again because the refreshed content may hold different links.
            IsMarketplace();
            IsYoutube();
            Progress.IsIndeterminate = false;
        }

        private void appbar_next_Click(object sender, EventArgs e)
        {
            // Bounds are checked against the list that source names; past the end the page goes
            // back instead.
            int count = source == "PageTwo" ? App.ViewModel.PageTwo.Count
                : source == "Featured" ? App.ViewModel.Featured.Count
                : App.ViewModel.Items.Count;
            if (index < count - 1)
            {
                index++;
                SetDataSource(source);
            }
              else
                NavigationService.GoBack();
            
            
        }

        private void appbar_previous_Click(object sender, EventArgs e)
        {
            // At the first post, Previous leaves the page instead of wrapping around.
            if (index > 0)
            {
                index--;
                SetDataSource(source);
            }
            else
                NavigationService.GoBack();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The gallery receives the same index and source pair.
            NavigationService.Navigate(new
                Uri("/ImageGallery.xaml?selectedItem=" + index+"&source="+source, UriKind.Relative));

        }

        private void appbar_browser_Click(object sender, EventArgs e)
        {
            Post p = (Post)this.DataContext;
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.URL = p.URL;
            // A failure to show the browser task is ignored.
            try
            {
                wbt.Show();
            }
            catch { }
        }

        private void appbar_app_Click(object sender, EventArgs e)
        {
            MarketplaceDetailTask market = new MarketplaceDetailTask();
            // The identifier is the 36-character ID cut out by IsMarketplace.
            market.ContentIdentifier = MarketplaceUrl;
            market.ContentType = MarketplaceContentType.Applications;
            try
            {
                market.Show();
            }
            catch { }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            // YoutubeUrl is the watch link built by IsYoutube.
            wbt.URL = YoutubeUrl;
            try
            {
                wbt.Show();
            }
            catch
            {
 
            }
        }
        /// <summary>
        /// The parameter shadows the field, and both callers pass the field. An unknown source
        /// leaves DataContext as it was, and the scans still run against it.
        /// </summary>
        void SetDataSource(string source)
        {
            switch (source)
            {
                case "Posts":
                    this.DataContext = App.ViewModel.Items[index];
                    break;
                case "PageTwo":
                    this.DataContext = App.ViewModel.PageTwo[index];
                    break;
                case "Featured":
                    this.DataContext = App.ViewModel.Featured[index];
                    break;
            }
            IsMarketplace();
            IsYoutube();
        }
    }
}
