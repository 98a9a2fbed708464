// Small working replacement for the tree-view control library that the app's XAML maps as
// telerik: a load-on-demand tree whose item containers are made from hierarchical templates in a
// later layout pass on the dispatcher. Only the members that the app, its XAML and the host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Data;
using Telerik.Windows.Controls.Primitives;

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : EventArgs
    {
        public RadRoutedEventArgs(object originalSource)
        {
            this.OriginalSource = originalSource;
        }

        public object OriginalSource { get; private set; }
    }
}

namespace Telerik.Windows.Controls.Primitives
{
    public enum GeneratorStatus
    {
        NotStarted,
        GeneratingContainers,
        ContainersGenerated
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// An item's children are what ItemsSource gives for the item; ItemTemplate makes theirs.
    /// </summary>
    public class HierarchicalDataTemplate : DataTemplate
    {
        public Binding ItemsSource { get; set; }

        public DataTemplate ItemTemplate { get; set; }
    }

    public class RadTreeViewItemPreparedEventArgs : EventArgs
    {
        public RadTreeViewItemPreparedEventArgs(RadTreeViewItem preparedItem)
        {
            this.PreparedItem = preparedItem;
        }

        public RadTreeViewItem PreparedItem { get; private set; }
    }

    public class RadTreeView : FrameworkElement
    {
        private readonly ItemContainerGenerator itemContainerGenerator;

        public RadTreeView()
        {
            this.itemContainerGenerator = new ItemContainerGenerator(this, null);
        }

        public event EventHandler<RadRoutedEventArgs> LoadOnDemand;

        public event EventHandler<RadTreeViewItemPreparedEventArgs> ItemPrepared;

        public IEnumerable ItemsSource
        {
            get { return this.itemContainerGenerator.source; }
            set { this.itemContainerGenerator.SetSource(value); }
        }

        public DataTemplate ItemTemplate { get; set; }

        public bool IsLoadOnDemandEnabled { get; set; }

        public ItemContainerGenerator ItemContainerGenerator
        {
            get { return this.itemContainerGenerator; }
        }

        internal void OnLoadOnDemand(RadTreeViewItem item)
        {
            if (this.LoadOnDemand != null)
            {
                this.LoadOnDemand(this, new RadRoutedEventArgs(item));
            }
        }

        internal void OnItemPrepared(RadTreeViewItem item)
        {
            if (this.ItemPrepared != null)
            {
                this.ItemPrepared(this, new RadTreeViewItemPreparedEventArgs(item));
            }
        }
    }

    public class RadTreeViewItem : FrameworkElement
    {
        private readonly RadTreeView treeView;
        private bool isExpanded;

        internal RadTreeViewItem(RadTreeView treeView, RadTreeViewItem parent, object item, DataTemplate template)
        {
            this.treeView = treeView;
            this.Item = item;
            this.Level = parent == null ? 0 : parent.Level + 1;
            this.IsLoadOnDemandEnabled = treeView.IsLoadOnDemandEnabled;
            this.Header = template == null ? null : template.LoadContent(item);
            this.ItemContainerGenerator = new ItemContainerGenerator(treeView, this);

            HierarchicalDataTemplate hierarchical = template as HierarchicalDataTemplate;
            if (hierarchical != null)
            {
                this.ChildTemplate = hierarchical.ItemTemplate;
                if (hierarchical.ItemsSource != null)
                {
                    this.ItemContainerGenerator.SetSource(hierarchical.ItemsSource.GetValue(item) as IEnumerable);
                }
            }
        }

        public object Item { get; private set; }

        public FrameworkElement Header { get; private set; }

        public int Level { get; private set; }

        public bool IsLoadOnDemandEnabled { get; set; }

        public bool IsSelected { get; set; }

        public ToggleState CheckState { get; set; }

        public ItemContainerGenerator ItemContainerGenerator { get; private set; }

        internal DataTemplate ChildTemplate { get; private set; }

        /// <summary>
        /// Expanding an item that loads on demand asks the tree to load its children.
        /// </summary>
        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                bool expanding = value && !this.isExpanded;
                this.isExpanded = value;
                if (expanding && this.IsLoadOnDemandEnabled)
                {
                    this.treeView.OnLoadOnDemand(this);
                }
            }
        }

        public bool HasExpander
        {
            get { return this.IsLoadOnDemandEnabled || this.ItemContainerGenerator.Containers.Count > 0; }
        }
    }

    /// <summary>
    /// Makes the containers for a tree's or an item's children in a later layout pass on the
    /// dispatcher, whenever the children's collection is set or changes.
    /// </summary>
    public class ItemContainerGenerator
    {
        private readonly RadTreeView treeView;
        private readonly RadTreeViewItem parent;
        private readonly List<RadTreeViewItem> containers = new List<RadTreeViewItem>();
        internal IEnumerable source;
        private bool generationPending;

        internal ItemContainerGenerator(RadTreeView treeView, RadTreeViewItem parent)
        {
            this.treeView = treeView;
            this.parent = parent;
        }

        public event EventHandler StatusChanged;

        public GeneratorStatus Status { get; private set; }

        public IList<RadTreeViewItem> Containers
        {
            get { return this.containers.AsReadOnly(); }
        }

        public object ContainerFromItem(object item)
        {
            return this.containers.Find(delegate(RadTreeViewItem container) { return container.Item == item; });
        }

        internal void SetSource(IEnumerable value)
        {
            if (this.source is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)this.source).CollectionChanged -= this.OnSourceChanged;
            }

            this.source = value;
            if (value is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)value).CollectionChanged += this.OnSourceChanged;
            }

            this.OnSourceChanged(value, null);
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!this.generationPending)
            {
                this.generationPending = true;
                Deployment.Current.Dispatcher.BeginInvoke(this.Generate);
            }
        }

        private void Generate()
        {
            this.generationPending = false;
            this.SetStatus(GeneratorStatus.GeneratingContainers);

            List<RadTreeViewItem> previous = new List<RadTreeViewItem>(this.containers);
            this.containers.Clear();
            DataTemplate template = this.parent == null ? this.treeView.ItemTemplate : this.parent.ChildTemplate;
            foreach (object item in this.source ?? new object[0])
            {
                RadTreeViewItem container = previous.Find(delegate(RadTreeViewItem old) { return old.Item == item; });
                if (container != null)
                {
                    this.containers.Add(container);
                }
                else
                {
                    container = new RadTreeViewItem(this.treeView, this.parent, item, template);
                    this.containers.Add(container);
                    this.treeView.OnItemPrepared(container);
                }
            }

            this.SetStatus(GeneratorStatus.ContainersGenerated);
        }

        private void SetStatus(GeneratorStatus status)
        {
            this.Status = status;
            if (this.StatusChanged != null)
            {
                this.StatusChanged(this, EventArgs.Empty);
            }
        }
    }
}
