/*
 * Carries the details of one change to an observable list: the action, the items added and
 * removed, and where in the list they sit. Most constructors forward to the five-argument
 * constructor, while the two that take a single index with a pair of lists or items set the fields
 * directly and rely on the field initializers. A single object is wrapped into a one-element
 * read-only list by ReadOnlyList, so consumers see item collections as an IList or null. An index
 * of -1 means no position is known.
 */
using System.Diagnostics;
using Sellaza.Epayment.DotNetExtensions.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sellaza.Epayment.DotNetExtensions
{
    public class ObservableListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// These fields and the two index fields are assigned only in constructors and exposed
        /// through get-only properties.
        /// </summary>
        private ObservableListChangedAction action;
        private IList newItems;
        private IList oldItems;

        /// <summary>
        /// Builds a new instance on each read, with action None, no item lists and both indexes -1.
        /// </summary>
        public ObservableListChangedEventArgs Empty
        {
            get { return new ObservableListChangedEventArgs(ObservableListChangedAction.None, null, null, -1, -1); }
        }

        /// <summary>
        /// Returns null for a null item rather than an empty list, so constructors that wrap a null
        /// object leave the matching item list null.
        /// </summary>
        private static ReadOnlyCollection<object> ReadOnlyList(object item)
        {
            if (item != null)
                return new List<object>(1) {item}.AsReadOnly();

            return null;
        }

        /// <summary>
        /// These -1 defaults stay in place whenever a constructor that assigns fields directly
        /// skips an index because its item or list is null.
        /// </summary>
        private int newStartingIndex = -1;
        private int oldStartingIndex = -1;

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList newItems, IList oldItems, int newStartingIndex,
            int oldStartingIndex)
        {
            this.action = action;
            this.newItems = newItems;
            this.oldItems = oldItems;
            this.newStartingIndex = newStartingIndex;
            this.oldStartingIndex = oldStartingIndex;
            // A Reset without an old index reports 0 instead of -1. This also applies to the
            // action-only constructor, which passes -1 here.
            if ((this.oldStartingIndex == -1) && (action == ObservableListChangedAction.Reset))
                this.oldStartingIndex = 0;
        }

        /// <summary>
        /// The same list and index fill both the new and the old side, e.g. (action, items, 3)
        /// gives NewItems and OldItems the same list and both indexes 3.
        /// </summary>
        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList changedItems, int startingIndex)
            : this(action, changedItems, changedItems, startingIndex, startingIndex)
        {
        }

        /// <summary>
        /// Unlike the five-argument form, an index is stored only on the side whose list is
        /// non-null; with oldItems null, OldStartingIndex stays -1. The Reset adjustment is not
        /// applied here.
        /// </summary>
        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList newItems, IList oldItems, int index)
        {
            this.action = action;
            this.newItems = newItems;
            if (newItems != null)
                newStartingIndex = index;

            this.oldItems = oldItems;
            if (oldItems != null)
                oldStartingIndex = index;
        }

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, object newItem, object oldItem, int index)
        {
            this.action = action;
            if (newItem != null)
            {
                newItems = ReadOnlyList(newItem);
                newStartingIndex = index;
            }

            if (oldItem != null)
            {
                oldItems = ReadOnlyList(oldItem);
                oldStartingIndex = index;
            }
        }

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action) : this(action, null, null, -1, -1)
        {
            switch (action)
            {
                case ObservableListChangedAction.Reset:
                case ObservableListChangedAction.Resync:
                    break;
                default:
                    throw new InvalidEnumValueException("action", action);
            }
        }

        /// <summary>
        /// Chains through the (IList, int, int) overload, so the same list fills both NewItems and
        /// OldItems and both indexes are -1.
        /// </summary>
        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList changedItems)
            : this(action, changedItems, -1, -1)
        {
        }

        /// <summary>
        /// A null item becomes a null list, so both item lists end up null.
        /// </summary>
        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, object changedItem)
            : this(action, ReadOnlyList(changedItem))
        {
        }

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList newItems, IList oldItems)
            : this(action, newItems, oldItems, -1, -1)
        {
        }

        /// <summary>
        /// Resolves to the (IList, int) overload because the wrapped item is a list, giving the
        /// same one-element list and the same index on both sides.
        /// </summary>
        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, object changedItem, int index)
            : this(action, ReadOnlyList(changedItem), index)
        {
        }

        /// <summary>
        /// Both indexes are -1, and each side's list is null when its item is null.
        /// </summary>
        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, object newItem, object oldItem)
            : this(action, ReadOnlyList(newItem), ReadOnlyList(oldItem), -1, -1)
        {
        }

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList changedItems, int newStartingIndex,
            int oldStartingIndex)
            : this(action, changedItems, changedItems, newStartingIndex, oldStartingIndex)
        {
        }

        /// <summary>
        /// Both sides share one wrapped list while keeping separate indexes, e.g. indexes 5 and 2
        /// give NewStartingIndex 5 and OldStartingIndex 2.
        /// </summary>
        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, object changedItem, int newStartingIndex,
            int oldStartingIndex)
            : this(action, ReadOnlyList(changedItem), newStartingIndex, oldStartingIndex)
        {
        }

        public ObservableListChangedAction Action
        {
            [DebuggerStepThrough]
            get { return action; }
        }

        public IList NewItems
        {
            [DebuggerStepThrough]
            get { return newItems; }
        }

        public int NewStartingIndex
        {
            [DebuggerStepThrough]
            get { return newStartingIndex; }
        }

        public IList OldItems
        {
            [DebuggerStepThrough]
            get { return oldItems; }
        }

        public int OldStartingIndex
        {
            [DebuggerStepThrough]
            get { return oldStartingIndex; }
        }

        public override string ToString()
        {
            // Only the action is shown; items and indexes are left out of the text.
            return "Action = " + Action;
        }
    }
}
