/*
 * Holds one picture and the checked state of its radio button for a bound view, raising change
 * notifications so the view follows both.
 */
using Sellaza.Epayment.Common.PresentationModel.Base;
using System.Windows.Media.Imaging;
using Sellaza.Epayment.Common.Module;

namespace Sellaza.Epayment.Common.UI.PresentationModels
{
    public class InfoPartPictureModel : PresentationModelBase
    {
        #region Properties

        /// <summary>
        /// the picture displayed 
        /// </summary>
        private BitmapImage image;

        /// <summary>
        /// TRUE if the radiobutton is checked
        /// </summary>
        private bool isChecked = true;

        /// <summary>
        /// the picture displayed 
        /// </summary>
        public BitmapImage Image
        {
            get
            {
                return this.image;
            }

            set
            {
                // Compares by reference, so assigning the same BitmapImage object again raises no
                // notification.
                if (value != this.image)
                {
                    this.image = value;
                    NotifyPropertyChanged("Image");
                }
            }
        }

        /// <summary>
        /// is the radiobutton checked?
        /// </summary>
        public bool IsChecked 
        { 
            get 
            {
                return this.isChecked;
            }
            set
            {
                // Unlike Image, this setter notifies on every assignment, even when the value is
                // unchanged; the field starts as true, so a new entry shows as checked.
                this.isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }       
        }
        
        #endregion
    }
}
