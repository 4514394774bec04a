/*
 * Routes named notifications from senders to listener objects through one static registry keyed
 * first by channel and then by event name. A listener creates a G_Event, registers it under a
 * channel and name, and subscribes handlers to the typed events that match the payload it expects.
 * A sender calls a G_EventHandler.SendEvent overload. The handler looks up each G_Event registered
 * under that channel and name and calls the CallBack overload of the same payload type, which
 * raises only the matching typed event. Registration must come before a send, or the send logs an
 * error and delivers nothing.
 */
using UnityEngine;
using System.Collections.Generic;

// Delegate
namespace G_Engine
{
    /// <summary>
    /// Holds the delegate signatures used by the typed events of G_Event; each name tells the
    /// parameter list it carries.
    /// </summary>
    public class G_VoidDelegate
    {
        public delegate void WithVoid();
        public delegate void WithInt(int param);
        public delegate bool WithIntForBool(int param);
        public delegate void WithDouble(double param);
        public delegate void WithFloat(float param);
        public delegate void WithString(string param);
        public delegate void WithBool(bool param);
        /// <summary>
        /// Object here resolves to UnityEngine.Object, because this file imports UnityEngine but
        /// not the System namespace.
        /// </summary>
        public delegate void WithObject(Object param);
        public delegate void WithObjectParamList(Object param1, params object[] paramList);
        /// <summary>
        /// Signature of the catch-all payload: SendEvent with a params list hands its arguments to
        /// subscribers as one array.
        /// </summary>
        public delegate void WithParamList(params object[] paramList);
    }
}

namespace G_Engine
{
    /// <summary>
    /// Event。
    /// 1.注册事件。
    /// 2.【同时必要】接收事件。
    /// 3.反注册事件。
    /// </summary>
    public class G_Event
    {
        /// <summary>
        /// Channel this event is filed under in the registry; Empty means it is not registered, and
        /// UnregisterEvent resets it to Empty.
        /// </summary>
        public G_EventChannel m_EventChannel;
        /// <summary>
        /// Name within the channel; together with m_EventChannel it locates this event's list in
        /// the handler, so both must stay unchanged while registered.
        /// </summary>
        public string m_strEventName = string.Empty;

        /// <summary>
        /// Subscribers here run only for a SendEvent call with no payload. Each typed event below
        /// likewise fires only for a send whose payload selects the matching overload.
        /// </summary>
        public event G_VoidDelegate.WithVoid OnCallBackEventVoid;
        public event G_VoidDelegate.WithInt OnCallBackEventInt;
        public event G_VoidDelegate.WithIntForBool OnCallBackEventIntForBool;
        public event G_VoidDelegate.WithDouble OnCallBackEventDouble;
        public event G_VoidDelegate.WithFloat OnCallBackEventFloat;
        public event G_VoidDelegate.WithString OnCallBackEventString;
        public event G_VoidDelegate.WithBool OnCallBackEventBool;
        /// <summary>
        /// SendEvent has no UnityEngine.Object overload, so a send with one such argument picks the
        /// params overload and reaches OnCallBackEventParamList instead. Only a direct
        /// CallBack(Object) raises this event.
        /// </summary>
        public event G_VoidDelegate.WithObject OnCallBackEventObject;
        public event G_VoidDelegate.WithParamList OnCallBackEventParamList;

        /// <summary>
        /// An instance made this way is not in the registry until RegisterEvent is called.
        /// </summary>
        public G_Event() { }
        public G_Event(G_EventChannel eventChannel, string eventName)
        {
            // An invalid channel or name logs an error and leaves the event unregistered.
            RegisterEvent(eventChannel, eventName);
        }

        public void RegisterEvent(G_EventChannel eventChannel, string eventName)
        {
            // Files this event under a new channel and name. It checks both, removes any previous
            // registration, then registers. Calling it twice with the same pair unregisters and
            // re-registers, so the entry moves to the end of its list.
            if (eventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_Event RegisterEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(eventName))
            {
                Debug.LogError("G_Event RegisterEvent: Event name is Null or Empty!");
                return;
            }
            // Without this step, re-registering under another pair would leave the old registry
            // entry behind, and the event would keep receiving sends for the old channel and name.
            UnregisterEvent();

            m_EventChannel = eventChannel;
            m_strEventName = eventName;
            // The fields must be set before this call because the handler files the event by
            // reading them.
            G_EventHandler.RegisterEvent(this);
        }

