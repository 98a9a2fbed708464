/*
 * Reads product rows from an XML resource in this assembly and serves them whole, filtered by
 * category, or from a static list that callers can edit. GetProducts parses on every call but
 * converts only while the list is empty. GetProductsByCategory reparses, replaces the list with
 * new objects and returns a filtered copy. AddNewProduct and DeleteProduct change the list, so
 * those edits disappear at the next GetProductsByCategory call. Both edit methods need one of the
 * getters to have run first, because the field starts null.
 */
using System;
using Telerik.Windows.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Linq;
using System.Windows.Resources;
using System.Xml;
using System.Reflection;

namespace Telerik.Windows.Examples.Examples.TreeView
{
    public class ProductsDataSource
    {
        protected const string ProductDataSource = "Products/Products.xml";

        /// <summary>
        /// This field is null until GetProducts or GetProductsByCategory has run, and it is shared
        /// by every method here.
        /// </summary>
        private static ObservableCollection<Products> products;

        public static IEnumerable<Products> GetProducts()
        {
            System.Windows.Resources.StreamResourceInfo info = System.Windows.Application.GetResourceStream(GetResourceUri(ProductDataSource));
            // A missing resource yields null rather than an empty sequence.
            if (info == null)
                return null;

            XDocument document;
            using (XmlReader reader = XmlReader.Create(info.Stream, new XmlReaderSettings() { CloseInput = true }))
            {
                document = XDocument.Load(reader);
            }

            if (products == null)
            {
                products = GetProductsFromDocument(document);
            }

            return products;
        }

        internal static Uri GetResourceUri(string resource)
        {
            AssemblyName asn = new AssemblyName(typeof(ProductsDataSource).Assembly.FullName);
            // For an assembly named Foo the result is "/Foo;component/Products/Products.xml".
            string uri = "/" + asn.Name + ";component/" + resource;
            return new Uri(uri, UriKind.Relative);
        }
        
        protected static ObservableCollection<Products> GetProductsFromDocument(XDocument document)
        {
            ObservableCollection<Products> newProducts = new ObservableCollection<Products>();

            // Every element named Products is taken, at any depth. Each needs all five children;
            // otherwise .Value on the null Element throws.
            foreach (var element in document.Descendants("Products"))
            {
                Products product = new Products();
                product.ProductID = element.Element("ProductID").Value;
                product.CategoryID = element.Element("CategoryID").Value;
                product.UnitPrice = element.Element("UnitPrice").Value;
                product.UnitsInStock = element.Element("UnitsInStock").Value;
                product.ProductName = element.Element("ProductName").Value;

                newProducts.Add(product);
            }

            return newProducts;
        }

        public static IEnumerable<Products> GetProductsByCategory(string categoryID)
        {
            System.Windows.Resources.StreamResourceInfo info = System.Windows.Application.GetResourceStream(GetResourceUri(ProductDataSource));
            if (info == null)
                return null;

            XDocument document;
            using (XmlReader reader = XmlReader.Create(info.Stream, new XmlReaderSettings() { CloseInput = true }))
            {
                document = XDocument.Load(reader);
            }

            ObservableCollection<Products> filteredProducts = new ObservableCollection<Products>();
            // Each call builds new objects, so products returned by two calls are never the same
            // instances.
            products = GetProductsFromDocument(document);

            foreach (Products product in products)
            {
                // This is a case-sensitive string match. TreeviewBinding passes an int's ToString,
                // so category 2 arrives as "2".
                if (product.CategoryID == categoryID)
                {
                    filteredProducts.Add(product);
                }
            }

            return filteredProducts;
        }

        public static void AddNewProduct(Products product)
        {
            if (product != null)
            {
                // This changes only the shared list. Filtered collections already returned are
                // separate and stay unchanged.
                products.Add(product);
            }
        }

        public static void DeleteProduct(Products product)
        {
            if (product != null)
            {
                // Removal uses reference equality because Products has no Equals override. A
                // product not in the list is ignored.
                products.Remove(product);
            }
        }
    }
}
