/*
 * Holds a list of ImageLink entries as a DataItem. The constructor starts it with an empty
 * collection; replacing the collection notifies "ImageList", while additions and removals are
 * reported by the ObservableCollection itself.
 */
using System.Collections.ObjectModel;

using dalridex.Wordpress;
using dalridex.Wordpress.Data;

namespace SolneRio
{
    public class ImageLinkItem : DataItem
    {
        private ObservableCollection<ImageLink> _imageList;
        public ObservableCollection<ImageLink> ImageList
        {
            get
            {
                return _imageList;
            }
            set
            {
                if (_imageList != value)
                {
                    _imageList = value;
                    NotifyPropertyChanged("ImageList");
                }
            }
        }

        public ImageLinkItem()
        {
            ImageList = new ObservableCollection<ImageLink>();
        }
    }
}
