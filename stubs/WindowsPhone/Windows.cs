// Stand-in for the Windows Phone SDK (Silverlight's System.Windows core), not the phone's code:
// the members that DORLATO calls, with plain working behaviour, and a few marked (host) that the
// phone plays for an app.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public enum Visibility
    {
        Visible = 0,
        Collapsed = 1
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }

    public class PropertyMetadata
    {
        internal PropertyChangedCallback m_Callback;

        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            m_Callback = propertyChangedCallback;
        }
    }

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        internal DependencyPropertyChangedEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    public class DependencyProperty
    {
        internal Type m_PropertyType;
        internal PropertyMetadata m_Metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { m_PropertyType = propertyType, m_Metadata = typeMetadata };
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> m_Values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (m_Values.TryGetValue(dp, out value))
                return value;
            return dp.m_PropertyType.IsValueType ? Activator.CreateInstance(dp.m_PropertyType) : null;
        }

        /// <summary>
        /// The property's changed callback runs only when the value really changes.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            object oldValue = GetValue(dp);
            m_Values[dp] = value;
            if (!Equals(oldValue, value) && dp.m_Metadata != null && dp.m_Metadata.m_Callback != null)
                dp.m_Metadata.m_Callback(this, new DependencyPropertyChangedEventArgs(value));
        }
    }

    public class UIElement : DependencyObject
    {
        internal UIElement m_Parent;

        public UIElement()
        {
            Opacity = 1.0;
        }

        public Visibility Visibility { get; set; }

        public double Opacity { get; set; }

        public System.Windows.Media.Transform RenderTransform { get; set; }

        /// <summary>
        /// The elements right below this one in the visual tree.
        /// </summary>
        internal virtual List<UIElement> VisualChildren
        {
            get { return new List<UIElement>(); }
        }

        internal static List<UIElement> Single(object child)
        {
            List<UIElement> children = new List<UIElement>();
            if (child is UIElement)
                children.Add((UIElement)child);
            return children;
        }

        internal void Adopt(object child)
        {
            if (child is UIElement)
                ((UIElement)child).m_Parent = this;
        }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The names that a XAML file or template registered under this element (its name scope).
        /// </summary>
        internal Dictionary<string, object> m_Names;

        public FrameworkElement()
        {
            Name = "";
            Resources = new ResourceDictionary();
        }

        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;

        public string Name { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public ResourceDictionary Resources { get; set; }

        public DependencyObject Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Looks the name up in the name scope this element belongs to: the names its XAML
        /// registered, else the elements of that scope by their Name.
        /// </summary>
        public object FindName(string name)
        {
            FrameworkElement scope = this;
            while (scope.m_Names == null && scope.m_Parent is FrameworkElement)
                scope = (FrameworkElement)scope.m_Parent;

            object found;
            if (scope.m_Names != null && scope.m_Names.TryGetValue(name, out found))
                return found;
            return FindByName(scope, name);
        }

        private static FrameworkElement FindByName(UIElement element, string name)
        {
            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement != null && frameworkElement.Name == name)
                return frameworkElement;
            return element.VisualChildren.Select(child => FindByName(child, name)).FirstOrDefault(found => found != null);
        }

        internal void RaiseLoaded(bool loaded)
        {
            RoutedEventHandler handler = loaded ? Loaded : Unloaded;
            if (handler != null)
                handler(this, new RoutedEventArgs());
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class Style
    {
        public Style()
        {
            Setters = new List<Setter>();
        }

        public Type TargetType { get; set; }

        public List<Setter> Setters { get; private set; }
    }

    public class Setter
    {
        /// <summary>
        /// The name of the property that the setter sets.
        /// </summary>
        public string Property { get; set; }

        public object Value { get; set; }
    }

    public class ControlTemplate
    {
        internal System.Xml.Linq.XElement m_Content;
        internal System.Reflection.Assembly m_Assembly;

        public Type TargetType { get; set; }

        /// <summary>
        /// Builds a new copy of the template's tree for the control, with its own name scope.
        /// </summary>
        internal FrameworkElement LoadContent(Control owner)
        {
            XamlLoader loader = new XamlLoader(m_Assembly, owner);
            FrameworkElement root = (FrameworkElement)loader.Load(m_Content, null);
            root.m_Names = loader.m_Names;
            return root;
        }
    }

    public class Deployment
    {
        private static readonly Deployment s_Current = new Deployment();
        private readonly Dispatcher m_Dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get { return s_Current; }
        }

        public Dispatcher Dispatcher
        {
            get { return m_Dispatcher; }
        }
    }

    public class Application
    {
        private static readonly Application s_Current = new Application();
        private UIElement m_RootVisual;

        public static Application Current
        {
            get { return s_Current; }
        }

        /// <summary>
        /// (host) The element on screen: showing one raises its Loaded, replacing it raises
        /// Unloaded on the old one.
        /// </summary>
        public UIElement RootVisual
        {
            get { return m_RootVisual; }
            set
            {
                UIElement old = m_RootVisual;
                m_RootVisual = value;
                if (old is FrameworkElement)
                    ((FrameworkElement)old).RaiseLoaded(false);
                if (value is FrameworkElement)
                    ((FrameworkElement)value).RaiseLoaded(true);
            }
        }

        /// <summary>
        /// Builds the component's element tree from the XAML embedded in its assembly, as
        /// "/Assembly;component/Path.xaml" names it.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            path = path.Substring(path.IndexOf(";component/") + ";component/".Length);
            XamlLoader loader = new XamlLoader(component.GetType().Assembly, component);
            loader.Load(XamlLoader.ReadResource(component.GetType().Assembly, path), component);
            ((FrameworkElement)component).m_Names = loader.m_Names;
        }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// Owns one UI thread that runs the queued actions in order.
    /// </summary>
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> m_Queue = new BlockingCollection<Action>();
        private readonly Thread m_Thread;

        internal Dispatcher()
        {
            m_Thread = new Thread(() =>
            {
                foreach (Action action in m_Queue.GetConsumingEnumerable())
                    action();
            });
            m_Thread.Name = "UI Thread";
            m_Thread.IsBackground = true;
            m_Thread.Start();
        }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == m_Thread;
        }

        public void BeginInvoke(Action a)
        {
            m_Queue.Add(a);
        }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }
}

// Namespaces that DORLATO names in using directives and uses nothing of: a namespace holds at
// least one type.
namespace System.Windows.Ink
{
    internal static class NamespaceHolder
    {
    }
}

namespace System.Windows.Interop
{
    internal static class NamespaceHolder
    {
    }
}

namespace Microsoft.Phone.InteropServices
{
    internal static class NamespaceHolder
    {
    }
}