        public void UnregisterEvent()
        {
            // The guard makes the call a no-op for an event that was never registered, so
            // RegisterEvent can call it on a fresh instance.
            if (m_EventChannel != G_EventChannel.Empty && !string.IsNullOrEmpty(m_strEventName))
            {
                // The handler reads the current fields to find the list, so they are cleared only
                // after removal.
                G_EventHandler.UnregisterEvent(this);

                m_EventChannel = G_EventChannel.Empty;
                m_strEventName = string.Empty;
            }
        }

        public void CallBack()
        {
            // The null check is needed because raising an event with no subscribers would throw a
            // NullReferenceException; each overload below repeats it.
            if (OnCallBackEventVoid != null)
            {
                OnCallBackEventVoid();
            }
        }
        public void CallBack(int param)
        {
            if (OnCallBackEventInt != null)
            {
                OnCallBackEventInt(param);
            }
        }
        public void CallBack(double param)
        {
            if (OnCallBackEventDouble != null)
            {
                OnCallBackEventDouble(param);
            }
        }
        public void CallBack(float param)
        {
            if (OnCallBackEventFloat != null)
            {
                OnCallBackEventFloat(param);
            }
        }
        public void CallBack(string param)
        {
            if (OnCallBackEventString != null)
            {
                OnCallBackEventString(param);
            }
        }
        public void CallBack(bool param)
        {
            if (OnCallBackEventBool != null)
            {
                OnCallBackEventBool(param);
            }
        }
        public void CallBack(Object param)
        {
            if (OnCallBackEventObject != null)
            {
                OnCallBackEventObject(param);
            }
        }
        public void CallBack(params object[] paramList)
        {
            if (OnCallBackEventParamList != null)
            {
                // The array is passed on unchanged, so every subscriber receives the same array
                // instance.
                OnCallBackEventParamList(paramList);
            }
        }

        public void Reset()
        {
            // Drops the subscribers of every typed event but keeps the registration. Later sends
            // still reach this object, and each CallBack then finds nothing to call.
            OnCallBackEventVoid = null;
            OnCallBackEventInt = null;
            OnCallBackEventIntForBool = null;
            OnCallBackEventFloat = null;
            OnCallBackEventBool = null;
            OnCallBackEventDouble = null;
            OnCallBackEventString = null;
            OnCallBackEventObject = null;
            OnCallBackEventParamList = null;
        }
    }
}

// Event Handler
namespace G_Engine
{
    /// <summary>
    /// Static registry and dispatcher shared by every G_Event; it keeps no per-instance state.
    /// </summary>
    public class G_EventHandler
    {
        /// <summary>
        /// Maps channel to event name to the registered events in registration order. Inner
        /// dictionaries and lists are created on first registration and never removed, so a name
        /// whose events have all unregistered keeps an empty list.
        /// </summary>
        static Dictionary<G_EventChannel, Dictionary<string, List<G_Event>>> m_EventHandlerDict = new Dictionary<G_EventChannel, Dictionary<string, List<G_Event>>>();

        public static void RegisterEvent(G_Event cEvent)
        {
            // G_Event.RegisterEvent calls this after it sets the fields. These checks repeat that
            // validation, so a direct call with an unfilled event is refused.
            if (null == cEvent)
            {
                Debug.LogError("G_EventHandler RegisterEvent: Event is Null!");
                return;
            }
            if (cEvent.m_EventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_EventHandler RegisterEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(cEvent.m_strEventName))
            {
                Debug.LogError("G_EventHandler RegisterEvent: Event name is Null or Empty!");
                return;
            }
            // Missing levels are created lazily. The first registration under a channel and name
            // adds both the inner dictionary and an empty list before the add.
            if (!m_EventHandlerDict.ContainsKey(cEvent.m_EventChannel))
            {
                m_EventHandlerDict[cEvent.m_EventChannel] = new Dictionary<string, List<G_Event>>();
            }
            if (!m_EventHandlerDict[cEvent.m_EventChannel].ContainsKey(cEvent.m_strEventName))
            {
                m_EventHandlerDict[cEvent.m_EventChannel][cEvent.m_strEventName] = new List<G_Event>();
            }
            List<G_Event> lisEvent = m_EventHandlerDict[cEvent.m_EventChannel][cEvent.m_strEventName];
            // G_Event overloads no equality operator, so this check compares references. The same
            // object appears at most once in a list, while two distinct objects with the same
            // channel and name are both kept.
            for (int i = 0; i < lisEvent.Count; ++i)
            {
                if (lisEvent[i] == cEvent)
                {
                    Debug.LogWarning("G_EventHandler RegisterEvent: Event already register!");
                    return;
                }
            }
            lisEvent.Add(cEvent);
        }

