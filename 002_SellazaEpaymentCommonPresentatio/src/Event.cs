/*
 * Wraps a multicast EventHandler<TEventArgs> so that handlers are attached and detached through
 * the + and - operators, which route through the private Events accessor. Each add first records
 * the delegate in a side list, rejecting static and duplicate handlers, and only then joins the
 * multicast field; each remove drops the delegate from both places. Call runs the handlers, Clear
 * empties both stores, Dispose drops only the multicast field, and the finalizer reports any
 * handlers still attached before disposing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sellaza.Epayment.Common.Module;
using System.Diagnostics;

namespace Sellaza.Epayment.Common.PresentationModel
{
    /// <summary>
    /// Helper class for working with events
    /// </summary>
    public class Event<TEventArgs> : IDisposable
        where TEventArgs : EventArgs
    {
        /// <summary>
        /// Holds one subscribed delegate and is used only for lookup and duplicate checks; the
        /// multicast field is what actually gets invoked.
        /// </summary>
        protected class EventItem
        {
            public Delegate EventObject { get; set; }
        }

        /// <summary>
        /// Changes and returns the same instance, so `evt += handler` keeps the reference; an
        /// AddEvent rejection propagates out of this operator.
        /// </summary>
        public static Event<TEventArgs> operator +(Event<TEventArgs> me, System.EventHandler<TEventArgs> eventObject)
        {
            me.Events += eventObject;
            return me;
        }

        public static Event<TEventArgs> operator -(Event<TEventArgs> me, System.EventHandler<TEventArgs> eventObject)
        {
            me.Events -= eventObject;
            return me;
        }

        private event System.EventHandler<TEventArgs> eventHandlers;
        private bool isDisposed;

        private List<EventItem> eventItemList;

        public void AddEvent(Delegate eventObject)
        {
            // A delegate to a static method has a null Target, so it is rejected here.
            if(eventObject.Target == null)
            {
                throw new Epayment.DotNetExtensions.Exceptions.InvalidArgumentException("eventObject", eventObject, "Target 'null' (target handler can't be static!)");
            }

            // A duplicate means the same method on the same target object, so attaching one
            // instance method twice throws instead of firing twice.
            EventItem eventItem = FindItemInList(eventObject);
            if (eventItem != null)
            {
                throw new Epayment.DotNetExtensions.Exceptions.InvalidArgumentException("EventItem", eventItem, "Event " + eventItem.EventObject + " attached more then once");
            }

            eventItem = new EventItem();
            eventItem.EventObject = eventObject;

            if(eventItemList == null)
            {
                eventItemList = new List<EventItem>();
            }

            eventItemList.Add(eventItem);
        }

        /// <summary>
        /// A delegate that was never added is ignored, as is its removal from the multicast field
        /// in the accessor.
        /// </summary>
        public void RemoveEvent(Delegate eventObject)
        {
            EventItem eventItem = FindItemInList(eventObject);
            if (eventItem != null && eventItemList!= null)
            {
                eventItemList.Remove(eventItem);
            }
        }

        protected EventItem FindItemInList(Delegate value)
        {
            if (eventItemList != null)
            {
                for (int i = 0; i < eventItemList.Count; i++)
                {
                    // The target is compared by reference, and since AddEvent blocks duplicates at
                    // most one entry can match.
                    if (eventItemList[i].EventObject.Method == value.Method && eventItemList[i].EventObject.Target == value.Target)
                    {
                        return eventItemList[i];
                    }
                }
            }
            return null;
        }

        public void Clear()
        {
            // Both stores are cleared, so re-adding a previously attached handler afterwards is
            // not treated as a duplicate.
            eventHandlers = null;
            if (eventItemList != null)
            {
                eventItemList.Clear();
            }
        }

        private event System.EventHandler<TEventArgs> Events
        {
            add
            {
                // AddEvent runs first so a rejected handler throws before it reaches
                // eventHandlers, keeping the list and the multicast field in step.
                AddEvent(value);
                eventHandlers += value;
            }

            remove
            {
                RemoveEvent(value);
                eventHandlers -= value;
            }
        }

        public bool ContainsEvent(Delegate del)
        {
            return FindItemInList(del) != null;
        }

        public void Call(object sender, TEventArgs args)
        {
            // The local copy means a removal between the null check and the invoke cannot leave a
            // null delegate to call; handlers run in attach order, and an exception from one
            // handler stops the rest.
            System.EventHandler<TEventArgs> handlers = eventHandlers;
            if (handlers != null)
            {
                handlers(sender, args);
            }
        }

        private void CallEventsInAscendingOrder(object sender, TEventArgs args)
        {
            Delegate[] invocationList = this.eventHandlers.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                if (invocationList[i] != null)
                {
                    // DynamicInvoke wraps any exception a handler throws in a
                    // TargetInvocationException.
                    invocationList[i].DynamicInvoke(new Object[] { sender, args });
                }
            }
        }

        private void CallEventsInDescendingOrder(object sender, TEventArgs args)
        {
            Delegate[] invocationList = this.eventHandlers.GetInvocationList();
            // The walk runs from last to first, so the most recently attached handler runs first.
            for (int i = invocationList.Length -1; i >= 0; i--)
            {
                if (invocationList[i] != null)
                {
                    invocationList[i].DynamicInvoke(new Object[] { sender, args });
                }
            }
        }

        public bool IsEventPresent
        {
            get
            {
                return this.eventHandlers != null;
            }
        }

        public override string ToString()
        {
            if (this.eventHandlers == null)
            {
                return "Nobody";
            }

            // For a multicast delegate, Method and Target describe only the last handler in its
            // invocation list.
            if (eventHandlers.Target == null)
            {
                return "Method " + eventHandlers.Method + " with Target 'null'";
            }

            return "Method " + eventHandlers.Method + " of " + eventHandlers.Target.GetType().Name;
        }

        ~Event()
        {
            if (this.IsEventPresent)
            {
                try
                {
                    // Debug.WriteLine is compiled only into DEBUG builds, so release builds write
                    // nothing here.
                    System.Diagnostics.Debug.WriteLine("The following events were still active during destructor:" + System.Environment.NewLine + this.ToString());
                }
                catch { /* hide debugging messages from user */ }
            }

            this.Dispose();
        }

        #region IDisposable Members
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The isDisposed flag makes repeated calls no-ops; the side list is left untouched, so
        /// ContainsEvent can still find handlers after disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    this.eventHandlers = null;
                }
                else
                {
                }

                this.isDisposed = true;
            }
        }
        #endregion
    }
}
