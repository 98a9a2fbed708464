/*
 * Loads order-detail rows from an XML resource compiled into this assembly and turns them into
 * OrderDetails objects. Both public methods open and parse the resource on every call.
 * GetOrderDetails converts the document only while the static list is empty, then returns that
 * same instance. GetOrderDetailsByProduct overwrites the list with a fresh one and returns a
 * filtered copy, so a filter call replaces what GetOrderDetails later hands out.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Resources;
using System.Xml;
using System.Reflection;

namespace Telerik.Windows.Examples.Examples.TreeView
{
    public class OrderDetailsDataSource
    {
        protected const string OrderDetailDataSource = "OrderDetails/OrderDetails.xml";

        /// <summary>
        /// This field is filled by the first GetOrderDetails call and replaced on every
        /// GetOrderDetailsByProduct call.
        /// </summary>
        private static ObservableCollection<OrderDetails> orders;

        public static IEnumerable<OrderDetails> GetOrderDetails()
        {
            System.Windows.Resources.StreamResourceInfo info = System.Windows.Application.GetResourceStream(GetResourceUri(OrderDetailDataSource));

            // A missing resource gives callers null, not an empty sequence.
            if (info == null)
                return null;

            XDocument document;
            // With CloseInput set, disposing the reader also closes the resource stream.
            using (XmlReader reader = XmlReader.Create(info.Stream, new XmlReaderSettings() { CloseInput = true }))
            {
                document = XDocument.Load(reader);
            }

            // The document has already been parsed at this point even when the list exists; only
            // the conversion is skipped.
            if (orders == null)
            {
                orders = GetOrderDetailsFromDocument(document);
            }

            return orders;
        }

        public static IEnumerable<OrderDetails> GetOrderDetailsByProduct(string productID)
        {
            System.Windows.Resources.StreamResourceInfo info = System.Windows.Application.GetResourceStream(GetResourceUri(OrderDetailDataSource));
            if (info == null)
                return null;

            XDocument document;
            using (XmlReader reader = XmlReader.Create(info.Stream, new XmlReaderSettings() { CloseInput = true }))
            {
                document = XDocument.Load(reader);
            }

            ObservableCollection<OrderDetails> filteredOrders = new ObservableCollection<OrderDetails>();
            orders = GetOrderDetailsFromDocument(document);

            foreach (OrderDetails orderItem in orders)
            {
                // This is an exact, case-sensitive string match, so "5" does not match "05".
                if (orderItem.ProductID == productID)
                {
                    filteredOrders.Add(orderItem);
                }
            }

            return filteredOrders;
        }

        internal static Uri GetResourceUri(string resource)
        {
            AssemblyName asn = new AssemblyName(typeof(OrderDetailsDataSource).Assembly.FullName);
            // For an assembly named Foo this gives "/Foo;component/OrderDetails/OrderDetails.xml",
            // relative to the application.
            string uri = "/" + asn.Name + ";component/" + resource;
            return new Uri(uri, UriKind.Relative);
        }

        protected static ObservableCollection<OrderDetails> GetOrderDetailsFromDocument(XDocument document)
        {
            ObservableCollection<OrderDetails> newOrders = new ObservableCollection<OrderDetails>();

            // Order_Details elements are found at any depth. Each one needs all five child
            // elements, because Element returns null for a missing child and reading .Value on it
            // throws.
            foreach (var element in document.Descendants("Order_Details"))
            {
                OrderDetails order = new OrderDetails();
                order.Discount = element.Element("Discount").Value;
                order.OrderID = element.Element("OrderID").Value;
                order.ProductID = element.Element("ProductID").Value;
                order.Quantity = element.Element("Quantity").Value;
                order.UnitPrice = element.Element("UnitPrice").Value;
                
                newOrders.Add(order);
            }

            return newOrders;
        }
    }
}
