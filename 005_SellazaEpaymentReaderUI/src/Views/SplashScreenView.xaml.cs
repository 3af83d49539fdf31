namespace Sellaza.Epayment.Reader.UI.Views
{
    using System;
    using System.Windows.Threading;

    using Sellaza.Epayment.Reader.UI.PresentationModels;


    public partial class SplashScreenView
    {
        public SplashScreenView()
        {
            this.InitializeComponent();

            this.DataContext = new SplashScreenModel();
        }


        /// <summary>
        /// Shows the splash screen modally and closes it after the given seconds.
        /// </summary>
        /// <param name="seconds">display time in seconds</param>
        public void ShowFor(int seconds)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                this.Close();
            };
            timer.Start();
            this.ShowDialog();
        }
    }
}
