// The browser plug-in's part, and no more: starts the app, passes on the user's clicks and
// prints what the page shows.
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Host
{
    /// <summary>
    /// Runs one app through the stub runtime, draining the dispatcher after each step so that tree
    /// containers made by queued work exist before the page is read.
    /// </summary>
    public class PluginHost
    {
        private readonly Application app;

        public PluginHost()
        {
            this.app = new treeView_LoadOnDemand_Example.App();
            this.app.RaiseStartup();
            // Tree containers are generated by work queued on the dispatcher, so without this
            // drain the first Show would list no tree items.
            Deployment.Current.Dispatcher.RunUntilIdle();
        }

        public static void Main()
        {
            PluginHost host = new PluginHost();
            Console.Write(host.Show());

            string line;
            // ReadLine gives null at end of input, which ends the loop and raises the app's Exit.
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Expand(line))
                {
                    Console.WriteLine("No shown item reads \"" + line + "\".");
                }

                Console.Write(host.Show());
            }

            host.app.RaiseExit();
        }

        /// <summary>
        /// Expands the shown item whose text is the given one, as a click on its expander would.
        /// </summary>
        public bool Expand(string text)
        {
            // Only items under expanded parents are searched, and when two share a text the first
            // in page order wins.
            RadTreeViewItem item = Find(this.app.RootVisual, text);
            if (item == null)
            {
                return false;
            }

            item.IsExpanded = true;
            // Expanding a load-on-demand item raises LoadOnDemand, and its children come from
            // dispatcher work, so the queue is drained before returning. An item that is already
            // expanded is not reloaded, yet true is still returned.
            Deployment.Current.Dispatcher.RunUntilIdle();
            return true;
        }

        public string Show()
        {
            StringBuilder page = new StringBuilder();
            foreach (object element in Shown(this.app.RootVisual))
            {
                RadTreeViewItem item = element as RadTreeViewItem;
                if (item == null)
                {
                    page.AppendLine(((TextBlock)element).Text);
                    continue;
                }

                // Two spaces per level, then the marker: a collapsed level-1 item with an expander
                // prints as "  + Chai". HasExpander is tested first, so an expanded item without
                // an expander gets two spaces, not "- ".
                page.Append(' ', 2 * item.Level).Append(!item.HasExpander ? "  " : item.IsExpanded ? "- " : "+ ").Append(Text(item));
                page.Append(item.IsSelected ? " [selected]" : "").Append(item.CheckState == ToggleState.On ? " [checked]" : "").AppendLine();
            }

            return page.ToString();
        }

        private static RadTreeViewItem Find(UIElement root, string text)
        {
            foreach (object element in Shown(root))
            {
                RadTreeViewItem item = element as RadTreeViewItem;
                if (item != null && Text(item) == text)
                {
                    return item;
                }
            }

            return null;
        }

        private static string Text(RadTreeViewItem item)
        {
            TextBlock header = item.Header as TextBlock;
            // A header that is not a text block falls back to the data item's string, which is
            // empty for a null item.
            return header != null ? header.Text : Convert.ToString(item.Item);
        }

        /// <summary>
        /// The text blocks and shown tree items below an element, in the page's order.
        /// </summary>
        private static IEnumerable<object> Shown(object element)
        {
            List<object> shown = new List<object>();
            if (element is UserControl)
            {
                shown.AddRange(Shown(((UserControl)element).Content));
            }
            else if (element is Grid)
            {
                foreach (UIElement child in ((Grid)element).Children)
                {
                    shown.AddRange(Shown(child));
                }
            }
            else if (element is TextBlock)
            {
                shown.Add(element);
            }
            else if (element is RadTreeView)
            {
                AddItems(((RadTreeView)element).ItemContainerGenerator, shown);
            }

            return shown;
        }

        private static void AddItems(ItemContainerGenerator generator, List<object> shown)
        {
            // Each item is followed by its children only while it is expanded, which gives the
            // page's top-to-bottom order.
            foreach (RadTreeViewItem item in generator.Containers)
            {
                shown.Add(item);
                if (item.IsExpanded)
                {
                    AddItems(item.ItemContainerGenerator, shown);
                }
            }
        }
    }
}
