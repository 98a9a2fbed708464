// Stand-in for the Silverlight runtime's XAML reader: builds the elements that a XAML file names
// and applies its attributes, property elements and content to them.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static object Create(XElement element, object dataContext, FrameworkElement scope)
        {
            object target = Activator.CreateInstance(ResolveType(element.Name.Namespace, element.Name.LocalName));
            Apply(target, element, dataContext, scope);
            return target;
        }

        public static void Apply(object target, XElement element, object dataContext, FrameworkElement scope)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.IsNamespaceDeclaration || attribute.Name == Xaml + "Class")
                {
                    continue;
                }

                if (attribute.Name == Xaml + "Name")
                {
                    scope.names[attribute.Value] = target;
                }
                else if (name.Contains("."))
                {
                    // An attached property, such as Grid.Row, is set by its owner's static setter.
                    string[] parts = name.Split('.');
                    MethodInfo setter = ResolveType(Presentation, parts[0]).GetMethod("Set" + parts[1]);
                    setter.Invoke(null, new object[] { target, Convert(attribute.Value, setter.GetParameters()[1].ParameterType, dataContext) });
                }
                else
                {
                    PropertyInfo property = target.GetType().GetProperty(name);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType, dataContext), null);
                }
            }

            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains("."))
                {
                    // A property element: its children are added to a collection, or its child is the value.
                    PropertyInfo property = target.GetType().GetProperty(child.Name.LocalName.Split('.')[1]);
                    foreach (XElement valueElement in child.Elements())
                    {
                        object value = Create(valueElement, dataContext, scope);
                        IList list = property.GetValue(target, null) as IList;
                        if (list != null)
                        {
                            list.Add(value);
                        }
                        else
                        {
                            property.SetValue(target, value, null);
                        }
                    }
                }
                else if (target is DataTemplate)
                {
                    ((DataTemplate)target).content = child;
                }
                else if (target is Grid)
                {
                    ((Grid)target).Children.Add((UIElement)Create(child, dataContext, scope));
                }
                else
                {
                    ((UserControl)target).Content = (UIElement)Create(child, dataContext, scope);
                }
            }
        }

        private static Type ResolveType(XNamespace xmlns, string name)
        {
            if (xmlns == Presentation)
            {
                Assembly runtime = typeof(XamlLoader).Assembly;
                return runtime.GetType("System.Windows.Controls." + name) ?? runtime.GetType("System.Windows." + name, true);
            }

            // clr-namespace:N;assembly=A
            string[] parts = xmlns.NamespaceName.Split(':', ';', '=');
            return Type.GetType(parts[1] + "." + name + ", " + parts[3], true);
        }

        private static object Convert(string text, Type type, object dataContext)
        {
            if (text.StartsWith("{Binding "))
            {
                Binding binding = new Binding(text.Substring(9, text.Length - 10).Trim());
                // The binding is read once, from the data context at load time, so a later change
                // to the source property is not seen, unlike a Silverlight binding, which updates
                // its target.
                return type == typeof(Binding) ? binding : binding.GetValue(dataContext);
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }

            if (type == typeof(GridLength))
            {
                if (text == "Auto" || text == "*")
                {
                    return new GridLength(1, text == "*" ? GridUnitType.Star : GridUnitType.Auto);
                }

                // Only Auto, * and plain numbers are read, so a weighted star such as 2* fails to
                // parse here, where Silverlight accepts it.
                return new GridLength(double.Parse(text, CultureInfo.InvariantCulture), GridUnitType.Pixel);
            }

            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
