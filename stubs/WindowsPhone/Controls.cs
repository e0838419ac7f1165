// Stand-in for the Windows Phone SDK (Silverlight's controls, media, navigation and the phone
// page), not the phone's code: the members that DORLATO calls, with plain working behaviour.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        internal FrameworkElement m_TemplateRoot;

        public ControlTemplate Template { get; set; }

        protected object DefaultStyleKey { get; set; }

        /// <summary>
        /// (host) Builds the control's template, its own or the default style's in the generic
        /// resources of DefaultStyleKey's assembly, then calls OnApplyTemplate.
        /// </summary>
        public bool ApplyTemplate()
        {
            if (m_TemplateRoot != null)
                return false;
            ControlTemplate template = Template ?? XamlLoader.FindDefaultTemplate(DefaultStyleKey as Type);
            if (template == null)
                return false;
            m_TemplateRoot = template.LoadContent(this);
            Adopt(m_TemplateRoot);
            OnApplyTemplate();
            return true;
        }

        public virtual void OnApplyTemplate()
        {
        }

        protected DependencyObject GetTemplateChild(string childName)
        {
            return m_TemplateRoot == null ? null : m_TemplateRoot.FindName(childName) as DependencyObject;
        }

        internal override List<UIElement> VisualChildren
        {
            get { return Single(m_TemplateRoot); }
        }
    }

    public class ContentControl : Control
    {
        private object m_Content;

        public object Content
        {
            get { return m_Content; }
            set
            {
                m_Content = value;
                Adopt(value);
            }
        }

        internal override List<UIElement> VisualChildren
        {
            get { return Single(m_TemplateRoot ?? m_Content); }
        }
    }

    public class ContentPresenter : FrameworkElement
    {
        public object Content { get; set; }

        internal override List<UIElement> VisualChildren
        {
            get { return Single(Content); }
        }
    }

    public class UserControl : ContentControl
    {
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// (host) A tap on the button: raises Click.
        /// </summary>
        public void SimulateTap()
        {
            if (Click != null)
                Click(this, new RoutedEventArgs());
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement m_Owner;

        internal UIElementCollection(UIElement owner)
        {
            m_Owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            m_Owner.Adopt(item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].m_Parent = null;
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }

        internal override List<UIElement> VisualChildren
        {
            get { return Children.ToList(); }
        }
    }

    public class RowDefinition : DependencyObject
    {
    }

    public class ColumnDefinition : DependencyObject
    {
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowSpanProperty = DependencyProperty.Register("RowSpan", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty ColumnSpanProperty = DependencyProperty.Register("ColumnSpan", typeof(int), typeof(Grid), null);

        public Grid()
        {
            RowDefinitions = new List<RowDefinition>();
            ColumnDefinitions = new List<ColumnDefinition>();
        }

        public List<RowDefinition> RowDefinitions { get; private set; }

        public List<ColumnDefinition> ColumnDefinitions { get; private set; }
    }

    public class StackPanel : Panel
    {
    }

    public class Border : FrameworkElement
    {
        private UIElement m_Child;

        public UIElement Child
        {
            get { return m_Child; }
            set
            {
                m_Child = value;
                Adopt(value);
            }
        }

        internal override List<UIElement> VisualChildren
        {
            get { return Single(m_Child); }
        }
    }

    public class ProgressBar : Control
    {
        private double m_Value;

        public ProgressBar()
        {
            Maximum = 100;
        }

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        /// <summary>
        /// Held between Minimum and Maximum.
        /// </summary>
        public double Value
        {
            get { return m_Value; }
            set { m_Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public bool IsIndeterminate { get; set; }
    }

    /// <summary>
    /// Its default template, in this assembly's Themes/generic.xaml, holds a ScrollViewer named
    /// "ScrollViewer", as the phone's does.
    /// </summary>
    public class ListBox : Control
    {
        public ListBox()
        {
            DefaultStyleKey = typeof(ListBox);
        }
    }

    public class ListBoxItem : ContentControl
    {
    }

    public class ScrollViewer : ContentControl
    {
        public double HorizontalOffset { get; private set; }

        public double VerticalOffset { get; private set; }

        public void ScrollToHorizontalOffset(double offset)
        {
            HorizontalOffset = offset;
        }

        public void ScrollToVerticalOffset(double offset)
        {
            // The offset is stored as given, while Silverlight's ScrollViewer clamps it between 0
            // and the scrollable extent, so this stub can report offsets the real one never would.
            VerticalOffset = offset;
        }
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class VisualTreeHelper
    {
        public static int GetChildrenCount(DependencyObject reference)
        {
            UIElement element = reference as UIElement;
            return element == null ? 0 : element.VisualChildren.Count;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return ((UIElement)reference).VisualChildren[childIndex];
        }

        public static DependencyObject GetParent(DependencyObject reference)
        {
            UIElement element = reference as UIElement;
            return element == null ? null : element.m_Parent;
        }
    }

    public class Transform : DependencyObject
    {
    }

    public class CompositeTransform : Transform
    {
        public double Rotation { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline : DependencyObject
    {
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }

        public double? To { get; set; }
    }

    public class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.Register("TargetName", typeof(string), typeof(Storyboard), null);
        public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.Register("TargetProperty", typeof(string), typeof(Storyboard), null);

        /// <summary>
        /// The name scope of the XAML that holds this storyboard, where its targets are found.
        /// </summary>
        internal Dictionary<string, object> m_Names;

        public Storyboard()
        {
            Children = new List<Timeline>();
        }

        public event EventHandler Completed;

        public List<Timeline> Children { get; private set; }

        /// <summary>
        /// Sets each animation's target property to its To, then raises Completed through the
        /// dispatcher, after the caller's current UI work.
        /// </summary>
        public void Begin()
        {
            foreach (DoubleAnimation animation in Children.OfType<DoubleAnimation>().Where(a => a.To != null))
            {
                object target = m_Names[(string)animation.GetValue(TargetNameProperty)];
                string property = ((string)animation.GetValue(TargetPropertyProperty)).Trim('(', ')');
                property = property.Substring(property.LastIndexOf('.') + 1);
                target.GetType().GetProperty(property).SetValue(target, animation.To.Value);
            }
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (Completed != null)
                    Completed(this, EventArgs.Empty);
            });
        }
    }
}

namespace System.Windows.Navigation
{
    public enum NavigationMode
    {
        New,
        Back,
        Forward,
        Refresh
    }

    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);

    /// <summary>
    /// Unlike Silverlight's class, this one has no Cancel property, so a Navigating handler here
    /// cannot stop the navigation.
    /// </summary>
    public class NavigatingCancelEventArgs : EventArgs
    {
        internal NavigatingCancelEventArgs(Uri uri, NavigationMode mode)
        {
            Uri = uri;
            NavigationMode = mode;
        }

        public Uri Uri { get; private set; }

        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigationService
    {
        public event NavigatingCancelEventHandler Navigating;

        /// <summary>
        /// (host) Goes forward to the page: raises Navigating with NavigationMode.New.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Raise(source, NavigationMode.New);
            return true;
        }

        /// <summary>
        /// (host) Goes back: raises Navigating with NavigationMode.Back.
        /// </summary>
        public void GoBack()
        {
            // Navigating is raised even when there is nothing to go back to, where Silverlight's
            // GoBack throws InvalidOperationException; the Uri passed is null.
            Raise(null, NavigationMode.Back);
        }

        private void Raise(Uri uri, NavigationMode mode)
        {
            if (Navigating != null)
                Navigating(this, new NavigatingCancelEventArgs(uri, mode));
        }
    }
}

namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public PhoneApplicationPage()
        {
            NavigationService = new NavigationService();
        }

        public NavigationService NavigationService { get; private set; }
    }
}
