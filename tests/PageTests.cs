/*
 * Starts a fresh app through the console host and compares its printed page with the expected
 * lines. Each new PluginHost's app becomes Application.Current, while the dispatcher is shared,
 * and the host's constructor drains whatever work is queued.
 */
using System;
using System.IO;
using System.Windows;
using Host;
using Telerik.Windows.Controls;
using Xunit;

namespace Tests
{
    public class PageTests
    {
        [Fact]
        public void StartShowsTheThreeCategoriesAtLevelZero()
        {
            Assert.Equal(Page("Level:0", "+ Bevareges", "+ Condiments", "+ Confections"), new PluginHost().Show());
        }

        [Fact]
        public void ExpandingACategoryLoadsItsProductsAndSelectsProductFive()
        {
            PluginHost host = new PluginHost();

            Assert.True(host.Expand("Condiments"));
            // Product 5, the gumbo mix, is the only line marked selected and checked, and the
            // level line reads 1.
            Assert.Equal(
                Page("Level:1", "+ Bevareges", "- Condiments", "  + Aniseed Syrup", "  + Chef Anton's Cajun Seasoning", "  + Chef Anton's Gumbo Mix [selected] [checked]", "+ Confections"),
                host.Show());
        }

        [Fact]
        public void TwoCategoriesExpandedWithinTheLoadDelayEachLoadTheirOwnProducts()
        {
            PluginHost host = new PluginHost();
            RadTreeView treeView = (RadTreeView)((FrameworkElement)Application.Current.RootVisual).FindName("treeView");

            // Containers 1 and 2 are Condiments and Confections, in the order the first test's
            // page shows them. Both are expanded before the dispatcher runs, so both loads are
            // pending at once.
            treeView.ItemContainerGenerator.Containers[1].IsExpanded = true;
            treeView.ItemContainerGenerator.Containers[2].IsExpanded = true;
            Deployment.Current.Dispatcher.RunUntilIdle();
            Assert.Equal(
                Page("Level:1", "+ Bevareges", "- Condiments", "  + Aniseed Syrup", "  + Chef Anton's Cajun Seasoning", "  + Chef Anton's Gumbo Mix [selected] [checked]", "- Confections", "  + Pavlova", "  + Teatime Chocolate Biscuits"),
                host.Show());
        }

        [Fact]
        public void ExpandingAProductLoadsItsOrderLinesAsLeaves()
        {
            PluginHost host = new PluginHost();
            host.Expand("Condiments");

            Assert.True(host.Expand("Chef Anton's Gumbo Mix"));
            // Order lines are level 2: four spaces of indent and two for having no expander put
            // six spaces before 10262.
            Assert.Equal(
                Page("Level:2", "+ Bevareges", "- Condiments", "  + Aniseed Syrup", "  + Chef Anton's Cajun Seasoning", "  - Chef Anton's Gumbo Mix [selected] [checked]", "      10262", "      10273", "+ Confections"),
                host.Show());
        }

        [Fact]
        public void TheLevelLineFollowsTheItemPreparedLast()
        {
            PluginHost host = new PluginHost();
            host.Expand("Condiments");
            host.Expand("Chef Anton's Gumbo Mix");

            host.Expand("Bevareges");
            // Level-2 lines were the last made before this step, yet the line returns to 1 once
            // the products of Bevareges are made.
            Assert.StartsWith(Page("Level:1"), host.Show());
        }

        [Fact]
        public void ACategoryWithoutProductFiveSelectsNothing()
        {
            PluginHost host = new PluginHost();

            host.Expand("Bevareges");
            Assert.Equal(Page("Level:1", "- Bevareges", "  + Chai", "  + Chang", "+ Condiments", "+ Confections"), host.Show());
        }

        [Fact]
        public void AProductWithoutOrderLinesEndsWithNoChildrenAndNoExpander()
        {
            PluginHost host = new PluginHost();
            host.Expand("Condiments");

            host.Expand("Aniseed Syrup");
            // Four spaces are two for level 1 and two in place of the marker: the expanded item no
            // longer has an expander.
            Assert.Contains(Page("    Aniseed Syrup", "  + Chef Anton's Cajun Seasoning"), host.Show());
        }

        [Fact]
        public void AnUnhandledErrorIsReportedToThePageAndTheAppGoesOn()
        {
            PluginHost host = new PluginHost();
            TextWriter console = Console.Error;
            StringWriter page = new StringWriter();
            Console.SetError(page);
            try
            {
                // The quotes and the CR LF in the message test how the error is escaped into a
                // single script line.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { throw new InvalidOperationException("No \"Products\"\r\nfound"); });
                Deployment.Current.Dispatcher.RunUntilIdle();
            }
            finally
            {
                Console.SetError(console);
            }

            string script = page.ToString().TrimEnd();
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight 2 Application No 'Products'\\nfound   at ", script);
            Assert.EndsWith("\");", script);
            Assert.DoesNotContain("\n", script);
            // RunUntilIdle returned only because the app's handler marked the error handled, since
            // the dispatcher rethrows otherwise; expanding afterwards shows that the app goes on.
            Assert.True(host.Expand("Condiments"));
        }

        private static string Page(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }
    }
}
