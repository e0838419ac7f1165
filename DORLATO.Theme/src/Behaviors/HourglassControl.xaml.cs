/*
 * Hosts a progress bar and runs its indeterminate animation only while the control itself is set
 * to visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DORLATO.Theme.Behaviors
{
    public partial class HourglassControl : UserControl
    {
        public HourglassControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Declared with new, so only assignments made through a HourglassControl reference run
        /// this setter and keep the bar's animation in step.
        /// </summary>
        public new System.Windows.Visibility Visibility
        {
            get { return base.Visibility; }
            set
            {
                base.Visibility = value;
                if (value == Visibility.Visible)
                    ProgressBar.IsIndeterminate = true;
                else
                    ProgressBar.IsIndeterminate = false;
            }
        }
    }
}
