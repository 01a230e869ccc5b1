/*
 * The answer to info with a controller name. Name echoes the controller and Methods lists its
 * calls, such as submit_comment for respond; info without a name answers with Info instead.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// Response for info with a controller: its name and methods.
    /// </summary>
    [DataContract]
    public class Controller : Response
    {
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

        private List<string> _methods;

        [DataMember(Name = "methods")]
        public List<string> Methods
        {
            get
            {
                return _methods;
            }
            set
            {
                // Compared by reference, so replacing the list notifies even when its entries
                // match.
                if (value != _methods)
                {
                    _methods = value;
                    NotifyPropertyChanged("Methods");
                }
            }
        }
    }
}
