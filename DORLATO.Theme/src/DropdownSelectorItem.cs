/*
 * A ListBoxItem subclass that carries a SelectionColor dependency property and uses its own type
 * as the default style key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DORLATO.Theme
{
    public class DropdownSelectorItem : ListBoxItem
    {
        public static readonly DependencyProperty SelectionColorProperty
            = DependencyProperty.Register("SelectionColor", typeof(Color), typeof(DropdownSelectorItem),
                                          new PropertyMetadata(SelectionColorNotifyChangedState));

        public Color SelectionColor
        {
            get { return (Color)GetValue(SelectionColorProperty); }
            set { SetValue(SelectionColorProperty, value); }
        }

        static void SelectionColorNotifyChangedState(DependencyObject sender,
                                                     DependencyPropertyChangedEventArgs args)
        {
            ((DropdownSelectorItem)sender).SelectionColor = (Color)args.NewValue;
        }

        public DropdownSelectorItem()
        {
            // Makes the framework apply the default style keyed to DropdownSelectorItem instead of
            // the one for ListBoxItem.
            DefaultStyleKey = typeof(DropdownSelectorItem);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }
}
