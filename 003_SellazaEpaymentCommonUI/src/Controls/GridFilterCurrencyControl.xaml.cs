using System;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Interaction logic for GridFilterCurrencyControl.xaml
    /// </summary>
    public partial class GridFilterCurrencyControl : GridFilterControlBase
    {
        /// <summary>
        /// DependencyProperty für die IsActive-Property.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(GridFilterCurrencyControl), new PropertyMetadata(false));

        /// <summary>
        /// Null until Prepare receives a bound column; OnFilter and OnClear use it without a check,
        /// so Prepare must have run with such a column first.
        /// </summary>
        private GridViewBoundColumnBase _column;
        private CompositeFilterDescriptor _compositeFilter;
        private FilterDescriptor _fromFilter;
        private FilterDescriptor _toFilter;

        /// <summary>
        /// Defaults hold the first value ever assigned while the field was still null; OnClear
        /// restores them.
        /// </summary>
        private double? _fromCurrencyDefault;
        private double? _toCurrencyDefault;
        private double? _fromCurrency;
        private double? _toCurrency;

        /// <summary>
        /// Initializes a new instance of the GridFilterCurrencyControl
        /// </summary>
        public GridFilterCurrencyControl()
        {
            DataContext = this;

            InitializeComponent();
        }

        /// <summary>
        /// Gibt den Index des Guthabens an.
        /// </summary>
        public int BalanceIndex { get; set; }

        /// <summary>
        /// Gibt einen Wert an, ob der Filter aktiviert wird.
        /// </summary>
        public override bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { Methods.SetValueOrBinding(this, IsActiveProperty, value); }
        }

        /// <summary>
        /// Gibt den minimalen Geldbetrag des Filters an.
        /// </summary>
        public double? FromCurrency
        {
            get
            {
                return _fromCurrency;
            }
            set
            {
                // Only an assignment made while the current value is null becomes the default, so
                // a value set after clearing to null also replaces the default.
                if (!_fromCurrency.HasValue)
                {
                    _fromCurrencyDefault = value;
                }

                SetProperty(ref _fromCurrency, value, "FromCurrency");

                // Keeps the range ordered: a From above To pulls To up, e.g. From 50 with To 20
                // makes To 50. Null on either side leaves both as they are.
                if (_fromCurrency > _toCurrency && _fromCurrency != null && _toCurrency != null)
                {
                    // This assignment only triggers the mirror check in ToCurrency, which finds no
                    // inversion, so the two setters cannot recurse endlessly.
                    ToCurrency = _fromCurrency;
                }
            }
        }

        /// <summary>
        /// Gibt den maximalen Geldbetrag des Filters an.
        /// </summary>
        public double? ToCurrency
        {
            get
            {
                return _toCurrency;
            }
            set
            {
                if (!_toCurrency.HasValue)
                {
                    _toCurrencyDefault = value;
                }

                SetProperty(ref _toCurrency, value, "ToCurrency");

                // Mirror of the FromCurrency rule: a To below From pulls From down to the same
                // value.
                if (_toCurrency < _fromCurrency && _fromCurrency != null && _toCurrency != null)
                {
                    FromCurrency = _toCurrency;
                }
            }
        }

        /// <summary>
        /// Bereitet eine Spalte für die Verwendung als Spaltenfilter vor.
        /// </summary>
        /// <param name="column">GridViewColumn, auf die sich dieser Filter bezieht.</param>
        public override void Prepare(GridViewColumn column)
        {
            _column = column as GridViewBoundColumnBase;

            if (_column == null)
            {
                return;
            }

            // Descriptors are built once and reused, so the instance added to the grid in OnFilter
            // stays the same object that Contains and Remove later look for.
            if (_compositeFilter == null)
            {
                CreateFilters();
            }

            // Copies the current bounds so a reopened filter reflects the values entered before.
            _fromFilter.Value = FromCurrency.HasValue ? (object)FromCurrency.Value : FilterDescriptor.UnsetValue;
            _toFilter.Value = ToCurrency.HasValue ? (object)ToCurrency.Value : FilterDescriptor.UnsetValue;
        }

        /// <summary>
        /// Führt die Spaltenfilterung für die entsprechende Spalte aus.
        /// </summary>
        /// <param name="sender">Objekt, das den Filterbefehl ausgelöst hat.</param>
        /// <param name="e">Ereignisdetails.</param>
        protected override void OnFilter(object sender, RoutedEventArgs e)
        {
            _fromFilter.Value = FromCurrency.HasValue ? (object)FromCurrency.Value : FilterDescriptor.UnsetValue;
            _toFilter.Value = ToCurrency.HasValue ? (object)ToCurrency.Value : FilterDescriptor.UnsetValue;

            // The composite is added only once; a second Filter click just updates the bound
            // values of the descriptors already in the grid.
            if (!_column.DataControl.FilterDescriptors.Contains(_compositeFilter))
            {
                _column.DataControl.FilterDescriptors.Add(_compositeFilter);
            }

            IsActive = true;
        }

        /// <summary>
        /// Entfernt den Spaltenfilter mit den Ausgangswerten aus der aktuellen Spalte.
        /// </summary>
        /// <param name="sender">Das Objekt, das das Clear-Event auslöste.</param>
        /// <param name="e">Die RoutedEventArgs, die zu diesem Ereignis gehören.</param>
        protected override void OnClear(object sender, RoutedEventArgs e)
        {
            if (_column.DataControl.FilterDescriptors.Contains(_compositeFilter))
            {
                _column.DataControl.FilterDescriptors.Remove(_compositeFilter);
            }

            // Resetting From first can raise To via the ordering rule; the following To assignment
            // then restores its own default.
            FromCurrency = _fromCurrencyDefault;
            ToCurrency = _toCurrencyDefault;

            IsActive = false;
        }

        /// <summary>
        /// Erzeugt einen Bereich-Filter mit zwei FilterDescriptor-Instanzen.
        /// </summary>
        private void CreateFilters()
        {
            // Both bounds filter on the column's bound member path, combined into one composite.
            var member = _column.DataMemberBinding.Path.Path;
            _compositeFilter = new CompositeFilterDescriptor();

            // Both bounds are inclusive; a null value is set until Prepare or OnFilter copies the
            // current amounts in.
            _fromFilter = new FilterDescriptor(member, FilterOperator.IsGreaterThanOrEqualTo, null);
            _compositeFilter.FilterDescriptors.Add(_fromFilter);

            _toFilter = new FilterDescriptor(member, FilterOperator.IsLessThanOrEqualTo, null);
            _compositeFilter.FilterDescriptors.Add(_toFilter);
        }
    }
}
