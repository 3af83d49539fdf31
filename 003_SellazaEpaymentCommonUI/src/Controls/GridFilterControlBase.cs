using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Basisklasse für grid-spaltenbasierte Filter-Controls.
    /// </summary>
    public abstract class GridFilterControlBase : UserControl, IFilteringControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Erzeugt eine neue Instanz der GridFilterControlBase-Klasse.
        /// </summary>
        protected GridFilterControlBase() {}

        /// <summary>
        /// Bereitet eine Spalte für die Verwendung als Spaltenfilter vor.
        /// </summary>
        /// <param name="column">GridViewColumn, auf die sich dieser Filter bezieht.</param>
        public abstract void Prepare(GridViewColumn column);

        /// <summary>
        /// Führt die Spaltenfilterung für die entsprechende Spalte aus.
        /// </summary>
        /// <param name="sender">Objekt, das den Filterbefehl ausgelöst hat.</param>
        /// <param name="e">Ereignisdetails.</param>
        protected abstract void OnFilter(object sender, RoutedEventArgs e);

        /// <summary>
        /// Entfernt den Spaltenfilter mit den Ausgangswerten aus der aktuellen Spalte.
        /// </summary>
        /// <param name="sender">Das Objekt, das das Clear-Event auslöste.</param>
        /// <param name="e">Die RoutedEventArgs, die zu diesem Ereignis gehören.</param>
        protected abstract void OnClear(object sender, RoutedEventArgs e);

        /// <summary>
        /// Gibt einen Wert zurück, der angibt, ob der Filter derzeit aktiv ist.
        /// </summary>
        public abstract bool IsActive { get; set; }

        /// <summary>
        /// Tritt auf, wenn ein Eigenschaftswert geändert wird.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setzt die angegebene Eigenschaft und Wert und rufe Benachrichtiger die PropertyChanged-Event.
        /// </summary>
        /// <typeparam name="T">Typ der Eigenschaft.</typeparam>
        /// <param name="field">Die Bezugnahme auf das Feld.</param>
        /// <param name="value">Der Wert.</param>
        /// <param name="propertyName">Der Name der Eigenschaft.</param>
        protected void SetProperty<T>(ref T field, T value, string propertyName)
        {
            // The backing field is written and the event raised only when the value actually
            // differs, so repeated assignments of the same value cause no notification and no
            // binding refresh.
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                // The handler is copied to a local before the check so a subscriber removed on
                // another thread between the null test and the call cannot cause a null
                // invocation.
                PropertyChangedEventHandler handler = PropertyChanged;
                // The field is updated before the event fires, so handlers reading the property
                // already see the new value.
                field = value;

                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
