/*
 * Declares small contracts for a field that accepts a data binding and for moving focus by tab
 * index.
 */
using System.Windows.Data;

namespace Sellaza.Epayment.Common.PresentationModel {
  public interface IStandardField {
    void SetBinding( Binding binding );
  }

  public interface ITabManager {
    void SetFocus( int tabIndex );
  }

}
