/*
 * The get_date_index answer: one permalink per month that has posts, newest month first with the
 * tests' data, with Status inherited from Response.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// Response for get_date_index: a permalink for each month with posts.
    /// </summary>
    [DataContract]
    public class DateIndex : Response
    {
        private List<string> _permalinks;

        [DataMember(Name = "permalinks")]
        public List<string> Permalinks
        {
            get
            {
                return _permalinks;
            }
            set
            {
                if (value != _permalinks)
                {
                    _permalinks = value;
                    NotifyPropertyChanged("Permalinks");
                }
            }
        }
    }
}
