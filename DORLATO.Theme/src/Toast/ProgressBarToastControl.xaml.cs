/*
 * Shows a toast with a title, a message, a progress bar and one optional centre button, animated
 * in and out by sbShow and sbHide. When sbShow ends, ShowAnimationCompleted is raised. When sbHide
 * ends, the control collapses, HideAnimationCompleted is raised and then, if the button was
 * clicked, CenterButtonClick. Progress is written through the dispatcher, so setValueOfProgressBar
 * may be called from another thread, while the other progress members read the bar directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Theme.Toast
{
    public partial class ProgressBarToastControl : UserControl
    {
        public event EventHandler CenterButtonClick;
        public event EventHandler ShowAnimationCompleted;
        public event EventHandler HideAnimationCompleted;


        #region Properties
        public object CenterButtonContent
        {
            get { return this.CenterButton.Content; }
            set
            {
                if (value != null)
                {
                    CenterButton.Content = value;
                    CenterButton.Visibility = Visibility.Visible;
                }
                else
                    CenterButton.Visibility = Visibility.Collapsed;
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
        /// A null ButtonContent collapses the button, and the callback is swapped before the toast
        /// is shown.
        /// </summary>
        public void ShowOneButton(string Title, string Message,
            object ButtonContent, EventHandler ButtonCallback)
        {
            this.CenterButtonContent = ButtonContent;

            // Replaces the callback of an earlier call, so a click raises this call's one only.
            this.CenterButtonClick -= this.centerButtonCallback;
            this.centerButtonCallback = ButtonCallback;
            this.CenterButtonClick += ButtonCallback;

            this.Show(Title, Message);
        }


        /// <summary>
        /// These getters read the bar without the dispatcher, so they belong on the UI thread.
        /// </summary>
        public double getMinValueOfProgressBar()
        {
            return this.ProgressBar.Minimum;
        }

        public double getMaxValueOfProgressBar()
        {
            return this.ProgressBar.Maximum;
        }

        /// <summary>
        /// BeginInvoke queues the update for the UI thread, so getValueOfProgressBar called
        /// straight after may still return the old value. The text reads Value back from the bar,
        /// not from the argument, and appends " %" without scaling by Minimum and Maximum, so it
        /// reads as a percentage only for a 0 to 100 range. For example, 42.5 shows as "42.5 %",
        /// formatted in the current culture.
        /// </summary>
        public void setValueOfProgressBar(double value)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                this.ProgressBar.Value = value;
                this.PercentageBlock.Text = this.ProgressBar.Value.ToString() + " %";
            });            
        }

        public double getValueOfProgressBar()
        {
            return this.ProgressBar.Value;
        }

        public void Hide()
        {
            this.sbHide.Begin();
        }
        #endregion

        #region Constructor
        public ProgressBarToastControl()
        {
            this.InitializeComponent();

            this.InitializeLayout();

            this.sbShow.Completed += ShowCallback;
            this.sbHide.Completed += HideCallback;
        }
        #endregion

        private void InitializeLayout()
        {
            CenterButton.Visibility = Visibility.Collapsed;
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
        /// The bar's value is not reset here, so a later Show starts from the last progress set.
        /// </summary>
        private void HideCallback(object sender, EventArgs e)
        {
            this.ResetLayout();

            if (HideAnimationCompleted != null)
                HideAnimationCompleted(this, new EventArgs());

            // Taken once: a later Hide without a click raises no CenterButtonClick.
            EventHandler clicked = onHideCompleted;
            onHideCompleted = null;
            if (clicked != null)
                clicked(this, new EventArgs());
        }

        /// <summary>
        /// Holds CenterButtonClick as it was at the click until HideCallback raises it once.
        /// </summary>
        EventHandler onHideCompleted;
        EventHandler centerButtonCallback;

        /// <summary>
        /// A click starts the hide, and CenterButtonClick is raised only after the hide animation
        /// completes.
        /// </summary>
        private void CenterButton_Callback(object sender, RoutedEventArgs e)
        {
            this.Hide();
            this.onHideCompleted = this.CenterButtonClick;
        }
        #endregion

        public void ApplyRotation(double angle)
        {
            this.ToastBorderTransform.Rotation = angle;
        }
    }
}
