namespace Sellaza.Epayment.Reader.UI.Utils
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The program's icon in the notification area, with its context menu (on the WinForms NotifyIcon).
    /// </summary>
    public class ExtendedNotifyIcon : IDisposable
    {
        private readonly NotifyIcon notifyIcon;

        /// <summary>
        /// Raised when the icon is double-clicked.
        /// </summary>
        public event EventHandler DoubleClick;

        public ExtendedNotifyIcon(string text)
        {
            this.notifyIcon = new NotifyIcon();
            this.notifyIcon.Icon = System.Drawing.SystemIcons.Application;
            this.notifyIcon.ContextMenuStrip = new ContextMenuStrip();
            this.notifyIcon.DoubleClick += (sender, e) => { if (this.DoubleClick != null) this.DoubleClick(this, e); };
            this.Text = text;
            this.notifyIcon.Visible = true;
        }

        /// <summary>
        /// Gets a value indicating whether the icon was removed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Tooltip of the icon (the notification area allows at most 63 characters).
        /// </summary>
        public string Text
        {
            get { return this.notifyIcon.Text; }
            set { this.notifyIcon.Text = value == null || value.Length <= 63 ? value : value.Substring(0, 63); }
        }

        /// <summary>
        /// Adds an entry to the context menu that runs the given action.
        /// </summary>
        public ToolStripMenuItem AddMenuItem(string title, Action action)
        {
            var item = new ToolStripMenuItem(title);
            item.Click += (sender, e) => action();
            this.notifyIcon.ContextMenuStrip.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Shows a balloon message at the icon.
        /// </summary>
        public void ShowBalloonTip(string title, string text)
        {
            this.notifyIcon.ShowBalloonTip(5000, title, text, ToolTipIcon.Info);
        }

        /// <summary>
        /// Removes the icon from the notification area.
        /// </summary>
        public void Dispose()
        {
            if (!this.IsDisposed)
            {
                this.IsDisposed = true;
                this.notifyIcon.Visible = false;
                this.notifyIcon.Dispose();
            }
        }
    }
}
