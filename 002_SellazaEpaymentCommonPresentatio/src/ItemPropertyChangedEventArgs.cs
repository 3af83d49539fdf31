/*
 * Event data for a change to one property of an item held in an IObservableList, identifying the
 * list, the item and its index.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public class ItemPropertyChangedEventArgs :
        PropertyChangedEventArgs
    {
        private readonly IObservableList list;
        private readonly object item;
        private readonly int index;

        /// <summary>
        /// Stores the three values as given, without checks, so a null list or item or any index is
        /// kept unchanged.
        /// </summary>
        [DebuggerStepThrough]
        public ItemPropertyChangedEventArgs(IObservableList list, object item, 
            int index, string propertyName) : base(propertyName)
        {
            this.list = list;
            this.item = item;
            this.index = index;
        }

        public object Item { [DebuggerStepThrough] get { return item; } }
        public IObservableList List { [DebuggerStepThrough] get { return list; } }
        public int Index { [DebuggerStepThrough] get { return index; } }
    }
}
