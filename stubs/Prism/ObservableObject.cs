// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served by any registry): only the
// members this project calls, written from its callers.
using System.ComponentModel;

namespace Microsoft.Practices.Prism
{
    /// <summary>
    /// Holds one value and announces when it is replaced, so a binding can follow it.
    /// </summary>
    public class ObservableObject<T> : INotifyPropertyChanged
    {
        private T value;

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get { return value; }
            set
            {
                this.value = value;
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs("Value"));
            }
        }
    }
}
