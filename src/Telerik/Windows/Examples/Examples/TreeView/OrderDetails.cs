/*
 * Holds one order-detail row as plain strings, plus a Product reference. OrderDetailsDataSource
 * sets only the five string fields from XML, so Product stays null for rows it loads. Every setter
 * assigns only when the new value differs from the stored one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel.DataAnnotations;

namespace Telerik.Windows.Examples.Examples.TreeView
{
    public class OrderDetails
    {
        private string orderID;
        private string productID;
        private string unitPrice;
        private string quantity;
        private string discount;
        private Products product;

        public string OrderID
        {
            get { return this.orderID; }
            set
            {
                // The string != operator compares by content, so setting an equal string leaves
                // the field untouched.
                if (this.orderID != value)
                {
                    this.orderID = value;                    
                }
            }
        }

        public string ProductID
        {
            get { return this.productID; }
            set
            {
                if (this.productID != value)
                {
                    this.productID = value;
                }
            }
        }

        /// <summary>
        /// Price, quantity and discount keep the raw element text and are never parsed here. For
        /// example, a quantity of "12" stays the string "12".
        /// </summary>
        public string UnitPrice
        {
            get { return this.unitPrice; }
            set
            {
                if (this.unitPrice != value)
                {
                    this.unitPrice = value;
                }
            }
        }
        
        public string Quantity
        {
            get { return this.quantity; }
            set
            {
                if (this.quantity != value)
                {
                    this.quantity = value;
                }
            }
        }

        public string Discount
        {
            get { return this.discount; }
            set
            {
                if (this.discount != value)
                {
                    this.discount = value;
                }
            }
        }

        public Products Product
        {
            get { return this.product; }
            set
            {
                // Products does not override equality, so this compares references.
                if (this.product != value)
                {
                    this.product = value;
                }
            }
        }
    }
}
