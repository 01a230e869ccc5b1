using System;
using System.Net;
using System.Collections.Generic;
using dalridex.Wordpress.Data;

namespace dalridex.Wordpress
{
    public partial class Wordpress
    {
        public event Event info_complete;
        public event Event get_recent_posts_complete;
        public event Event get_post_complete;
        public event Event get_page_complete;
        public event Event submit_comment_complete;
        public event Event get_date_index_complete;
        public event Event get_tag_index_complete;
        public event Event get_category_index_complete;
        public event Event get_category_posts_complete;
        public event Event get_comments_complete;
        public event Event get_nonce_complete;

        /// <summary>
        /// Base address with a guaranteed trailing slash; every request appends "?json=..."
        /// straight onto it.
        /// </summary>
        private string url = string.Empty;

        public Wordpress(string ApiLocation)
        {
            url = ApiLocation;
            if (!url.EndsWith("/"))
            {
                url = url + "/";
            }
        }

        /// <summary>
        /// Retrieve information about available methods
        /// </summary>
        public void info()
        {
            // A failed or cancelled download still raises info_complete, with Status set to
            // "error" instead of parsed data.
            Helper.Download(delegate(object sender, DownloadStringCompletedEventArgs e)
            {
                dalridex.Wordpress.Data.Info oInfo = new dalridex.Wordpress.Data.Info();
                if (!e.Cancelled && e.Error == null)
                {
                    oInfo = Helper.Deserialize<dalridex.Wordpress.Data.Info>(e.Result);
                }
                else
                {
                    oInfo.Status = "error";
                }
                // Raising an event with no subscribers throws NullReferenceException; the empty
                // catch swallows that and any handler exception too.
                try
                {
                    info_complete(oInfo, new EventArgs());
                }
                catch { }
            }, this.url + "?json=info");
        }

        /// <summary>
        /// Retrieve information about available methods
        /// </summary>
        /// <param name="controller">The controller you're interested in</param>
        public void info(string controller)
        {
            // Reuses info_complete, so handlers must check whether the sender is Info or
            // Controller.
            Helper.Download(delegate(object sender, DownloadStringCompletedEventArgs e)
            {
                // The controller name is appended unencoded, so reserved URL characters change the
                // query.
                Controller oController = new Data.Controller();
                if (!e.Cancelled && e.Error == null)
                {
                    oController = Helper.Deserialize<Controller>(e.Result);
                }
                else
                {
                    oController.Status = "error";
                }
                try
                {
                    info_complete(oController, new EventArgs());
                }
                catch { }
            }, this.url + "?json=info&controller=" + controller);
        }

        /// <summary>
        /// Receive a list of the most recent posts.
        /// </summary>
        /// <param name="count">Used to specify the number of Wordpress posts to return. The Default is 20 posts, and the maximum is 50.</param>
        /// <param name="page">If your request exceeds the number of posts available, response will include next_url and previous_url Urls, linking to the correct request.</param>
        /// <param name="post_type">Set to any Wordpress post type, including any post types defined by plugins. Default: post.</param>
        public void get_recent_posts(int count = 0, int page = 0, string post_type = null)
        {

            Helper.Download(delegate(object sender, DownloadStringCompletedEventArgs e)
            {
                dalridex.Wordpress.Data.PostList oPostList = new dalridex.Wordpress.Data.PostList();
                if (!e.Cancelled && e.Error == null)
                {
                    oPostList = Helper.Deserialize<dalridex.Wordpress.Data.PostList>(e.Result);
                }
                else
                {
                    // On failure a one-post list is sent instead of an error, so the UI shows
                    // "Failed to connect" like an ordinary post.
                    oPostList.Count = 1;
                    oPostList.Posts = new List<dalridex.Wordpress.Data.Post>();
                    oPostList.Posts.Add(new dalridex.Wordpress.Data.Post { Title = "Failed to connect", Content = "Check data connection and try again" });
                }
                try
                {
                    get_recent_posts_complete(oPostList, new EventArgs());
                }
                catch { }
            }, ListQuery(url + "?json=get_recent_posts", count, page, post_type));
        }

        /// <summary>
        /// Adds count, page and post_type to a list request.
        /// </summary>
        private static string ListQuery(string sURL, int count, int page, string post_type)
        {
            // Zero means "not given": the parameter is left off and the server default applies, so
            // page 0 cannot be requested explicitly.
            if (count != 0)
            {
                sURL = sURL + "&count=" + count.ToString();
            }

            if (page != 0)
            {
                sURL = sURL + "&page=" + page.ToString();
            }

            // Null and empty both fall back to the server's default post type.
            if (!String.IsNullOrEmpty(post_type))
            {
                sURL = sURL + "&post_type=" + post_type;
            }
            return sURL;
        }

