/*
 * Maps the "tags" key of a tag-index response to a list of Tag objects, notifying "Tags" only when
 * a different list instance is assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    [DataContract]
    public class TagIndex : ListableItem
    {
        private List<Tag> _tags;

        [DataMember(Name = "tags")]
        public List<Tag> Tags
        {
            get
            {
                return _tags;
            }
            set
            {
                if (value != _tags)
                {
                    _tags = value;
                    NotifyPropertyChanged("Tags");
                }
            }
        }
    }
}
