// Stand-in for the Windows Phone SDK's XAML reader, not the phone's code: builds an element tree
// from a XAML file embedded in an assembly.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Elements of the presentation namespace map to this assembly's types by name, those of a
    /// "clr-namespace:" to the loading assembly's. Attributes set properties or hook events to the
    /// component's handlers, "Owner.Property" ones set attached values; property elements set or
    /// fill that property, child elements go to the type's content property; x:Name registers a
    /// name.
    /// </summary>
    internal class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] s_ContentProperties = { "Children", "Content", "Child", "Setters" };

        private readonly Assembly m_Assembly;
        private readonly object m_Component;
        internal readonly Dictionary<string, object> m_Names = new Dictionary<string, object>();

        internal XamlLoader(Assembly assembly, object component)
        {
            m_Assembly = assembly;
            m_Component = component;
        }

        internal static XElement ReadResource(Assembly assembly, string name)
        {
            Stream stream = assembly.GetManifestResourceStream(name);
            return stream == null ? null : XElement.Load(stream);
        }

        /// <summary>
        /// The template that the default style of the key type sets, in the generic resources
        /// (Themes/generic.xaml) of that type's assembly.
        /// </summary>
        internal static ControlTemplate FindDefaultTemplate(Type key)
        {
            XElement generic = key == null ? null : ReadResource(key.Assembly, "Themes/generic.xaml");
            if (generic == null)
                return null;
            ResourceDictionary resources = (ResourceDictionary)new XamlLoader(key.Assembly, null).Load(generic, null);
            return resources.Values.OfType<Style>().Where(style => style.TargetType == key)
                .SelectMany(style => style.Setters).Where(setter => setter.Property == "Template")
                .Select(setter => setter.Value as ControlTemplate).FirstOrDefault();
        }

        /// <summary>
        /// Builds the element, into the given instance when there is one (a component's root).
        /// </summary>
        internal object Load(XElement element, object instance)
        {
            object target = instance ?? Activator.CreateInstance(ResolveType(element.Name));
            if (target is Storyboard)
                ((Storyboard)target).m_Names = m_Names;
            if (target is ContentPresenter && m_Component is ContentControl)
                ((ContentPresenter)target).Content = ((ContentControl)m_Component).Content;

            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != X))
                SetAttribute(element, target, attribute.Name.LocalName, attribute.Value);
            XAttribute name = element.Attribute(X + "Name");
            if (name != null)
            {
                m_Names[name.Value] = target;
                if (target is FrameworkElement)
                    ((FrameworkElement)target).Name = name.Value;
            }

            if (target is ControlTemplate)
            {
                ((ControlTemplate)target).m_Content = element.Elements().First();
                ((ControlTemplate)target).m_Assembly = m_Assembly;
                return target;
            }
            foreach (XElement child in element.Elements())
            {
                string childName = child.Name.LocalName;
                if (childName.Contains('.'))
                {
                    PropertyInfo property = target.GetType().GetProperty(childName.Substring(childName.IndexOf('.') + 1));
                    foreach (XElement value in child.Elements())
                        Add(target, property, value);
                }
                else
                {
                    Add(target, s_ContentProperties.Select(n => target.GetType().GetProperty(n)).FirstOrDefault(p => p != null), child);
                }
            }
            return target;
        }

        /// <summary>
        /// Adds the element's object to the property's collection or dictionary (the target's own
        /// when there is no property), or sets the property to it.
        /// </summary>
        private void Add(object target, PropertyInfo property, XElement element)
        {
            object value = Load(element, null);
            object current = property == null ? target : property.GetValue(target);
            if (current is ResourceDictionary)
                ((ResourceDictionary)current)[(string)element.Attribute(X + "Key") ?? (string)element.Attribute(X + "Name") ?? value] = value;
            else if (current is IList)
                ((IList)current).Add(value);
            else
                property.SetValue(target, value);
        }

        private void SetAttribute(XElement element, object target, string name, string value)
        {
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                Type owner = ResolveType(element.GetDefaultNamespace() + name.Substring(0, dot));
                DependencyProperty attached = (DependencyProperty)owner.GetField(name.Substring(dot + 1) + "Property").GetValue(null);
                ((DependencyObject)target).SetValue(attached, Convert(element, value, attached.m_PropertyType));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property != null)
            {
                property.SetValue(target, Convert(element, value, property.PropertyType));
                return;
            }
            EventInfo handledEvent = target.GetType().GetEvent(name);
            MethodInfo handler = m_Component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            handledEvent.AddEventHandler(target, handler.CreateDelegate(handledEvent.EventHandlerType, m_Component));
        }

        private object Convert(XElement element, string value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
                return Enum.Parse(type, value);
            if (type == typeof(Type))
            {
                int colon = value.IndexOf(':');
                XNamespace ns = colon < 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(value.Substring(0, colon));
                return ResolveType(ns + value.Substring(colon + 1));
            }
            if (type == typeof(object))
                return value;
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private Type ResolveType(XName name)
        {
            const string ClrNamespace = "clr-namespace:";
            if (name.NamespaceName.StartsWith(ClrNamespace))
                return m_Assembly.GetType(name.NamespaceName.Substring(ClrNamespace.Length).Split(';')[0] + "." + name.LocalName, true);
            return typeof(XamlLoader).Assembly.GetExportedTypes().Single(t => t.Name == name.LocalName);
        }
    }
}
