/*
 * Implements a date-range filter for a Telerik grid column, using two date pickers from its XAML.
 * Prepare attaches the control to a bound column and builds, once, a composite descriptor that
 * holds a greater-or-equal and a less-or-equal condition on the column's data member. OnFilter
 * copies the picker dates into those conditions and adds the composite to the grid's descriptors
 * at most once. OnClear removes the composite and restores the dates first assigned to the
 * pickers. Prepare must run with a bound column before OnFilter or OnClear, because both use the
 * column and the descriptors it sets up.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Sellaza.Epayment.Common.PresentationModel;
using Sellaza.Epayment.DotNetExtensions;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;


namespace Sellaza.Epayment.Common.UI.Controls
{
    public partial class GridFilterDateControl
    {
        /// <summary>
        /// Null until Prepare receives a GridViewBoundColumnBase; it stays null if the column
        /// passed is of another type.
        /// </summary>
        private GridViewBoundColumnBase _column = null;
        /// <summary>
        /// The same instance is reused, so the Contains checks in OnFilter and OnClear find exactly
        /// what was added.
        /// </summary>
        private CompositeFilterDescriptor _compositeFilter = null;
        private FilterDescriptor _fromFilter = null;
        private FilterDescriptor _toFilter = null;

        /// <summary>
        /// Dates that OnClear writes back; captured by the setters while the matching picker is
        /// empty.
        /// </summary>
        private DateTime? _fromDateDefault = null;
        private DateTime? _toDateDefault = null;

        /// <summary>
        /// Backing field only for change notification; the FromDate getter reads the picker
        /// instead.
        /// </summary>
        private DateTime? _fromDate;

        /// <summary>
        /// Defaults to false; OnFilter sets it to true and OnClear sets it back to false.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof (bool), typeof (GridFilterDateControl), new PropertyMetadata(false));

        public override bool IsActive
        {
            get { return (bool) GetValue(IsActiveProperty); }
            set
            {
                this.SetValueOrBinding(IsActiveProperty,
                                       value);
            }
        }

        [TypeConverter(typeof (DateTimeTypeConverter))]
        public DateTime? FromDate
        {
            get { return fromDatePicker.SelectedDate; }
            set
            {
                // First assignment should be safe
                if (!fromDatePicker.SelectedDate.HasValue)
                {
                    _fromDateDefault = value;
                }
                fromDatePicker.SelectedDate = value;
                // Only FromDate raises a change notification; the ToDate setter does not.
                SetProperty(ref _fromDate,
                            value,
                            "FromDate");
            }
        }

        [TypeConverter(typeof (DateTimeTypeConverter))]
        public DateTime? ToDate
        {
            // An empty picker reads as DateTime.MaxValue, so the less-or-equal condition keeps
            // every row when no end date is chosen.
            get { return toDatePicker.SelectedDate.GetValueOrDefault(DateTime.MaxValue); }
            set
            {
                // First assignment should be safe
                if (!toDatePicker.SelectedDate.HasValue)
                {
                    _toDateDefault = value;
                }
                toDatePicker.SelectedDate = value;
            }
        }

        public GridFilterDateControl()
        {
            InitializeComponent();
        }

        protected override void OnFilter(object sender, RoutedEventArgs e)
        {
            // Refreshed on each run because the pickers may have changed since Prepare.
            _fromFilter.Value = FromDate;
            _toFilter.Value = ToDate;

            // Pressing Filter repeatedly must not add a second copy of the composite.
            if (!_column.DataControl.FilterDescriptors.Contains(_compositeFilter))
            {
                _column.DataControl.FilterDescriptors.Add(_compositeFilter);
            }

            IsActive = true;
        }

        protected override void OnClear(object sender, RoutedEventArgs e)
        {
            if (_column.DataControl.FilterDescriptors.Contains(_compositeFilter))
            {
                _column.DataControl.FilterDescriptors.Remove(_compositeFilter);
            }

            // Writing through the setters also resets the pickers; a null end default then reads
            // back as DateTime.MaxValue.
            FromDate = _fromDateDefault;
            ToDate = _toDateDefault;

            IsActive = false;
        }

        public override void Prepare(GridViewColumn column)
        {
            _column = column as GridViewBoundColumnBase;
            // A non-bound column leaves the earlier filters untouched and skips the refresh below.
            if (_column == null) return;

            // The descriptors are built only on the first successful Prepare; later calls reuse
            // them.
            if (_compositeFilter == null)
            {
                CreateFilters();
            }

            _fromFilter.Value = FromDate;
            _toFilter.Value = ToDate;
        }

        private void CreateFilters()
        {
            // The binding path names the data member that both conditions test.
            var propertyName = _column.DataMemberBinding.Path.Path;

            _compositeFilter = new CompositeFilterDescriptor();

            // The value starts as null and is filled in from the pickers by Prepare and OnFilter.
            _fromFilter = new FilterDescriptor(propertyName, FilterOperator.IsGreaterThanOrEqualTo, null);
            _compositeFilter.FilterDescriptors.Add(_fromFilter);

            _toFilter = new FilterDescriptor(propertyName, FilterOperator.IsLessThanOrEqualTo, null);
            _compositeFilter.FilterDescriptors.Add(_toFilter);
        }

    }
}
