/*
 * Base class for objects that announce property changes through INotifyPropertyChanged. A property
 * name arrives either as a string or as a lambda such as () => Total, which Prism's
 * PropertySupport reduces to the name. Both routes build the event arguments and pass through the
 * virtual OnPropertyChanged.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Practices.Prism.ViewModel;

namespace Sellaza.Epayment.DotNetExtensions.Mvvm
{
    public abstract class ObservableObject : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Derived classes can override this to see every notification. The null-conditional call
        /// skips raising when nothing is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            PropertyChanged?.Invoke(this, e);
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpresssion) {
            var propertyName = PropertySupport.ExtractPropertyName(propertyExpresssion);
            RaisePropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged(string propertyName) {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The compiler removes calls to this method unless DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName) {
            // Look up the property name as a public
            // instance property declared on this object.
            _ = GetType().GetTypeInfo().GetDeclaredProperty(propertyName) == null;
        }
    }
}
