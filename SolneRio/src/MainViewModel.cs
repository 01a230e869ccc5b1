/*
 * Holds the post lists the app binds to and fills them from the Wordpress client. LoadData starts
 * page one of the recent posts and the featured category together, and page one's handler then
 * starts page two. Every request answers through a shared event on wp, so each handler detaches
 * itself first. The page-two handler is attached only once the page-one handler is gone. Posts are
 * appended in the order the server sends them.
 */
using System;
using System.Collections.ObjectModel;

using dalridex.Wordpress;
using dalridex.Wordpress.Data;

namespace SolneRio
{
    /// <summary>
    /// The posts the pages show: the recent posts in two pages and the featured posts.
    /// </summary>
    public class MainViewModel : DataItem
    {
        /// <summary>
        /// The one client all requests go through; its completion events are shared between calls,
        /// which is why handlers are attached and removed per request.
        /// </summary>
        public Wordpress wp;

        public MainViewModel(string ApiLocation)
        {
            wp = new Wordpress(ApiLocation);
            // The collections start empty and are filled in place, so bindings made at
            // construction see the posts arrive through CollectionChanged.
            Items = new ObservableCollection<Post>();
            PageTwo = new ObservableCollection<Post>();
            Featured = new ObservableCollection<Post>();
        }

        private ObservableCollection<Post> _items;
        public ObservableCollection<Post> Items
        {
            get
            {
                return _items;
            }
            set
            {
                if (_items != value)
                {
                    _items = value;
                    NotifyPropertyChanged("Items");
                }
            }
        }

        private ObservableCollection<Post> _pageTwo;
        public ObservableCollection<Post> PageTwo
        {
            get
            {
                return _pageTwo;
            }
            set
            {
                if (_pageTwo != value)
                {
                    _pageTwo = value;
                    NotifyPropertyChanged("PageTwo");
                }
            }
        }

        private ObservableCollection<Post> _featured;
        public ObservableCollection<Post> Featured
        {
            get
            {
                return _featured;
            }
            set
            {
                if (_featured != value)
                {
                    _featured = value;
                    NotifyPropertyChanged("Featured");
                }
            }
        }

        private bool _isDataLoaded;
        public bool IsDataLoaded
        {
            get
            {
                return _isDataLoaded;
            }
            set
            {
                if (_isDataLoaded != value)
                {
                    _isDataLoaded = value;
                    NotifyPropertyChanged("IsDataLoaded");
                }
            }
        }

        /// <summary>
        /// Asks for the first page of recent posts, which then asks for the second, and for the
        /// featured posts. Each handler is attached per request and removed on completion.
        /// </summary>
        public void LoadData()
        {
            wp.get_recent_posts_complete += new Event(wp_get_recent_posts_complete);
            wp.get_recent_posts(page: 1);
            wp.get_category_posts_complete += new Event(wp_get_category_posts_complete);
            wp.get_category_posts("featured");
            // Set when the requests start, not when they answer, so it marks that loading began
            // while the lists may still be empty.
            IsDataLoaded = true;
        }

        private void wp_get_recent_posts_complete(object item, EventArgs args)
        {
            // Must come before attaching the page-two handler, because both listen on
            // get_recent_posts_complete. If this stayed attached, page two's answer would also
            // land in Items and ask for page two again. Removing a new Event works because
            // delegates compare by target and method.
            wp.get_recent_posts_complete -= new Event(wp_get_recent_posts_complete);
            Add(Items, (PostList)item);
            wp.get_recent_posts_complete += new Event(wp_get_page_two_complete);
            // With the tests' data, page one brings ten posts and page two the one that remains,
            // post 1.
            wp.get_recent_posts(page: 2);
        }

        private void wp_get_page_two_complete(object item, EventArgs args)
        {
            wp.get_recent_posts_complete -= new Event(wp_get_page_two_complete);
            Add(PageTwo, (PostList)item);
        }

        private void wp_get_category_posts_complete(object item, EventArgs args)
        {
            wp.get_category_posts_complete -= new Event(wp_get_category_posts_complete);
            Add(Featured, (PostList)item);
        }

        /// <summary>
        /// Appends without clearing, so a second answer for the same list adds its posts after the
        /// first. A failed request's placeholder list is appended like any other.
        /// </summary>
        private static void Add(ObservableCollection<Post> list, PostList posts)
        {
            foreach (Post post in posts.Posts)
            {
                list.Add(post);
            }
        }
    }
}
