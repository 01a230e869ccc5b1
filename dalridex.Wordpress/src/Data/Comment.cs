/*
 * One comment. A post's Comments hold these, and submit_comment answers with one whose Status,
 * from Response, tells whether it was taken: a comment without a name gets error.
 */
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// A comment on a post, and the response for submit_comment.
    /// </summary>
    [DataContract]
    public class Comment : Response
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

        private string _name;

        [DataMember(Name = "name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        private string _content;

        [DataMember(Name = "content")]
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                // Unlike Post.Content, the value is stored exactly as deserialized, so text such
                // as Great beans & coffee comes back unchanged.
                if (value != _content)
                {
                    _content = value;
                    NotifyPropertyChanged("Content");
                }
            }
        }
    }
}
