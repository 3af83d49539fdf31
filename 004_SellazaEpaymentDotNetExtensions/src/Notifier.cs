/*
 * Base class that raises PropertyChanged, letting a property setter pass its own name implicitly.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.ComponentModel;


namespace Sellaza.Epayment.DotNetExtensions
{
    public class Notifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// With no argument, the compiler fills in the calling member's name, so a setter named
        /// Total reports "Total".
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
