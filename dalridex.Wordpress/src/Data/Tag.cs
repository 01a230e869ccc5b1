/*
 * A post tag read from the API's JSON. The DataMember names map the id, slug and title keys, and
 * each setter raises NotifyPropertyChanged only when the value really changes.
 */
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// A post tag.
    /// </summary>
    [DataContract]
    public class Tag : DataItem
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
                // Equal values skip the notification, so reading the same tag twice raises nothing
                // for unchanged fields. Strings compare by value, so a new string with the same
                // text also counts as unchanged.
                if (value != _id)
                {
                    _id = value;
                    NotifyPropertyChanged("ID");
                }
            }
        }

        private string _slug;

        [DataMember(Name = "slug")]
        public string Slug
        {
            get
            {
                return _slug;
            }
            set
            {
                if (value != _slug)
                {
                    _slug = value;
                    NotifyPropertyChanged("Slug");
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
    }
}
