/*
 * The get_category_index answer: the blog's categories as a list, built on ListableItem like
 * PostList.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// Response for get_category_index.
    /// </summary>
    [DataContract]
    public class CategoryIndex : ListableItem
    {
        private List<Category> _categories;

        [DataMember(Name = "categories")]
        public List<Category> Categories
        {
            get
            {
                return _categories;
            }
            set
            {
                // The list compares by reference, so assigning a new list always notifies, while
                // adding to the current one raises nothing here.
                if (value != _categories)
                {
                    _categories = value;
                    NotifyPropertyChanged("Categories");
                }
            }
        }
    }
}
