/*
 * A named event bus: each name's handlers are joined into one multicast delegate and all run, in
 * attach order, when that name is dispatched.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
    public class EventsMgr : Util.Singleton<EventsMgr>
    {
        private Dictionary<string, Action<object>> m_events = new Dictionary<string, Action<object>>();

        public void AttachEvent(string name, Action<object> handler)
        {
            // For a new name TryGetValue leaves null, and null plus a handler is just that
            // handler.
            m_events.TryGetValue(name, out Action<object> handlers);
            m_events[name] = handlers + handler;
        }

        public void DetachEvent(string name, Action<object> handler)
        {
            if (m_events.ContainsKey(name))
            {
                // Removing the last handler leaves a null entry, which DispatchEvent skips.
                m_events[name] -= handler;
            }
        }

        public void DispatchEvent(string name, object data)
        {
            if (m_events.TryGetValue(name, out Action<object> handlers) && handlers != null)
            {
                handlers(data);
            }
        }
    }
}
