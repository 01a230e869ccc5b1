/*
 * A post or page as deserialized from the API, with change notification on every field. Content is
 * the only setter that transforms its input: it stores the HTML it receives in RawContent and
 * keeps a plain-text copy for display. Code that needs markup, such as the image gallery's img
 * scan, must therefore read RawContent. RawContent is not a DataMember, so the JSON fills it only
 * through Content.
 */
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// A post or page as the API returns it.
    /// </summary>
    [DataContract]
    public class Post : DataItem
    {
        private int _id;

        [DataMember(Name = "id")]
        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                if (value != _id)
                {
                    _id = value;
                    NotifyPropertyChanged("ID");
                }
            }
        }

        private string _url;

        [DataMember(Name = "url")]
        public string URL
        {
            get
            {
                return _url;
            }
            set
            {
                if (value != _url)
                {
                    _url = value;
                    NotifyPropertyChanged("URL");
                }
            }
        }

        private string _title;

        [DataMember(Name = "title")]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (value != _title)
                {
                    _title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        private string _content;

        /// <summary>
        /// The post's text without HTML tags and with entities decoded, as LongTextBlock shows it.
        /// Setting it keeps the value as given, HTML and all, in RawContent.
        /// </summary>
        [DataMember(Name = "content")]
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                // Compares with RawContent, not _content, because the stored field holds the
                // stripped text; the same HTML set twice is skipped. A null equal to a null
                // RawContent is skipped too, while any other null reaches Regex.Replace, which
                // throws ArgumentNullException.
                if (value != RawContent)
                {
                    // Goes through the RawContent setter, so a RawContent change notification
                    // fires before the Content one.
                    RawContent = value;
                    // Drops every span from < to the next >, decodes entities and trims the ends.
                    // <p>Rio &amp; sea</p> followed by a newline gives Rio & sea, and line breaks
                    // between paragraphs stay inside the text.
                    _content = WebUtility.HtmlDecode(Regex.Replace(value, "<[^>]*>", string.Empty)).Trim();
                    NotifyPropertyChanged("Content");
                }
            }
        }

        private List<Category> _categories;

        [DataMember(Name = "categories")]
        public List<Category> Categories
        {
            get
            {
                return _categories;
            }
            set
            {
                if (value != _categories)
                {
                    _categories = value;
                    NotifyPropertyChanged("Categories");
                }
            }
        }

        private List<Comment> _comments;

        [DataMember(Name = "comments")]
        public List<Comment> Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                if (value != _comments)
                {
                    _comments = value;
                    NotifyPropertyChanged("Comments");
                }
            }
        }

        private string _thumbnail;

        /// <summary>
        /// The image gallery skips this when it is null or empty, and otherwise lists it before the
        /// content images.
        /// </summary>
        [DataMember(Name = "thumbnail")]
        public string Thumbnail
        {
            get
            {
                return _thumbnail;
            }
            set
            {
                if (value != _thumbnail)
                {
                    _thumbnail = value;
                    NotifyPropertyChanged("Thumbnail");
                }
            }
        }

        private string _rawContent;

        /// <summary>
        /// The content as the server sent it, HTML and all.
        /// </summary>
        public string RawContent
        {
            get
            {
                return _rawContent;
            }
            set
            {
                // Setting RawContent directly leaves Content as it was; only the Content setter
                // keeps the two paired.
                if (value != _rawContent)
                {
                    _rawContent = value;
                    NotifyPropertyChanged("RawContent");
                }
            }
        }
    }
}
