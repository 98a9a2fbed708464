// Stand-in for the Silverlight runtime's elements: only the ones that the app's XAML names and
// the members that the app, the tree-view replacement and the host use. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace System.Windows
{
    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public object FindName(string name)
        {
            object element;
            this.names.TryGetValue(name, out element);
            return element;
        }
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
            : this()
        {
            this.Value = value;
            this.GridUnitType = type;
        }

        public double Value { get; private set; }

        public GridUnitType GridUnitType { get; private set; }
    }

    public enum GridUnitType
    {
        Auto,
        Pixel,
        Star
    }

    /// <summary>
    /// Keeps its XAML content, made anew for each data item.
    /// </summary>
    public class DataTemplate
    {
        internal XElement content;

        public FrameworkElement LoadContent(object dataContext)
        {
            return (FrameworkElement)XamlLoader.Create(this.content, dataContext, null);
        }
    }
}

namespace System.Windows.Data
{
    public class Binding
    {
        public Binding(string path)
        {
            this.Path = path;
        }

        public string Path { get; private set; }

        public object GetValue(object source)
        {
            return source == null ? null : source.GetType().GetProperty(this.Path).GetValue(source, null);
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class Grid : FrameworkElement
    {
        private readonly List<RowDefinition> rowDefinitions = new List<RowDefinition>();
        private readonly List<UIElement> children = new List<UIElement>();

        public List<RowDefinition> RowDefinitions
        {
            get { return this.rowDefinitions; }
        }

        public List<UIElement> Children
        {
            get { return this.children; }
        }

        /// <summary>
        /// Nothing is laid out: the host shows a grid's children in their order.
        /// </summary>
        public static void SetRow(UIElement element, int value)
        {
        }
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }
}
