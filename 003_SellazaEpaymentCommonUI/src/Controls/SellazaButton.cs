/*
 * A WPF button that raises its own IsPressedChangedEvent whenever the pressed state changes, after
 * the base handling has run, so subscribers see both press and release.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    public class SellazaButton : Button
    {
        public delegate void IsPressedChangedHandler(object sender, EventArgs e);
        public event IsPressedChangedHandler IsPressedChangedEvent;

        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            if (this.IsPressedChangedEvent != null)
                IsPressedChangedEvent(this, new EventArgs());
        }
    }
}
