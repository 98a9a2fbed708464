/*
 * Loads Orders from an XML resource into a static list and lets callers add to or remove from that
 * list. GetOrders parses the resource on every call but builds the list only the first time. Later
 * calls therefore return the same instance, including any adds and deletes. AddNewOrder and
 * DeleteOrder need a successful GetOrders first, because the field starts null.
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
using Telerik.Windows.Examples;

namespace TestColorPicker
{
    public class OrdersDataSource
    {
        protected const string OrderDataSource = "Orders/Orders.xml";

        private static ObservableCollection<Orders> orders;

        public static IEnumerable<Orders> GetOrders()
        {
            System.Windows.Resources.StreamResourceInfo info = System.Windows.Application.GetResourceStream(GetResourceUri(OrderDataSource));
            // A missing resource gives null, not an empty sequence.
            if (info == null)
                return null;

            XDocument document;
            using (XmlReader reader = XmlReader.Create(info.Stream, new XmlReaderSettings() { CloseInput = true }))
            {
                document = XDocument.Load(reader);
            }

            if (orders == null)
            {
                orders = GetOrdersFromDocument(document);
            }

            return orders;
        }

        internal static Uri GetResourceUri(string resource)
        {
            // The path uses this class's own assembly name, so Orders/Orders.xml must be compiled
            // into the same assembly.
            AssemblyName asn = new AssemblyName(typeof(OrdersDataSource).Assembly.FullName);
            string uri = "/" + asn.Name + ";component/" + resource;
            return new Uri(uri, UriKind.Relative);
        }

        protected static ObservableCollection<Orders> GetOrdersFromDocument(XDocument document)
        {
            ObservableCollection<Orders> newOrders = new ObservableCollection<Orders>();
             
            // Every Orders element at any depth is read. Each needs OrderID, ShipName and
            // OrderDate children, or .Value throws on the null element.
            foreach (var element in document.Descendants("Orders"))
            {
                Orders order = new Orders();  
                    order.OrderID = element.Element("OrderID").Value;
                    order.ShipName = element.Element("ShipName").Value;
                    order.OrderDate = element.Element("OrderDate").Value;

                newOrders.Add(order);
            }

            return newOrders;
        }

        public static void AddNewOrder(Orders order)
        {
            if (order != null)
            {
                // This adds to the cached list, so the change shows in every later GetOrders
                // result.
                orders.Add(order);
            }
        }

        public static void DeleteOrder(Orders order)
        {
            if (order != null)
            {
                orders.Remove(order);
            }
        }
    }
}
