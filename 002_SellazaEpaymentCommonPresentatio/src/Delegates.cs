/*
 * Declares delegate signatures for a yes-or-no check on a property and its new value, for password
 * strength changes and for dependency-property callbacks.
 */
using Sellaza.Epayment.Common.Constants;
using System.Windows;

namespace Sellaza.Epayment.Common.PresentationModel {
  public delegate bool BeforePropertyChangeDelegate( string propertyName, object value );
  public delegate void StrengthChanged( PasswordStrength strength );
  public delegate void CallbackDelegate(DependencyObject target, DependencyPropertyChangedEventArgs e);
}
