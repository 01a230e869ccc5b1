/*
 * Defines data-contract classes that map JSON API responses onto typed objects: Info holds the API
 * version and the controller names, SinglePost a post under a "post" key, and SinglePage a post
 * under a "page" key. Each setter stores the new value and calls the inherited
 * NotifyPropertyChanged only when the value differs, so assigning the same value twice notifies
 * once.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    [DataContract]
    public class Info : Response
    {
        private string _json_api_version;

        [DataMember(Name = "json_api_version")]
        public string JsonApiVersion
        {
            get
            {
                return _json_api_version;
            }
            set
            {
                // String != compares content, so assigning an equal string raises no notification.
                if (value != _json_api_version)
                {
                    _json_api_version = value;
                    NotifyPropertyChanged("JsonApiVersion");
                }
            }
        }

        private List<string> _controllers;

        [DataMember(Name = "controllers")]
        public List<string> Controllers
        {
            get
            {
                return _controllers;
            }
            set
            {
                // List comparison is by reference: a new list with identical items still notifies,
                // while adding to the current list raises nothing.
                if (value != _controllers)
                {
                    _controllers = value;
                    NotifyPropertyChanged("Controllers");
                }
            }
        }
    }

    [DataContract]
    public class SinglePost : Response
    {
        private Post _post;

        [DataMember(Name = "post")]
        public Post Post
        {
            get
            {
                return _post;
            }
            set
            {
                if (value != _post)
                {
                    _post = value;
                    NotifyPropertyChanged("Post");
                }
            }
        }
    }

    /// <summary>
    /// Response shape for get_page: the page sits under a "page" key.
    /// </summary>
    [DataContract]
    public class SinglePage : Response
    {
        private Post _page;

        [DataMember(Name = "page")]
        public Post Page
        {
            get
            {
                return _page;
            }
            set
            {
                if (value != _page)
                {
                    _page = value;
                    NotifyPropertyChanged("Page");
                }
            }
        }
    }
}
