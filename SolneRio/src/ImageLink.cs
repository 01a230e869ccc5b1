/*
 * Wraps one image Uri as a DataItem; setting URL to a different value raises change notification
 * for "URL" through the inherited NotifyPropertyChanged.
 */
using System;

using dalridex.Wordpress;
using dalridex.Wordpress.Data;

namespace SolneRio
{
    public class ImageLink : DataItem
    {
        private Uri _url;
        public Uri URL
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
    }
}
