/*
 * Holds one order row with its id, date and ship name as plain strings. OrdersDataSource fills
 * these from XML and never parses the date.
 */
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows;

namespace Telerik.Windows.Examples
{
    public class Orders
    {
        private string orderID;
        private string orderDate;
        private string shipName;

        public string OrderID
        {
            get { return this.orderID; }
            set { this.orderID = value; }
        }

        public string OrderDate
        {
            get { return this.orderDate; }
            set { this.orderDate = value; }
        }

        public string ShipName
        {
            get { return this.shipName; }
            set { this.shipName = value; }
        }
    }
}
