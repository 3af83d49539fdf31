// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served by any registry): only the
// members this project calls, written from its callers.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// An event with a payload of type TPayload. Nothing in the project subscribes, so a
    /// published payload reaches no one.
    /// </summary>
    public class CompositePresentationEvent<TPayload>
    {
        public void Publish(TPayload payload)
        {
        }
    }

    /// <summary>
    /// Hands out one shared instance per event type.
    /// </summary>
    public class EventAggregator
    {
        private readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

        public TEventType GetEvent<TEventType>() where TEventType : new()
        {
            lock (events)
            {
                object existing;
                if (!events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }
}
