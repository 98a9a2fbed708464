/*
 * Holds one product row as raw strings, plus an order-details collection that TreeviewBinding
 * fills when the product's node is expanded.
 */
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Resources;
using System.Windows;

namespace Telerik.Windows.Examples.Examples.TreeView
{
    public class Products
    {
        private ObservableCollection<OrderDetails> orders = null;

        public ObservableCollection<OrderDetails> OrderDetails
        {
            get
            {
                // The collection is created lazily and the property is get-only, so it is never
                // null and loaded details are added in place.
                if (this.orders == null)
                {
                    this.orders = new ObservableCollection<OrderDetails>();
                }

                return this.orders;
            }
        }

        private string productID;
        private string categoryID;
        private string productName;
        private string unitsInStock;
        private string unitPrice;

        /// <summary>
        /// Ids and numbers keep the XML text. GetProductsByCategory compares CategoryID as a
        /// string, so "1" matches "1" but not "01".
        /// </summary>
        public string ProductID
        {
            get { return this.productID; }
            set { this.productID = value; }
        }

        public string CategoryID
        {
            get { return this.categoryID; }
            set { this.categoryID = value; }
        }

        public string UnitsInStock
        {
            get { return this.unitsInStock; }
            set { this.unitsInStock = value; }
        }

        public string UnitPrice
        {
            get { return this.unitPrice; }
            set { this.unitPrice = value; }
        }

        public string ProductName
        {
            get { return this.productName; }
            set { this.productName = value; }
        }

    }
}
