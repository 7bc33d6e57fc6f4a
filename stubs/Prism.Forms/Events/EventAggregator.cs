// Stand-in for Prism (not served here): one event object per type; Publish calls the subscribers at once on the caller's thread.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : new();
    }

    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        public TEvent GetEvent<TEvent>() where TEvent : new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out var e))
                    _events[typeof(TEvent)] = e = new TEvent();
                return (TEvent)e;
            }
        }
    }

    public class PubSubEvent<T>
    {
        readonly List<Action<T>> _subscribers = new List<Action<T>>();

        /// <summary>
        /// This holds a strong reference and returns nothing, whereas Prism keeps a weak reference
        /// by default and returns a SubscriptionToken.
        /// </summary>
        public void Subscribe(Action<T> action)
        {
            lock (_subscribers)
                _subscribers.Add(action);
        }

        public void Publish(T payload)
        {
            Action<T>[] subscribers;
            lock (_subscribers)
                subscribers = _subscribers.ToArray();
            foreach (var subscriber in subscribers)
                subscriber(payload);
        }
    }
}
