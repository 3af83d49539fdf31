/*
 * Describes one change to an observable list: the action, the added and removed items, and where
 * each group starts, with -1 meaning no index. The many constructor overloads all lead into a few
 * base constructors. Single items are wrapped into one-element read-only lists. Overloads given
 * one changed list record it as both the new and the old items. All state is set during
 * construction and then exposed through read-only properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Exceptions;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public class ObservableListChangedEventArgs : EventArgs
    {
        private ObservableListChangedAction action;
        private IList newItems;
        /// <summary>
        /// -1 marks "no index". Constructors that skip an index, or that get a null item for a
        /// side, leave this initial value in place.
        /// </summary>
        private int newStartingIndex = -1;
        private IList oldItems;
        private int oldStartingIndex = -1;

        #region Construscors

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList newItems, IList oldItems,
                                              int newStartingIndex, int oldStartingIndex)
        {
            this.action = action;
            this.newItems = newItems;
            this.oldItems = oldItems;
            this.newStartingIndex = newStartingIndex;
            this.oldStartingIndex = oldStartingIndex;

            // Reset with no old index is changed to 0. So the action-only constructor gives
            // OldStartingIndex 0 for Reset but keeps -1 for Resync.
            if (this.oldStartingIndex == -1 && action == ObservableListChangedAction.Reset)
            {
                this.oldStartingIndex = 0;
            }
        }

        /// <summary>
        /// Records one list as both NewItems and OldItems at the same index. For example, a list
        /// passed with index 3 sets both starting indices to 3.
        /// </summary>
        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList changedItems, int startingIndex)
            : this(action, changedItems, changedItems, startingIndex, startingIndex)
        {
        }

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList newItems, IList oldItems,
                                              int index)
        {
            this.action = action;

            this.newItems = newItems;
            // The index is kept only for a side that has items. A null list leaves that side's
            // index at -1.
            if (newItems != null)
                newStartingIndex = index;

            this.oldItems = oldItems;
            if (oldItems != null)
                oldStartingIndex = index;
        }

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, object newItem, object oldItem,
                                              int index)
        {
            this.action = action;

            // Each non-null item is wrapped in a one-element read-only list. A null item leaves
            // that side null with index -1.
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
        public ObservableListChangedEventArgs(ObservableListChangedAction action)
            : this(action, null, null, -1, -1)
        {
            // This check runs after the chained constructor. Any action other than Resync or Reset
            // throws InvalidEnumValueException, naming the action parameter.
            switch (action)
            {
                case ObservableListChangedAction.Resync:
                case ObservableListChangedAction.Reset:
                    break;

                default:
                    throw new InvalidEnumValueException("action", action);
            }
        }

        /// <summary>
        /// This chains to the overload taking a list and two indices. The list becomes both the new
        /// and the old items, with both indices -1, though Reset turns the old index into 0.
        /// </summary>
        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, IList changedItems)
            : this(action, changedItems, -1, -1)
        {
        }

        /// <summary>
        /// The wrapped item is an IList, so this chains to the list overload rather than back to
        /// itself.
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

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, object changedItem, int index)
            : this(action, ReadOnlyList(changedItem), index)
        {
        }

        /// <summary>
        /// Null items give null lists, and both indices stay -1.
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

        [DebuggerStepThrough]
        public ObservableListChangedEventArgs(ObservableListChangedAction action, object changedItem, int newStartingIndex,
                                              int oldStartingIndex)
            : this(action, ReadOnlyList(changedItem), newStartingIndex, oldStartingIndex)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every read builds a new instance with the None action and no items.
        /// </summary>
        public ObservableListChangedEventArgs Empty
        {
            get { return new ObservableListChangedEventArgs(ObservableListChangedAction.None, null, null, -1, -1); }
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

        #endregion

        public override string ToString()
        {
            // Only the action is shown; items and indices are left out.
            return "Action = " + Action;
        }

        /// <summary>
        /// Wraps a single item in a read-only list of capacity one. Null gives null rather than an
        /// empty list, so NewItems or OldItems can be null.
        /// </summary>
        private static ReadOnlyCollection<object> ReadOnlyList(object item)
        {
            if (item == null)
                return null;

            List<object> list = new List<object>(1);
            list.Add(item);
            return list.AsReadOnly();
        }
    }
}
