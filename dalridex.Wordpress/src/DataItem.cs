/*
 * Base for data objects that report property changes: NotifyPropertyChanged raises PropertyChanged
 * with the given name, and does nothing without subscribers.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace dalridex.Wordpress
{
    [DataContract]
    public abstract class DataItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
