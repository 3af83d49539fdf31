namespace Sellaza.Epayment.Reader.UI.Views
{
    using System;
    using System.Windows;

    using Sellaza.Epayment.Reader.UI.PresentationModels;


    public partial class TestCenterView
    {
        /// <param name="test">the test to open ("TestScan")</param>
        public TestCenterView(string test)
        {
            this.InitializeComponent();

            this.DataContext = new TestCenterModel(test);
            ((TestCenterModel)this.DataContext).CloseWindow += this.CloseWindow;

            Loaded += this.TestCenterView_Loaded;
            // however the window is closed, the code lines go to the payment software again
            Closed += this.TestCenterView_Closed;
        }


        private void TestCenterView_Loaded(object sender, RoutedEventArgs e)
        {
            ((TestCenterModel)this.DataContext).InitModel();
        }


        private void TestCenterView_Closed(object sender, EventArgs e)
        {
            ((TestCenterModel)this.DataContext).Closing();
        }


        private void CloseWindow()
        {
            this.Close();
        }
    }
}
