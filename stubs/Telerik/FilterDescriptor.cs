// Stand-in for Telerik UI for WPF (not served): filter descriptors that decide whether an item
// passes, as the grid applies them to its items.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// This stub's enum has only two operators, while Telerik's FilterOperator also offers others
    /// such as IsEqualTo, IsLessThan and Contains.
    /// </summary>
    public enum FilterOperator
    {
        IsLessThanOrEqualTo,
        IsGreaterThanOrEqualTo
    }

    public interface IFilterDescriptor : INotifyPropertyChanged
    {
        bool SatisfiesFilter(object item);
    }

    /// <summary>Compares the item's member (a property path) with Value; UnsetValue sets no bound.</summary>
    public class FilterDescriptor : IFilterDescriptor
    {
        public static readonly object UnsetValue = new object();

        private object value;

        public FilterDescriptor(string member, FilterOperator filterOperator, object value)
        {
            Member = member;
            Operator = filterOperator;
            this.value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Member { get; private set; }

        public FilterOperator Operator { get; private set; }

        public object Value
        {
            get { return value; }
            set
            {
                if (Equals(this.value, value))
                    return;
                this.value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
            }
        }

        public bool SatisfiesFilter(object item)
        {
            if (value == UnsetValue)
                return true;

            object memberValue = item;
            foreach (string name in Member.Split('.'))
            {
                if (memberValue == null)
                    return false;
                var property = memberValue.GetType().GetProperty(name);
                if (property == null)
                    return false;
                memberValue = property.GetValue(memberValue, null);
            }

            var comparable = memberValue as IComparable;
            if (comparable == null || value == null)
                return false;

            object bound = value;
            if (bound.GetType() != memberValue.GetType() && bound is IConvertible)
                bound = Convert.ChangeType(bound, memberValue.GetType());

            int comparison = comparable.CompareTo(bound);
            return Operator == FilterOperator.IsLessThanOrEqualTo ? comparison <= 0 : comparison >= 0;
        }
    }

    /// <summary>Passes an item that satisfies all of its descriptors.</summary>
    public class CompositeFilterDescriptor : IFilterDescriptor
    {
        private readonly FilterDescriptorCollection filterDescriptors = new FilterDescriptorCollection();

        public CompositeFilterDescriptor()
        {
            filterDescriptors.CollectionChanged += (s, e) => OnChanged();
            filterDescriptors.DescriptorChanged += (s, e) => OnChanged();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FilterDescriptorCollection FilterDescriptors
        {
            get { return filterDescriptors; }
        }

        /// <summary>
        /// This stub always joins its descriptors with And, while Telerik's
        /// CompositeFilterDescriptor has a LogicalOperator that can also be set to Or.
        /// </summary>
        public bool SatisfiesFilter(object item)
        {
            return filterDescriptors.All(d => d.SatisfiesFilter(item));
        }

        private void OnChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FilterDescriptors"));
        }
    }

    /// <summary>Descriptors in a grid or composite; DescriptorChanged tells of a change inside one of them.</summary>
    public class FilterDescriptorCollection : ObservableCollection<IFilterDescriptor>
    {
        public event EventHandler DescriptorChanged;

        protected override void InsertItem(int index, IFilterDescriptor item)
        {
            item.PropertyChanged += OnDescriptorChanged;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, IFilterDescriptor item)
        {
            this[index].PropertyChanged -= OnDescriptorChanged;
            item.PropertyChanged += OnDescriptorChanged;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].PropertyChanged -= OnDescriptorChanged;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (IFilterDescriptor descriptor in this)
                descriptor.PropertyChanged -= OnDescriptorChanged;
            base.ClearItems();
        }

        private void OnDescriptorChanged(object sender, PropertyChangedEventArgs e)
        {
            DescriptorChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