        public static void UnregisterEvent(G_Event cEvent)
        {
            if (null == cEvent)
            {
                Debug.LogError("G_EventHandler UnregisterEvent: Event is Null!");
                return;
            }
            if (cEvent.m_EventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_EventHandler UnregisterEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(cEvent.m_strEventName))
            {
                Debug.LogError("G_EventHandler UnregisterEvent: Event name is Null or Empty!");
                return;
            }
            // Unregistering a channel or name that was never registered logs an error. A pair that
            // was registered before keeps its list, so it passes these checks.
            if (!m_EventHandlerDict.ContainsKey(cEvent.m_EventChannel))
            {
                Debug.LogError("G_EventHandler UnregisterEvent Channel:" + cEvent.m_EventChannel + " doesn't exist!");
                return;
            }
            if (!m_EventHandlerDict[cEvent.m_EventChannel].ContainsKey(cEvent.m_strEventName))
            {
                Debug.LogError("G_EventHandler UnregisterEvent Name:" + cEvent.m_strEventName + " doesn't exist!");
                return;
            }
            List<G_Event> lisEvent = m_EventHandlerDict[cEvent.m_EventChannel][cEvent.m_strEventName];
            // Stops at the first match; the duplicate check in RegisterEvent keeps at most one per
            // list.
            for (int i = lisEvent.Count - 1; i >= 0; --i)
            {
                G_Event tempEvent = lisEvent[i];
                if (tempEvent == cEvent)
                {
                    lisEvent.Remove(tempEvent);
                    break;
                }
            }
        }

