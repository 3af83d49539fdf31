/*
 * Shows a window for one code line: the line goes into a FaultyCodeLineModel, which is initialized
 * on Loaded and closes the window by raising its CloseWindow event.
 */
namespace Sellaza.Epayment.Reader.UI.Views
{
    using System.Windows;

    using Sellaza.Epayment.Reader.UI.PresentationModels;


    public partial class FaultyCodeLineView
    {
        public FaultyCodeLineView(string codeLine)
        {
            this.InitializeComponent();

            // The model is bound before Loaded, so InitModel finds it in place.
            this.DataContext = new FaultyCodeLineModel(codeLine);
            ((FaultyCodeLineModel)this.DataContext).CloseWindow += this.CloseWindow;

            Loaded += this.FaultyCodeLineView_Loaded;
        }


        private void FaultyCodeLineView_Loaded(object sender, RoutedEventArgs e)
        {
            ((FaultyCodeLineModel)this.DataContext).InitModel();
        }


        private void CloseWindow()
        {
            this.Close();
        }
    }
}
