/*
 * A demo page that binds a Telerik tree view to three fixed categories whose children load lazily.
 * Expanding a node raises LoadOnDemand, which starts a one-shot 100 ms timer. The tick adds either
 * the category's products or the product's order details to the bound collections, then turns off
 * load-on-demand for that node. When a category load finds product "5", the page waits on that
 * node's container generator to select and check the product's container. ItemPrepared keeps
 * order-detail leaves from offering expansion and shows the depth of the last prepared node.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Windows.Threading;

using Telerik.Windows.Controls;
using Telerik.Windows.Examples.Examples.TreeView;
using Examples.TreeView.CS.DataSource.Categories;

namespace TestColorPicker.Tests
{
    public partial class TreeviewBinding : UserControl
    {
        /// <summary>
        /// The node being loaded; each load timer sets it back to the node that started it.
        /// </summary>
        private RadTreeViewItem currentItem;
        /// <summary>
        /// This is the product whose container gets selected once generated. It holds whatever the
        /// most recent load that found id "5" stored.
        /// </summary>
        private Products currentProduct;

        public TreeviewBinding()
        {
            this.InitializeComponent();

            List<Category> categoriesWithoutProducts = new List<Category>();

            categoriesWithoutProducts.Add(new Category() { Id = 1, Name = "Bevareges" });
            categoriesWithoutProducts.Add(new Category() { Id = 2, Name = "Condiments" });
            categoriesWithoutProducts.Add(new Category() { Id = 3, Name = "Confections" });
          
            // The categories start with empty product lists. Products appear only as the tree view
            // asks for them on expansion.
            this.treeView.ItemsSource = categoriesWithoutProducts;

            this.treeView.LoadOnDemand += new EventHandler<Telerik.Windows.RadRoutedEventArgs>(treeView_LoadOnDemand);
            this.treeView.ItemPrepared += new EventHandler<RadTreeViewItemPreparedEventArgs>(treeView_ItemPrepared);
        }

        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            Telerik.Windows.Controls.ItemContainerGenerator generator = sender as Telerik.Windows.Controls.ItemContainerGenerator;
            // Earlier status values are ignored and the handler stays subscribed until the
            // containers exist.
            if (generator.Status == Telerik.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                // The sender is the generator of the node that was loaded with the product, which
                // need not be the current node.
                RadTreeViewItem item = generator.ContainerFromItem(this.currentProduct) as RadTreeViewItem;

                    item.IsSelected = true;
                    item.CheckState = System.Windows.Automation.ToggleState.On;
                    // Removing a freshly created delegate still works, because delegates to the
                    // same method on the same target compare equal.
                    generator.StatusChanged -= new EventHandler(ItemContainerGenerator_StatusChanged);

            }
        }

        private void treeView_ItemPrepared(object sender, RadTreeViewItemPreparedEventArgs e)
        {
            RadTreeViewItem newItem = e.PreparedItem;

            // Order details are the bottom level, so they never show an expander or raise
            // LoadOnDemand.
            if (newItem.Item is OrderDetails)
            {
                newItem.IsLoadOnDemandEnabled = false;
            }          

            text.Text = "Level:" + newItem.Level.ToString();
        }

        private void treeView_LoadOnDemand(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            RadTreeViewItem item = e.OriginalSource as RadTreeViewItem;

            this.currentItem = item;

            // Each expansion gets its own timer, so its data is added about 100 ms later on the UI
            // thread.
            DispatcherTimer loadOnDemandTimer = new DispatcherTimer();
            loadOnDemandTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            loadOnDemandTimer.Tick += delegate(object timer, EventArgs args)
            {
                // The tick method reads the field, not a parameter. Without this reset, two nodes
                // expanded within 100 ms would both load into the later one.
                this.currentItem = item;
                this.loadOnDemandTimer_Tick(timer, args);
            };
            loadOnDemandTimer.Start();
        }

        private void loadOnDemandTimer_Tick(object sender, EventArgs e)
        {
            Category category = this.currentItem.Item as Category;

            if (category != null)
            {
                // For example, category Id 2 becomes "2" and is matched against each product's
                // CategoryID text.
                IEnumerable<Products> products = ProductsDataSource.GetProductsByCategory( category.Id.ToString() );
                // Adding to the category's bound Products collection is what makes its child nodes
                // appear.
                AddRange(category.Products, products);
                foreach (var foundProduct in products)
                {
                    if (foundProduct.ProductID == "5")
                    {
                        this.currentProduct = foundProduct;
                        // Subscribed on each load that finds it; the handler unsubscribes once
                        // the containers are generated.
                        this.currentItem.ItemContainerGenerator.StatusChanged += new EventHandler(ItemContainerGenerator_StatusChanged);
                    }
                }
                
            }
            else
            {
                // Only a product node can reach this branch, since ItemPrepared disables
                // load-on-demand for order-detail nodes.
                Products product = this.currentItem.Item as Products;

                if (product != null)
                {
                    IEnumerable<OrderDetails> orderDetails = OrderDetailsDataSource.GetOrderDetailsByProduct(product.ProductID);
                    // The details go into the product's own lazily created collection, which is
                    // the node's bound children.
                    AddRange(product.OrderDetails, orderDetails);
                }
            }

            // This runs whether or not anything was found, so a node that loaded no children never
            // asks again.
            this.currentItem.IsLoadOnDemandEnabled = false;

            ((DispatcherTimer)sender).Stop();
        }

        /// <summary>
        /// Items are added one at a time, so an ObservableCollection raises one change per item. A
        /// null items sequence throws here.
        /// </summary>
        private static void AddRange<T>(Collection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