        public static void SendEvent(G_EventChannel eventChannel, string eventName)
        {
            // Every SendEvent overload follows the same steps. It rejects an Empty channel or
            // empty name, logs an error if the channel or name was never registered, then calls
            // the matching CallBack on each registered event.
            if (eventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_EventHandler SendEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent:" + eventName + " is Null or Empty!");
                return;
            }
            if (!m_EventHandlerDict.ContainsKey(eventChannel))
            {
                Debug.LogError("G_EventHandler SendEvent Channel:" + eventChannel + " doesn't exist!");
                return;
            }
            // A name with an empty list passes this check, so a send after every listener has
            // unregistered delivers nothing and logs no error.
            if (!m_EventHandlerDict[eventChannel].ContainsKey(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent Name:" + eventName + " doesn't exist!");
                return;
            }
            List<G_Event> lisEvent = m_EventHandlerDict[eventChannel][eventName];
            // The loop walks backward so RemoveAt(i) shifts only entries already visited. With
            // three entries and index 1 null, it calls 2, removes 1, then calls 0.
            // Later-registered events are called first, and an event registered during a callback
            // is appended above the start index, so it is not called in this pass.
            for (int i = lisEvent.Count - 1; i >= 0; --i)
            {
                G_Event tempEvent = lisEvent[i];
                // RegisterEvent rejects null, so it never adds a null entry; this branch prunes
                // any that appear.
                if (null != tempEvent)
                {
                    // An exception from a subscriber propagates out of SendEvent, and the
                    // remaining lower-index events are not called.
                    tempEvent.CallBack();
                }
                else
                {
                    lisEvent.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Picked for an int payload. It raises only OnCallBackEventInt on each event, so a
        /// listener subscribed to another typed event under the same name is skipped.
        /// </summary>
        public static void SendEvent(G_EventChannel eventChannel, string eventName, int param)
        {
            if (eventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_EventHandler SendEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent:" + eventName + " is Null or Empty!");
                return;
            }
            if (!m_EventHandlerDict.ContainsKey(eventChannel))
            {
                Debug.LogError("G_EventHandler SendEvent Channel:" + eventChannel + " doesn't exist!");
                return;
            }
            if (!m_EventHandlerDict[eventChannel].ContainsKey(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent Name:" + eventName + " doesn't exist!");
                return;
            }
            List<G_Event> lisEvent = m_EventHandlerDict[eventChannel][eventName];
            for (int i = lisEvent.Count - 1; i >= 0; --i)
            {
                G_Event tempEvent = lisEvent[i];
                if (null != tempEvent)
                {
                    tempEvent.CallBack(param);
                }
                else
                {
                    lisEvent.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// The static type at the call site picks the overload. A float argument selects the float
        /// version and an int argument selects the int one, so a double subscriber receives only
        /// sends typed as double.
        /// </summary>
        public static void SendEvent(G_EventChannel eventChannel, string eventName, double param)
        {
            if (eventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_EventHandler SendEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent:" + eventName + " is Null or Empty!");
                return;
            }
            if (!m_EventHandlerDict.ContainsKey(eventChannel))
            {
                Debug.LogError("G_EventHandler SendEvent Channel:" + eventChannel + " doesn't exist!");
                return;
            }
            if (!m_EventHandlerDict[eventChannel].ContainsKey(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent Name:" + eventName + " doesn't exist!");
                return;
            }
            List<G_Event> lisEvent = m_EventHandlerDict[eventChannel][eventName];
            for (int i = lisEvent.Count - 1; i >= 0; --i)
            {
                G_Event tempEvent = lisEvent[i];
                if (null != tempEvent)
                {
                    tempEvent.CallBack(param);
                }
                else
                {
                    lisEvent.RemoveAt(i);
                }
            }
        }
        public static void SendEvent(G_EventChannel eventChannel, string eventName, float param)
        {
            if (eventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_EventHandler SendEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent:" + eventName + " is Null or Empty!");
                return;
            }
            if (!m_EventHandlerDict.ContainsKey(eventChannel))
            {
                Debug.LogError("G_EventHandler SendEvent Channel:" + eventChannel + " doesn't exist!");
                return;
            }
            if (!m_EventHandlerDict[eventChannel].ContainsKey(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent Name:" + eventName + " doesn't exist!");
                return;
            }
            List<G_Event> lisEvent = m_EventHandlerDict[eventChannel][eventName];
            for (int i = lisEvent.Count - 1; i >= 0; --i)
            {
                G_Event tempEvent = lisEvent[i];
                if (null != tempEvent)
                {
                    tempEvent.CallBack(param);
                }
                else
                {
                    lisEvent.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Raises only OnCallBackEventString; listeners of other types registered under this name
        /// are passed over.
        /// </summary>
        public static void SendEvent(G_EventChannel eventChannel, string eventName, string param)
        {
            if (eventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_EventHandler SendEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent:" + eventName + " is Null or Empty!");
                return;
            }
            if (!m_EventHandlerDict.ContainsKey(eventChannel))
            {
                Debug.LogError("G_EventHandler SendEvent Channel:" + eventChannel + " doesn't exist!");
                return;
            }
            if (!m_EventHandlerDict[eventChannel].ContainsKey(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent Name:" + eventName + " doesn't exist!");
                return;
            }
            List<G_Event> lisEvent = m_EventHandlerDict[eventChannel][eventName];
            for (int i = lisEvent.Count - 1; i >= 0; --i)
            {
                G_Event tempEvent = lisEvent[i];
                if (null != tempEvent)
                {
                    tempEvent.CallBack(param);
                }
                else
                {
                    lisEvent.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Raises only OnCallBackEventBool on each registered event.
        /// </summary>
        public static void SendEvent(G_EventChannel eventChannel, string eventName, bool param)
        {
            if (eventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_EventHandler SendEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent:" + eventName + " is Null or Empty!");
                return;
            }
            if (!m_EventHandlerDict.ContainsKey(eventChannel))
            {
                Debug.LogError("G_EventHandler SendEvent Channel:" + eventChannel + " doesn't exist!");
                return;
            }
            if (!m_EventHandlerDict[eventChannel].ContainsKey(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent Name:" + eventName + " doesn't exist!");
                return;
            }
            List<G_Event> lisEvent = m_EventHandlerDict[eventChannel][eventName];
            for (int i = lisEvent.Count - 1; i >= 0; --i)
            {
                G_Event tempEvent = lisEvent[i];
                if (null != tempEvent)
                {
                    tempEvent.CallBack(param);
                }
                else
                {
                    lisEvent.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Chosen for two or more extra arguments, or for one that fits no other overload;
        /// OnCallBackEventParamList subscribers receive them as one array. A call with no extra
        /// arguments picks the parameterless overload instead.
        /// </summary>
        public static void SendEvent(G_EventChannel eventChannel, string eventName, params object[] paramList)
        {
            if (eventChannel == G_EventChannel.Empty)
            {
                Debug.LogError("G_EventHandler SendEvent: Event channel is Empty!");
                return;
            }
            if (string.IsNullOrEmpty(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent:" + eventName + " is Null or Empty!");
                return;
            }
            if (!m_EventHandlerDict.ContainsKey(eventChannel))
            {
                Debug.LogError("G_EventHandler SendEvent Channel:" + eventChannel + " doesn't exist!");
                return;
            }
            if (!m_EventHandlerDict[eventChannel].ContainsKey(eventName))
            {
                Debug.LogError("G_EventHandler SendEvent Name:" + eventName + " doesn't exist!");
                return;
            }
            List<G_Event> lisEvent = m_EventHandlerDict[eventChannel][eventName];
            for (int i = lisEvent.Count - 1; i >= 0; --i)
            {
                G_Event tempEvent = lisEvent[i];
                if (null != tempEvent)
                {
                    tempEvent.CallBack(paramList);
                }
                else
                {
                    lisEvent.RemoveAt(i);
                }
            }
        }
    }
}
