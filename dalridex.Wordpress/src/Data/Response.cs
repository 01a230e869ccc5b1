/*
 * Base for answers that carry a status, so any of them can be checked for error the same way;
 * types built on it add their own DataMember fields beside status.
 */
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// Base of every answer: Status is "ok" or "error".
    /// </summary>
    [DataContract]
    public class Response : DataItem
    {
        private string _status;

        [DataMember(Name = "status")]
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (value != _status)
                {
                    _status = value;
                    NotifyPropertyChanged("Status");
                }
            }
        }
    }
}
