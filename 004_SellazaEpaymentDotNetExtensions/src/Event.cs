/*
 * Multicast event wrapper: the + and - operators go through the private Events accessor, which
 * first records the handler in eventItemList and then updates invocationList with a lock-free
 * compare-and-swap loop. The list rejects static handlers and duplicates matched by method and
 * target. Call invokes only invocationList, so calling AddEvent or RemoveEvent alone changes the
 * bookkeeping but not what gets invoked. Clear empties both; Dispose drops only the chain.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace Sellaza.Epayment.DotNetExtensions
{
  /// <summary>
  /// An event which holds a target (which is not null) and can be compared against other events.
  /// </summary>
  /// <typeparam name="TEventArgs"></typeparam>
  public class Event<TEventArgs> 
    : IDisposable
    where TEventArgs : EventArgs
  {
    /// <summary>
    /// Wraps one registered delegate so duplicates can be found by method and target.
    /// </summary>
    protected class EventItem
    {
      private Delegate eventObject;
      public Delegate EventObject
      {
        get { return eventObject; }
        set { eventObject = value; }
      }
    }

    private bool isDisposed;
    /// <summary>
    /// Created on the first AddEvent; while null, lookups and removals treat it as empty.
    /// </summary>
    private List<EventItem> eventItemList;
    /// <summary>
    /// The invocation list.
    /// </summary>
    private EventHandler<TEventArgs> invocationList;

    /// <summary>
    /// Mutates and returns the same instance, so `e += h` keeps e pointing at the same object.
    /// </summary>
    public static Event<TEventArgs> operator +(Event<TEventArgs> me, EventHandler<TEventArgs> eventObject)
    {
      me.Events += eventObject;
      return me;
    }

    public static Event<TEventArgs> operator -(Event<TEventArgs> me, EventHandler<TEventArgs> eventObject)
    {
      me.Events -= eventObject;
      return me;
    }

    /// <summary>
    /// Private event for direct access during add and remove operations (makes sure
    /// that the access is thread-safe)
    /// </summary>
    private event EventHandler<TEventArgs> eventHandlers
    {
      add
      {
        // Delegates are immutable, so each pass builds a new chain from a snapshot and stores it
        // only if invocationList still equals that snapshot; if another thread changed it
        // meanwhile, the loop retries with the newer value.
        EventHandler<TEventArgs> methods = invocationList;
        EventHandler<TEventArgs> tempMethods;
        do
        {
          tempMethods = methods;
          EventHandler<TEventArgs> setMethods = (EventHandler<TEventArgs>)Delegate.Combine(tempMethods, value);
          methods = Interlocked.CompareExchange(ref invocationList, setMethods, tempMethods);
        } while (!object.ReferenceEquals(methods, tempMethods));
      }
      remove
      {
        EventHandler<TEventArgs> methods = invocationList;
        EventHandler<TEventArgs> tempMethods;
        do
        {
          tempMethods = methods;
          // If value is not in the chain, Delegate.Remove returns it unchanged and the swap still
          // succeeds.
          EventHandler<TEventArgs> setMethods = (EventHandler<TEventArgs>)Delegate.Remove(tempMethods, value);
          methods = Interlocked.CompareExchange(ref invocationList, setMethods, tempMethods);
        } while (!object.ReferenceEquals(methods, tempMethods));
      }
    }

    public void AddEvent(Delegate eventObject)
    {
      // A static method has a null Target, so it is refused here.
      if (eventObject.Target == null)
      {
        throw new Exceptions.InvalidArgumentException("eventObject", eventObject, "Target 'null' (target handler can't be static!)");
      }

      // Subscribing the same obj.Handle twice throws on the second attempt.
      EventItem ei = FindItemInList(eventObject);
      if (ei != null)
      {
        throw new Exceptions.InvalidArgumentException("EventItem", ei, "Event " + ei.EventObject + " attached more then once");
      }

      ei = new EventItem();
      ei.EventObject = eventObject;

      if (eventItemList == null)
      {
        eventItemList = new List<EventItem>();
      }
      eventItemList.Add(ei);
    }

    public void RemoveEvent(Delegate eventObject)
    {
      EventItem ei = FindItemInList(eventObject);
      if (ei != null && eventItemList != null)
      {
        eventItemList.Remove(ei);
      }
    }

    protected EventItem FindItemInList(Delegate value)
    {
      if (eventItemList != null)
      {
        for (int iter = 0; iter < eventItemList.Count; iter++)
        {
          // Targets are compared by reference, so the same method on two different instances
          // counts as two handlers.
          if (eventItemList[iter].EventObject.Method == value.Method
            && eventItemList[iter].EventObject.Target == value.Target)
          {
            return eventItemList[iter];
          }
        }
      }
      return null;
    }

    public void Clear()
    {
      if (eventItemList != null)
      {
        eventItemList.Clear();
      }
      // Atomic write, so the null cannot be interleaved with a half-finished add or remove loop.
      Interlocked.Exchange(ref invocationList, null);
    }

    private event EventHandler<TEventArgs> Events
    {
      add
      {
        // Running this first means a rejected handler throws before the chain is changed.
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
      return (FindItemInList(del) != null);
    }

    /// <summary>
    /// Call all subscribers that the event has occurred.
    /// </summary>
    public void Call(Object sender, TEventArgs args)
    {
      // The local snapshot keeps a concurrent removal that nulls the field from causing a
      // NullReferenceException between the check and the call.
      EventHandler<TEventArgs> handlers = invocationList;
      if (handlers != null)
      {
        // Simply invoke the event... 
        handlers(sender, args);
      }
    }

    /// <summary>
    /// Call all subscribers that the event has occurred.
    /// </summary>
    private void CallEventsInAscendingOrder(object sender, TEventArgs args)
    {
      // Get all events...
      Delegate[] delegates = invocationList.GetInvocationList();

      // Iterate through all delegates
      for (int iter = 0; iter < delegates.Length; iter++)
      {
        if (delegates[iter] != null)
        {
          // Call the event...
          delegates[iter].DynamicInvoke(sender, args);
        }
      }
    }

    /// <summary>
    /// Call all subscribers that the event has occurred.
    /// </summary>
    private void CallEventsInDescendingOrder(object sender, TEventArgs args)
    {
      // Get all events...
      Delegate[] delegates = invocationList.GetInvocationList();

      // Iterate through all delegates
      for (int iter = delegates.Length - 1; iter >= 0; iter--)
      {
        if (delegates[iter] != null)
        {
          // Call the event...
          delegates[iter].DynamicInvoke(sender, args);
        }
      }
    }

    /// <summary>
    /// Becomes false after Clear, Dispose, or removal of the last handler.
    /// </summary>
    public bool IsEventPresent
    {
      get
      {
        return invocationList != null;
      }
    }

    /// <summary>
    /// Converts the content of the event to a string
    /// </summary>
    public override string ToString()
    {
      if (invocationList == null)
        return "Nobody";

      // On a multicast chain, Target and Method come from the last delegate, so only that handler
      // is described.
      if (invocationList.Target == null)
        return "Method " + invocationList.Method + " with Target 'null'";

      return "Method " + invocationList.Method + " of " + invocationList.Target.GetType().Name;
    }

    /// <summary>
    /// Runs only when Dispose was never called, because Dispose suppresses finalization.
    /// </summary>
    ~Event()
    {
      // Exception?
      if (IsEventPresent)
      {
        try
        {
          System.Diagnostics.Debug.WriteLine("The following events were still active during destructor:" + Environment.NewLine
            + ToString());
        }
        catch { }
      }

      // standard dispose...
      Dispose();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// eventItemList is left intact, so ContainsEvent can still report handlers after disposal.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!isDisposed)
      {
        if (disposing)
        {
          // Free the events...
          invocationList = null;
        }
      }

      // Set outside the guard; repeated calls have no further effect.
      isDisposed = true;
    }
  }
}
