/*
 * Holds one category node for the tree view: a numeric id, a name, and a products collection.
 * TreeviewBinding fills that collection only when the category is expanded.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Telerik.Windows.Examples.Examples.TreeView;

namespace Examples.TreeView.CS.DataSource.Categories
{
    public class Category
    {
        private string _name;
        private int _id;
        private ObservableCollection<Products> _products = null;

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public int Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        public ObservableCollection<Products> Products
        {
            get
            {
                // The collection is created on first read, so the getter never returns null. With
                // no setter, callers always add to this same instance.
                if (this._products == null)
                {
                    this._products = new ObservableCollection<Products>();
                }

                return this._products;
            }
        }
    }
}
