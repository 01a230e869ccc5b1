/*
 * The answer to get_recent_posts and get_category_posts: one page of posts in server order, newest
 * first with the tests' data. On a failed connection the list holds a single placeholder post.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// Response for get_recent_posts and get_category_posts.
    /// </summary>
    [DataContract]
    public class PostList : ListableItem
    {
        private List<Post> _posts;

        [DataMember(Name = "posts")]
        public List<Post> Posts
        {
            get
            {
                return _posts;
            }
            set
            {
                if (value != _posts)
                {
                    _posts = value;
                    NotifyPropertyChanged("Posts");
                }
            }
        }
    }
}
