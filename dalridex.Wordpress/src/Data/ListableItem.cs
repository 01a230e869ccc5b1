using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// An answer that holds a list; Count is how many items came back.
    /// </summary>
    [DataContract]
    public class ListableItem : Response
    {
        private int _count;

        [DataMember(Name = "count")]
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                if (value != _count)
                {
                    _count = value;
                    NotifyPropertyChanged("Count");
                }
            }
        }
    }
}
