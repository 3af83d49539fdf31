// Stand-in for Telerik UI for WPF (not served): a WPF Window with a header, a prompt result and
// a close button that can be switched off.
using System.ComponentModel;
using System.Windows;

namespace Telerik.Windows.Controls
{
    public class RadWindow : Window
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(RadWindow),
                new PropertyMetadata(null, (d, e) => ((RadWindow)d).Title = e.NewValue == null ? null : e.NewValue.ToString()));

        private bool closingByCode;

        /// <summary>Shown as the window's title.</summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>False: the user cannot close the window; only Close() from code does.</summary>
        public bool CanClose { get; set; } = true;

        /// <summary>The text the dialog hands back besides its DialogResult.</summary>
        public string PromptResult { get; set; }

        public new void Close()
        {
            closingByCode = true;
            base.Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!CanClose && !closingByCode)
                e.Cancel = true;
            closingByCode = false;
            base.OnClosing(e);
        }
    }
}
