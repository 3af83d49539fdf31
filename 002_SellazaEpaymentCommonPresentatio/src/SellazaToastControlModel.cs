using System.Collections.ObjectModel;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.PresentationModel
{
    /// <summary>
    /// Model of a toast notice: whether it is open and the functions it offers. A toast with
    /// functions stays open, one without fades out.
    /// </summary>
    public class SellazaToastControlModel : Notifier
    {
        private bool isOpen;
        private ObservableCollection<ModuleFunctionItem> commands = new ObservableCollection<ModuleFunctionItem>();

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (value != isOpen)
                {
                    isOpen = value;
                    NotifyPropertyChanged("IsOpen");
                }
            }
        }

        public ObservableCollection<ModuleFunctionItem> Commands
        {
            get { return commands; }
            set
            {
                commands = value;
                NotifyPropertyChanged("Commands");
            }
        }
    }
}
