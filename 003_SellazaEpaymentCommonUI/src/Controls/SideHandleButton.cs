/*
 * A button whose IsOpen flag drives one of two storyboard animations, both taken from its
 * resources and aimed at its path element. Changing the flag through the property setter stops one
 * storyboard and starts the other.
 */
using System.Windows.Media.Animation;

namespace Sellaza.Epayment.Common.UI.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class SideHandleButton : Button
    {
        #region IsOpen attached property

        /// <summary>
        /// Registered with no metadata, so reading it before any set yields false, the bool
        /// default.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.RegisterAttached(
                "IsOpen",
                typeof(bool),
                typeof(SideHandleButton),
                null);

        #endregion

        private Storyboard showOpen;
        private Storyboard showClosed;

        public SideHandleButton()
        {
            this.InitializeComponent();

            this.showOpen = this.Resources["ShowOpen"] as Storyboard;
            this.showClosed = this.Resources["ShowClosed"] as Storyboard;

            // Both storyboards animate the same path element.
            Storyboard.SetTarget(this.showOpen, this.path);
            Storyboard.SetTarget(this.showClosed, this.path);
        }

        public bool IsOpen
        {
            get
            {
                return (bool)this.GetValue(IsOpenProperty);
            }
            set
            {
                this.SetValueOrBinding(IsOpenProperty, value);

                if (value)
                {
                    // Each branch stops one storyboard before starting the other, so the two
                    // animations never both act on path.
                    this.showOpen.Stop();
                    this.showClosed.Begin();
                }
                else
                {
                    this.showClosed.Stop();
                    this.showOpen.Begin();
                }
            }
        }
    }
}