        /// <summary>
        /// Get an individual post. You must include one (and only one) of the following: id, slug or post_id.
        /// </summary>
        /// <param name="slug"></param>
        public void get_post(string slug)
        {
            // The slug is appended unencoded; both overloads share one completion handler and
            // therefore one event.
            Helper.Download(wcGetPost_DownloadStringCompleted, url + "?json=get_post&slug=" + slug);
        }

        /// <summary>
        /// Get an individual post. You must include one (and only one) of the following: id, slug or post_id.
        /// </summary>
        /// <param name="id"></param>
        public void get_post(int id)
        {
            Helper.Download(wcGetPost_DownloadStringCompleted, url + "?json=get_post&id=" + id.ToString());
        }

        /// <summary>
        /// Unlike the post lists, failure yields an empty SinglePost with no status or placeholder.
        /// </summary>
        private void wcGetPost_DownloadStringCompleted(Object sender, DownloadStringCompletedEventArgs e)
        {
            dalridex.Wordpress.Data.SinglePost oPost = new dalridex.Wordpress.Data.SinglePost();
            if (!e.Cancelled && e.Error == null)
            {
                oPost = Helper.Deserialize<dalridex.Wordpress.Data.SinglePost>(e.Result);
            }
            // The empty catch also hides the missing-subscriber case.
            try
            {
                get_post_complete(oPost, new EventArgs());
            }
            catch { }
        }

        /// <summary>
        /// Return an individual WordPress page. You must include either the name (page path) or ID to specify which page you'd like to load. 
        /// </summary>
        /// <param name="slug">The page path, separated by / (for example, 'about' or 'about/who-we-are')</param>
        /// <param name="children">Each page includes a count of child pages. If children=true, a list of child pages are included in the response.</param>
        public void get_page(string slug, bool children = false)
        {
            // children adds "&children=true" only when set; false sends nothing.
            Helper.Download(wcGetPage_DownloadStringCompleted, url + "?json=get_page&slug=" + slug + (children ? "&children=true" : ""));
        }

        /// <summary>
        /// Return an individual WordPress page. You must include either the name (page path) or ID to specify which page you'd like to load. 
        /// </summary>
        /// <param name="id">The numeric ID of the page</param>
        /// <param name="children">Each page includes a count of child pages. If children=true, a list of child pages are included in the response.</param>
        public void get_page(int id, bool children = false)
        {
            Helper.Download(wcGetPage_DownloadStringCompleted, url + "?json=get_page&id=" + id.ToString() + (children ? "&children=true" : ""));
        }

        /// <summary>
        /// Like get_post: failure yields an empty SinglePage.
        /// </summary>
        private void wcGetPage_DownloadStringCompleted(Object sender, DownloadStringCompletedEventArgs e)
        {
            dalridex.Wordpress.Data.SinglePage oPage = new dalridex.Wordpress.Data.SinglePage();
            if (!e.Cancelled && e.Error == null)
            {
                oPage = Helper.Deserialize<dalridex.Wordpress.Data.SinglePage>(e.Result);
            }
            try
            {
                get_page_complete(oPage, new EventArgs());
            }
            catch { }
        }

        /// <summary>
        /// Receive a list of posts for a given category. Categories are defined on the Wordpress Dashboard.
        /// </summary>
        /// <param name="slug">A slug of a category. Again, get_category_index can provide you accurate data. Might be you'll want to url encode() the slug first.</param>
        /// <param name="count">Used to specify the number of Wordpress posts to return. The Default is 20 posts, and the maximum is 50.</param>
        /// <param name="page">If your request exceeds the number of posts available, response will include next_url and previous_url Urls, linking to the correct request.</param>
        /// <param name="post_type">Set to any Wordpress post type, including any post types defined by plugins. Default: post.</param>
        public void get_category_posts(string slug, int count = 0, int page = 0, string post_type = null)
        {
            Helper.Download(delegate(Object sender, DownloadStringCompletedEventArgs e)
            {
                if (!e.Cancelled && e.Error == null)
                {
                    dalridex.Wordpress.Data.PostList oPostList = Helper.Deserialize<dalridex.Wordpress.Data.PostList>(e.Result);
                    try
                    {
                        get_category_posts_complete(oPostList, new EventArgs());
                    }
                    catch { }
                }
                else
                {
                    // The placeholder post carries the requested slug as its category so handlers
                    // can tell which category failed; Count is left unset here.
                    dalridex.Wordpress.Data.PostList oPostList = new dalridex.Wordpress.Data.PostList();
                    List<dalridex.Wordpress.Data.Category> oCategories = new List<Category>();
                    oCategories.Add(new dalridex.Wordpress.Data.Category { Slug = slug });
                    oPostList.Posts = new List<dalridex.Wordpress.Data.Post>();
                    oPostList.Posts.Add(new dalridex.Wordpress.Data.Post { Title = "Failed to connect", Content = "Check data connection and try again", Categories = oCategories });
                    try
                    {
                        get_category_posts_complete(oPostList, new EventArgs());
                    }
                    catch { }
                }
            }, ListQuery(url + "?json=get_category_posts&slug=" + slug, count, page, post_type));
        }

