/*
 * Checks the product, order-line and order sources against their bundled data: repeat reads give
 * the same cached collection, lookups by id compare strings exactly, and adding or deleting
 * changes the cached collection. The caches are static, so one test's additions and reloads carry
 * into the next, and each test deletes what it adds.
 */
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Examples;
using Telerik.Windows.Examples.Examples.TreeView;
using TestColorPicker;
using Xunit;

// The data sources' caches are static, and so are the runtime's application and dispatcher.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class DataSourceTests
    {
        [Fact]
        public void ProductsAreReadFromTheBundledFileAndCached()
        {
            IEnumerable<Products> products = ProductsDataSource.GetProducts();

            // Same, not just Equal: the second call must hand back the very collection that the
            // first call built.
            Assert.Same(products, ProductsDataSource.GetProducts());
            Assert.Equal(new[] { "3", "4", "5" }, ProductsDataSource.GetProductsByCategory("2").Select(p => p.ProductID));
            Products gumbo = ProductsDataSource.GetProducts().Single(p => p.ProductID == "5");
            Assert.Equal("Chef Anton's Gumbo Mix", gumbo.ProductName);
            Assert.Equal("0", gumbo.UnitsInStock);
        }

        [Fact]
        public void AddNewProductAndDeleteProductChangeTheProductsCache()
        {
            IEnumerable<Products> cache = ProductsDataSource.GetProducts();
            Products added = new Products() { ProductID = "99", CategoryID = "2" };

            ProductsDataSource.AddNewProduct(added);
            Assert.Contains(added, ProductsDataSource.GetProducts());
            ProductsDataSource.DeleteProduct(added);
            Assert.DoesNotContain(added, ProductsDataSource.GetProducts());

            // Loading by category parses the file into a new cache; removal is by reference, so
            // a row of the old cache is not found there.
            Products old = cache.First();
            ProductsDataSource.GetProductsByCategory("1");
            ProductsDataSource.DeleteProduct(old);
            Assert.NotSame(cache, ProductsDataSource.GetProducts());
            // Seven matches the 2 + 3 + 2 products that the page tests show under the three
            // categories, so deleting the old cache's row removed nothing from the new one.
            Assert.Equal(7, ProductsDataSource.GetProducts().Count());
        }

        [Fact]
        public void OrderLinesAreReadFromTheBundledFileAndCached()
        {
            IEnumerable<OrderDetails> lines = OrderDetailsDataSource.GetOrderDetails();

            Assert.Same(lines, OrderDetailsDataSource.GetOrderDetails());
            Assert.Equal(new[] { "10262", "10273" }, OrderDetailsDataSource.GetOrderDetailsByProduct("5").Select(l => l.OrderID));
            Assert.Equal("0.05", OrderDetailsDataSource.GetOrderDetailsByProduct("5").Last().Discount);
        }

        [Fact]
        public void IdsMatchAsExactStrings()
        {
            // "02" finds nothing although category 2 has three products, so ids are not read as
            // numbers; product 3 exists but has no order lines.
            Assert.Empty(ProductsDataSource.GetProductsByCategory("02"));
            Assert.Empty(ProductsDataSource.GetProductsByCategory("7"));
            Assert.Empty(OrderDetailsDataSource.GetOrderDetailsByProduct("05"));
            Assert.Empty(OrderDetailsDataSource.GetOrderDetailsByProduct("3"));
        }

        [Fact]
        public void OrdersAreReadCachedAddedAndDeleted()
        {
            IEnumerable<Orders> orders = OrdersDataSource.GetOrders();
            Orders added = new Orders() { OrderID = "10300", ShipName = "Magazzini Alimentari Riuniti" };

            Assert.Same(orders, OrdersDataSource.GetOrders());
            Assert.Equal("Rattlesnake Canyon Grocery", orders.Single(o => o.OrderID == "10262").ShipName);
            OrdersDataSource.AddNewOrder(added);
            Assert.Contains(added, OrdersDataSource.GetOrders());
            OrdersDataSource.DeleteOrder(added);
            Assert.DoesNotContain(added, OrdersDataSource.GetOrders());
            // The count is taken through the reference read first, which Same showed to be the
            // cache itself, so 3 confirms that the delete took the added order back out of it.
            Assert.Equal(3, orders.Count());
        }
    }
}
