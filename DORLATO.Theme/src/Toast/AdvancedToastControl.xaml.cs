/*
 * Shows a toast with a title, a message and up to three buttons, animated in by sbShow and out by
 * sbHide. Show makes the control visible and starts sbShow, and its end raises
 * ShowAnimationCompleted. Hide starts sbHide, and its end collapses the control and raises
 * HideAnimationCompleted. A button press starts hiding and stores that button's click event, which
 * HideCallback raises only once the hide animation has ended, so the caller's callback runs after
 * the toast is gone. ShowThirdButtons keeps one callback per button across repeated calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Theme.Toast
{
    public partial class AdvancedToastControl : UserControl
    {
        #region Events
        public event EventHandler FirstButtonClick;
        public event EventHandler SecondButtonClick;
        public event EventHandler ThirdButtonClick;
        public event EventHandler ShowAnimationCompleted;
        public event EventHandler HideAnimationCompleted;
        #endregion

        #region Properties
        public object FirstButtonContent
        {
            get { return this.FirstButton.Content; }
            // A null value only collapses the button and leaves Content as it was, so the getter
            // still returns the old content. Any non-null value, even an empty string, shows the
            // button.
            set
            {
                if (value != null)
                {
                    FirstButton.Content = value;
                    FirstButton.Visibility = Visibility.Visible;
                }
                else
                    FirstButton.Visibility = Visibility.Collapsed;
            }
        }

        public object SecondButtonContent
        {
            get { return this.SecondButton.Content; }
            // Same rule as FirstButtonContent: null collapses the button but keeps its old
            // content.
            set
            {
                if (value != null)
                {
                    SecondButton.Content = value;
                    SecondButton.Visibility = Visibility.Visible;
                }
                else
                    SecondButton.Visibility = Visibility.Collapsed;
            }
        }

        public object ThirdButtonContent
        {
            get { return this.ThirdButton.Content; }
            // Same rule as FirstButtonContent: null collapses the button but keeps its old
            // content.
            set
            {
                if (value != null)
                {
                    ThirdButton.Content = value;
                    ThirdButton.Visibility = Visibility.Visible;
                }
                else
                    ThirdButton.Visibility = Visibility.Collapsed;
            }
        }

        public string Title
        {
            get { return this.TitleBlock.Text; }
            set { this.TitleBlock.Text = value; }
        }

        public string Message
        {
            get { return this.MessageBlock.Text; }
            set { this.MessageBlock.Text = value; }
        }
        #endregion

        #region Methods
        public void Show()
        {
            // ResetLayout left the control collapsed after the last hide, so it is made visible
            // before the animation starts.
            this.Visibility = Visibility.Visible;
            this.sbShow.Begin();
        }

        public void Show(string Title, string Message)
        {
            this.Title = Title;
            this.Message = Message;

            this.Show();
        }

        /// <summary>
        /// Sets all three buttons, where null content collapses a button, swaps in the given
        /// callbacks and then shows the toast. Adding or removing a null callback does nothing, so
        /// a button may be given no callback. Example: a call with A and then a call with B leaves
        /// FirstButtonClick holding B only, and handlers that other code added to the event stay.
        /// </summary>
        public void ShowThirdButtons(string Title, string Message,
            object FirstButtonContent, EventHandler FirstButtonCallback,
            object SecondButtonContent, EventHandler SecondButtonCallback,
            object ThirdButtonContent, EventHandler ThirdButtonCallback)
        {
            this.FirstButtonContent = FirstButtonContent;
            this.SecondButtonContent = SecondButtonContent;
            this.ThirdButtonContent = ThirdButtonContent;

            // Replaces the callbacks of an earlier call, so a press raises this call's one only.
            this.FirstButtonClick -= this.firstButtonCallback;
            this.SecondButtonClick -= this.secondButtonCallback;
            this.ThirdButtonClick -= this.thirdButtonCallback;
            this.firstButtonCallback = FirstButtonCallback;
            this.secondButtonCallback = SecondButtonCallback;
            this.thirdButtonCallback = ThirdButtonCallback;
            this.FirstButtonClick += FirstButtonCallback;
            this.SecondButtonClick += SecondButtonCallback;
            this.ThirdButtonClick += ThirdButtonCallback;

            this.Show(Title, Message);
        }

        /// <summary>
        /// Only starts the animation; collapsing the control and raising events wait for
        /// HideCallback.
        /// </summary>
        public void Hide()
        {
            this.sbHide.Begin();
        }
        #endregion

        #region Constructor
        public AdvancedToastControl()
        {
            this.InitializeComponent();

            this.InitializeLayout();

            this.sbShow.Completed += ShowCallback;
            this.sbHide.Completed += HideCallback;
        }
        #endregion

        /// <summary>
        /// Puts the toast in its hidden start state before any Show.
        /// </summary>
        private void InitializeLayout()
        {
            this.FirstButton.Visibility = Visibility.Collapsed;
            this.SecondButton.Visibility = Visibility.Collapsed;

            this.ResetLayout();
        }

        private void ResetLayout()
        {
            //Reset all elements to hide them
            this.BackgroundRectangle.Opacity = 0d;
            this.ToastBorder.Opacity = 0d;
            this.Visibility = Visibility.Collapsed;
        }

        #region Callbacks
        private void ShowCallback(object sender, EventArgs e)
        {
            if (ShowAnimationCompleted != null)
                ShowAnimationCompleted(this, new EventArgs());
        }

        /// <summary>
        /// The control is reset and HideAnimationCompleted raised before the pressed button's
        /// event, so a callback that calls Show again starts from the hidden state instead of being
        /// collapsed afterwards.
        /// </summary>
        private void HideCallback(object sender, EventArgs e)
        {
            this.ResetLayout();

            if (HideAnimationCompleted != null)
                HideAnimationCompleted(this, new EventArgs());

            // Taken once: a later Hide without a press raises no button's event.
            EventHandler pressed = onHideCompleted;
            onHideCompleted = null;
            if (pressed != null)
                pressed(this, new EventArgs());
        }

        /// <summary>
        /// Set by a button press and read and cleared by HideCallback.
        /// </summary>
        EventHandler onHideCompleted;
        /// <summary>
        /// The callbacks last passed to ShowThirdButtons, kept so the next call can unsubscribe
        /// them.
        /// </summary>
        EventHandler firstButtonCallback, secondButtonCallback, thirdButtonCallback;

        private void FirstButton_Callback(object sender, RoutedEventArgs e)
        {
            this.Hide();
            // Delegates are immutable, so this captures the subscribers as they are at the press,
            // and later changes to FirstButtonClick do not change what HideCallback raises.
            this.onHideCompleted = this.FirstButtonClick;
        }

        private void SecondButton_Callback(object sender, RoutedEventArgs e)
        {
            this.Hide();
            this.onHideCompleted = this.SecondButtonClick;
        }

        private void ThirdButton_Callback(object sender, RoutedEventArgs e)
        {
            this.Hide();
            this.onHideCompleted = this.ThirdButtonClick;
        }
        #endregion

        /// <summary>
        /// Rotates only the toast border through its transform, and the angle is passed on
        /// unchanged.
        /// </summary>
        public void ApplyRotation(double angle)
        {
            this.ToastBorderTransform.Rotation = angle;
        }

    }
}
