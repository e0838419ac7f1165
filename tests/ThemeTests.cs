/*
 * Exercises the theme controls on the UI thread: the hourglass behavior that joins a page's grid
 * and appears only on back navigation, the toast controls' show, hide and button-callback order,
 * progress updates set from a worker thread, the dropdown item and list-box wrappers, and the
 * visual-tree lookup helpers. Work that starts animations or events is split across successive
 * OnUi calls, so each later block asserts on what the earlier one set in motion. Controls created
 * in one block are reused by later blocks through captured locals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using DORLATO.Theme;
using DORLATO.Theme.Behaviors;
using DORLATO.Theme.Layouts;
using DORLATO.Theme.Toast;
using DORLATO.Utils;
using Microsoft.Phone.Controls;
using Xunit;
using static DORLATO.Tests.Phone;

namespace DORLATO.Tests
{
    /// <summary>
    /// UI objects are used on the stand-in's UI thread, as on the phone.
    /// </summary>
    public class ThemeTests
    {
        /// <summary>
        /// Looks up a named part of a control by FindName and casts it; an unknown name yields
        /// null, and a part of another type throws InvalidCastException.
        /// </summary>
        private static T Named<T>(FrameworkElement element, string name)
        {
            return (T)element.FindName(name);
        }

        [Fact]
        public void HourglassShowsOnBackOnly()
        {
            OnUi(() =>
            {
                // Two rows and three columns, so the hourglass is expected to cover the whole grid
                // with RowSpan 2 and ColumnSpan 3.
                Grid grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition());
                for (int i = 0; i < 3; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.Children.Add(new TextBlock());
                PhoneApplicationPage page = new PhoneApplicationPage { Content = grid };
                new HourglassOnBackBehavior().Attach(page);

                // Right after the root visual is set, the hourglass is expected as the grid's last
                // child, after the existing TextBlock, and still collapsed.
                Application.Current.RootVisual = page;
                HourglassControl hourglass = Assert.IsType<HourglassControl>(grid.Children.Last());
                Assert.Equal(Visibility.Collapsed, hourglass.Visibility);
                Assert.Equal(2, hourglass.GetValue(Grid.RowSpanProperty));
                Assert.Equal(3, hourglass.GetValue(Grid.ColumnSpanProperty));

                // A forward navigation leaves the hourglass hidden; only GoBack makes it visible
                // with an indeterminate progress bar.
                page.NavigationService.Navigate(new Uri("/Next.xaml", UriKind.Relative));
                Assert.Equal(Visibility.Collapsed, hourglass.Visibility);
                page.NavigationService.GoBack();
                Assert.Equal(Visibility.Visible, hourglass.Visibility);
                Assert.True(Named<ProgressBar>(hourglass, "ProgressBar").IsIndeterminate);

                // A page whose content is not a Grid gets no hourglass, and the first page's
                // hourglass must not be moved over to it.
                PhoneApplicationPage noGrid = new PhoneApplicationPage { Content = new StackPanel() };
                new HourglassOnBackBehavior().Attach(noGrid);
                Application.Current.RootVisual = noGrid;
                Assert.DoesNotContain(hourglass, grid.Children);
                Assert.Null(VisualTreeQueryHelper.FindFirstChild<HourglassControl>(noGrid));
            });
        }

        [Fact]
        public void AdvancedToastRaisesTheTappedButtonsCallbackAfterItsHide()
        {
            // Declared outside the blocks so every later OnUi call works on the same toast, and
            // raised keeps the event order across blocks.
            AdvancedToastControl toast = null;
            List<string> raised = new List<string>();
            OnUi(() =>
            {
                toast = new AdvancedToastControl();
                toast.ShowAnimationCompleted += (s, e) => raised.Add("shown");
                toast.HideAnimationCompleted += (s, e) => raised.Add("hidden");
                // Arguments after title and message: first label and callback, a null second label
                // with a callback, then third label and callback; the null label collapses the
                // second button.
                toast.ShowThirdButtons("T", "M", "A", (s, e) => raised.Add("A"), null, (s, e) => raised.Add("B"), "C", (s, e) => raised.Add("C"));
            });
            OnUi(() =>
            {
                // By this block the show animation has finished: only shown is recorded and the
                // border is fully opaque.
                Assert.Equal(new[] { "shown" }, raised);
                Assert.Equal(Visibility.Visible, toast.Visibility);
                Assert.Equal("T", toast.Title);
                Assert.Equal("M", toast.Message);
                Assert.Equal(1.0, Named<Border>(toast, "ToastBorder").Opacity);
                Assert.Equal("A", Named<Button>(toast, "FirstButton").Content);
                Assert.Equal(Visibility.Collapsed, Named<Button>(toast, "SecondButton").Visibility);
                Assert.Equal(Visibility.Visible, Named<Button>(toast, "ThirdButton").Visibility);
                Named<Button>(toast, "ThirdButton").SimulateTap();
            });
            OnUi(() =>
            {
                // Tapping the third button hides the toast first, so hidden is recorded before the
                // button's own callback C, and both the background and the border end at opacity
                // 0.
                Assert.Equal(new[] { "shown", "hidden", "C" }, raised);
                Assert.Equal(Visibility.Collapsed, toast.Visibility);
                Assert.Equal(0.0, Named<Rectangle>(toast, "BackgroundRectangle").Opacity);
                Assert.Equal(0.0, Named<Border>(toast, "ToastBorder").Opacity);
                // The angle goes straight to the border's CompositeTransform, here 90 degrees.
                toast.ApplyRotation(90);
                Assert.Equal(90, ((CompositeTransform)Named<Border>(toast, "ToastBorder").RenderTransform).Rotation);
                raised.Clear();
                // The second show passes null for the first two callbacks; only the third button
                // has one, C2, and the handlers attached earlier stay attached.
                toast.ShowThirdButtons("T", "M", "A", null, null, null, "C", (s, e) => raised.Add("C2"));
            });
            // Tap and Hide are separate blocks so the tap's hide and callback finish before Hide
            // is called on the already hidden toast.
            OnUi(() => Named<Button>(toast, "ThirdButton").SimulateTap());
            OnUi(() => toast.Hide());
            // Trace: shown from the second show, hidden and C2 from the tap, then hidden again
            // from Hide with no callback.
            OnUi(() => Assert.Equal(new[] { "shown", "hidden", "C2", "hidden" }, raised));
        }

        [Fact]
        public void ProgressBarToastShowsTheProgressFromAnyThread()
        {
            ProgressBarToastControl toast = null;
            int taps = 0;
            OnUi(() =>
            {
                toast = new ProgressBarToastControl();
                toast.ShowOneButton("T", "M", "Cancel", (s, e) => taps++);
            });
            // The value is set from a plain thread, not the UI thread; the test then waits until
            // the percentage text has been filled in.
            new Thread(() => toast.setValueOfProgressBar(42.5)).Start();
            WaitFor(() => Named<TextBlock>(toast, "PercentageBlock").Text != null);
            OnUi(() =>
            {
                // 42.5 is shown with its decimal and a space before the percent sign.
                Assert.Equal("42.5 %", Named<TextBlock>(toast, "PercentageBlock").Text);
                Assert.Equal(Visibility.Visible, Named<Button>(toast, "CenterButton").Visibility);
                // 150 lies above the bar's maximum; the next block expects the value to equal the
                // maximum.
                toast.setValueOfProgressBar(150);
            });
            OnUi(() =>
            {
                Assert.Equal(toast.getMaxValueOfProgressBar(), toast.getValueOfProgressBar());
                // The tap's callback has not run yet inside the same block; taps reads 1 only in
                // the next block, after the hide.
                Named<Button>(toast, "CenterButton").SimulateTap();
                Assert.Equal(0, taps);
            });
            int laterTaps = 0;
            OnUi(() =>
            {
                Assert.Equal(1, taps);
                // Reshowing with a new callback: the next tap must raise only laterTaps and leave
                // taps at 1.
                toast.ShowOneButton("T", "M", "Cancel", (s, e) => laterTaps++);
            });
            OnUi(() => Named<Button>(toast, "CenterButton").SimulateTap());
            // Hide after the tap must not invoke either callback again, so both counters end at 1.
            OnUi(() => toast.Hide());
            OnUi(() => Assert.Equal(new[] { 1, 1 }, new[] { taps, laterTaps }));
        }

        [Fact]
        public void DropdownSelectorItemKeepsItsColorAndShowsItsContent()
        {
            OnUi(() =>
            {
                DropdownSelectorItem item = new DropdownSelectorItem { Content = "Item" };
                // SelectionColor keeps the exact ARGB value it was given.
                item.SelectionColor = Color.FromArgb(255, 10, 20, 30);
                Assert.Equal(Color.FromArgb(255, 10, 20, 30), item.SelectionColor);

                // ApplyTemplate returns true when it built the template; the content presenter
                // then carries the item's content.
                Assert.True(item.ApplyTemplate());
                Assert.Equal("Item", VisualTreeQueryHelper.FindFirstChild<ContentPresenter>(item).Content);
            });
        }

        [Fact]
        public void ListBoxExScrollsOnceItsTemplateIsApplied()
        {
            OnUi(() =>
            {
                ListBoxEx list = new ListBoxEx();
                // Before the template is applied the scroll has no effect and the offset stays 0;
                // afterwards both offsets take the given values.
                list.ScrollToVerticalOffset(30);
                Assert.Equal(0, list.VerticalOffset);

                list.ApplyTemplate();
                list.ScrollToVerticalOffset(30);
                list.ScrollToHorizontalOffset(12);
                Assert.Equal(30, list.VerticalOffset);
                Assert.Equal(12, list.HorizontalOffset);
            });
        }

        [Fact]
        public void VisualTreeQueryHelperFindsInTheTree()
        {
            OnUi(() =>
            {
                Button deep = new Button { Name = "deep" };
                Button direct = new Button { Name = "direct" };
                TextBlock text = new TextBlock { Name = "text" };
                Grid root = new Grid();
                root.Children.Add(new Border { Child = new StackPanel { Children = { deep, text } } });
                root.Children.Add(direct);

                // The direct child is found although the nested button comes first in the tree, so
                // the search looks at a level's children before going deeper.
                Assert.Same(direct, VisualTreeQueryHelper.FindFirstChild<Button>(root));
                Assert.Same(root, VisualTreeQueryHelper.FindParentOfType<Grid>(deep));
                Assert.Null(VisualTreeQueryHelper.FindParentOfType<ListBox>(deep));
                // The nested named Button is found, while the named TextBlock in the same tree
                // gives null.
                Assert.Same(deep, VisualTreeQueryHelper.FindName(root, "deep"));
                Assert.Null(VisualTreeQueryHelper.FindName(root, "text"));
                // From the TextBlock, a button held by the grid two levels up is found by name,
                // and an unknown name gives null.
                Assert.Same(direct, text.FindNameFromParent("direct"));
                Assert.Null(text.FindNameFromParent("missing"));
            });
        }
    }
}