        /// <summary>
        /// Stream a list of post dates (year, month, and day). This index is generated from your Wordpress db on API activation, so it should accurately mirror your posts' histories.
        /// </summary>
        public void get_date_index()
        {
            Helper.Download(this.wcGetDateIndex_DownloadStringCompleted, url + "?json=get_date_index");
        }

        /// <summary>
        /// Same as the category index: a failed download gives Status "error".
        /// </summary>
        private void wcGetDateIndex_DownloadStringCompleted(Object sender, DownloadStringCompletedEventArgs e)
        {
            dalridex.Wordpress.Data.DateIndex oDateIndex = Helper.Result<dalridex.Wordpress.Data.DateIndex>(e);
            if (get_date_index_complete != null)
            {
                get_date_index_complete(oDateIndex, new EventArgs());
            }
        }

        /// <summary>
        /// Receive a list of top level Wordpress categories. Categories are defined on the Wordpress Dashboard.
        /// </summary>
        public void get_category_index()
        {
            Helper.Download(this.wcGetCategoryIndex_DownloadStringCompleted, url + "?json=get_category_index");
        }

        /// <summary>
        /// A failed or cancelled download gives a CategoryIndex with Status "error"; the event is
        /// raised only when it has subscribers.
        /// </summary>
        private void wcGetCategoryIndex_DownloadStringCompleted(Object sender, DownloadStringCompletedEventArgs e)
        {
            dalridex.Wordpress.Data.CategoryIndex oCategoryIndex = Helper.Result<dalridex.Wordpress.Data.CategoryIndex>(e);
            if (get_category_index_complete != null)
            {
                get_category_index_complete(oCategoryIndex, new EventArgs());
            }
        }

        /// <summary>
        /// Receive a list of Wordpress post tags.
        /// </summary>
        public void get_tag_index()
        {
            Helper.Download(this.wcGetTagIndex_DownloadStringCompleted, url + "?json=get_tag_index");
        }

        /// <summary>
        /// Same as the category index: a failed download gives Status "error".
        /// </summary>
        private void wcGetTagIndex_DownloadStringCompleted(Object sender, DownloadStringCompletedEventArgs e)
        {
            dalridex.Wordpress.Data.TagIndex oTagIndex = Helper.Result<dalridex.Wordpress.Data.TagIndex>(e);
            if (get_tag_index_complete != null)
            {
                get_tag_index_complete(oTagIndex, new EventArgs());
            }
        }

        /// <summary>
        /// Retrieve a nonce value required for posting. You will need to trade this nonce value in when requesting a method requiring authentication.Optional arguments include: controller and method
        /// </summary>
        /// <param name="controller">Controller name</param>
        /// <param name="method">Method name</param>
        public void get_nonce(string controller, string method)
        {
            Helper.Download(this.wcGetNonce_DownloadStringCompleted, url + "?json=get_nonce&controller=" + controller + "&method=" + method);
        }

        /// <summary>
        /// Same as the index handlers: a failed download gives Status "error".
        /// </summary>
        private void wcGetNonce_DownloadStringCompleted(Object sender, DownloadStringCompletedEventArgs e)
        {
            dalridex.Wordpress.Data.NonceItem oNonce = Helper.Result<dalridex.Wordpress.Data.NonceItem>(e);
            if (get_nonce_complete != null)
            {
                get_nonce_complete(oNonce, new EventArgs());
            }
        }

        /// <summary>
        /// Post a comment to a specific post. You must specify a valid uri to post a comment
        /// </summary>
        /// <param name="postid">id of the post</param>
        /// <param name="name">Requred</param>
        /// <param name="email">Required</param>
        /// <param name="content">The comment/message to send</param>
        public void submit_comment(int postid, string name, string email, string content, string redirect = null, string redirect_ok = null, string redirect_error = null, string redirect_pending = null)
        {
            // Fields are URL-encoded; the optional redirect parameters are never added.
            string sURI = url + "?json=submit_comment" +
                                "&post_id=" + postid +
                                "&name=" + Uri.EscapeDataString(name) +
                                "&email=" + Uri.EscapeDataString(email) +
                                "&content=" + Uri.EscapeDataString(content);

            // Sent as an upload with an empty body; all data travels in the query string.
            Helper.Upload(delegate(object sender, UploadStringCompletedEventArgs e)
            {
                Comment oComment = new Comment();
                // On failure handlers get a new Comment with Status "error".
                if (!e.Cancelled && e.Error == null)
                {
                    oComment = Helper.Deserialize<Comment>(e.Result);
                }
                else
                {
                    oComment.Status = "error";
                }
                try
                {
                    submit_comment_complete(oComment, new EventArgs());
                }
                catch { }
            }, sURI, "");
        }
    }
}
