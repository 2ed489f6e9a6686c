// Stand-in for the phone's Silverlight runtime: reads a page's XAML at run time, as
// Application.LoadComponent does on the phone. Attributes for members that the stand-in types
// don't hold are passed over.
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly string[] PresentationNamespaces = { "System.Windows.Controls", "System.Windows.Shapes", "System.Windows" };

        internal static XElement Read(Assembly assembly, string path)
        {
            using (Stream stream = assembly.GetManifestResourceStream(path) ?? throw new FileNotFoundException("No XAML resource " + path, path))
            {
                return XElement.Load(stream);
            }
        }

        internal static void Load(object component, XElement root)
        {
            Fill(component, root, component as FrameworkElement);
        }

        private static object Create(XElement element, FrameworkElement root)
        {
            object created = Activator.CreateInstance(Resolve(element.Name));
            Fill(created, element, root);
            return created;
        }

        private static Type Resolve(XName name)
        {
            if (name.Namespace == Presentation)
            {
                return PresentationNamespaces.Select(n => typeof(Application).Assembly.GetType(n + "." + name.LocalName)).FirstOrDefault(t => t != null)
                    ?? throw new TypeLoadException("Unknown element " + name.LocalName);
            }
            // xmlns:prefix="clr-namespace:Namespace;assembly=Assembly"
            string[] parts = name.NamespaceName.Substring("clr-namespace:".Length).Split(";assembly=");
            string fullName = parts[0] + "." + name.LocalName;
            return typeof(Application).Assembly.GetType(fullName) ?? Type.GetType(fullName + ", " + parts[1], true);
        }

        private static void Fill(object target, XElement element, FrameworkElement root)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == Xaml + "Name")
                {
                    root.names.Add(attribute.Value, target);
                }
                else if (attribute.Name.Namespace == XNamespace.None && !attribute.IsNamespaceDeclaration && !name.Contains('.'))
                {
                    EventInfo handled = type.GetEvent(name);
                    PropertyInfo property = type.GetProperty(name);
                    if (handled != null)
                    {
                        // Hooked to the root's method of that name; throws when there is none.
                        handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, root, attribute.Value));
                    }
                    else if (property != null)
                    {
                        property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                    }
                }
            }
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    // A property element such as <phone:PhoneApplicationPage.ApplicationBar>.
                    PropertyInfo property = type.GetProperty(child.Name.LocalName.Split('.')[1]);
                    property?.SetValue(target, Create(child.Elements().Single(), root));
                    continue;
                }
                object content = Create(child, root);
                if (content is UIElement shown)
                {
                    shown.Parent = (UIElement)target;
                }
                if (target is Panel panel)
                {
                    panel.Children.Add((UIElement)content);
                }
                else if (target is ApplicationBar bar)
                {
                    bar.Buttons.Add((ApplicationBarIconButton)content);
                }
                else
                {
                    ((ContentControl)target).Content = content;
                }
            }
        }

        private static object Convert(string value, Type type)
        {
            if (value.StartsWith("{StaticResource "))
            {
                // Only StaticResource keys are looked up, in the application's resources; any
                // other markup extension such as a Binding falls through to the plain-string case
                // below, where Silverlight would evaluate it.
                return Application.Current.Resources[value.Substring("{StaticResource ".Length).TrimEnd('}')];
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(Uri))
            {
                return new Uri(value, UriKind.RelativeOrAbsolute);
            }
            // Other values stay strings, with none of the type converters Silverlight applies to
            // numbers, brushes or colors.
            return value;
        }
    }
}
