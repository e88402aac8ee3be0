/*
 * Routes named events to handler methods through a static registry in Messenger. Handlers are
 * added as Action delegates through Register, or by scanning an object for methods marked with
 * Handler through RegisterAll. Both paths store a target and a MethodInfo in one GameEvent per
 * name. Invoke finds that GameEvent and calls each stored method by reflection. MessageInvoker
 * lets a scene object raise an event with an int.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class MessageInvoker : MonoBehaviour
{
    public string EventName;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Boxes the int into a one-element args array, so Invoke(3) sends object[] { 3 } to every
    /// active handler of EventName.
    /// </summary>
    public void Invoke(int value)
    {
        Messenger.Invoke(EventName, value);
    }
}

/**
 * Messenger for handling events
 * Spaghetti code but work
 */
public class Messenger
{
    /// <summary>
    /// Holds at most one GameEvent per name, because Register and RegisterAll add an entry only
    /// when no name matches; the early returns in the lookups rely on this.
    /// </summary>
    private static readonly List<GameEvent> GameEvents = new List<GameEvent>();

    public delegate void Action(object[] args);

    /// <summary>
    /// Lets RegisterAll see public and private, instance and static methods, plus public and
    /// protected static methods of base types.
    /// </summary>
    private static BindingFlags _bindingFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    /// <summary>
    /// Registers an action delegate to an event
    /// </summary>
    /// <param name="eventName">Name of the event</param>
    /// <param name="action">Action delegate</param>
    public static void Register(string eventName, Action action)
    {
        foreach (GameEvent gameEvent in GameEvents)
        {
            if (gameEvent.EventName != eventName)
                continue;

            // Stores the delegate's target and method rather than the delegate, so Unregister
            // matches by the same pair.
            gameEvent.RegisterHandler(action.Target, action.Method);
            return;
        }

        GameEvent newEvent = new GameEvent()
        {
            EventName = eventName
        };
        GameEvents.Add(newEvent);

        newEvent.RegisterHandler(action.Target, action.Method);
    }

    /// <summary>
    /// Unregisters an action delegate from an event
    /// </summary>
    /// <param name="eventName">Name of the event</param>
    /// <param name="action">Action delegate</param>
    public static void Unregister(string eventName, Action action)
    {
        foreach (GameEvent gameEvent in GameEvents)
        {
            if (gameEvent.EventName != eventName)
                continue;

            gameEvent.UnregisterHandler(action.Target, action.Method);
            return;
        }
    }
    
    /// <summary>
    /// Executes function of all registered handlers
    /// </summary>
    /// <param name="eventName">Name of the event</param>
    /// <param name="args">Data passed into the handlers</param>
    public static void Invoke(string eventName, params object[] args)
    {
        // An unknown name matches nothing, and the call does nothing.
        foreach (GameEvent gameEvent in GameEvents)
        {
            if (gameEvent.EventName != eventName)
                continue;

            gameEvent.Invoke(args);
            return;
        }
    }

    /// <summary>
    /// Register all methods that have the Handler attribute
    /// </summary>
    /// <param name="handler"></param>
    public static void RegisterAll(object handler)
    {
        MethodInfo[] methods = handler.GetType().GetMethods(_bindingFlags);

        foreach (MethodInfo method in methods)
        {
            // Inherited Handler attributes count as well, since the search passes true.
            if (method.GetCustomAttributes(typeof(Handler), true).Length == 0)
                continue;

            GameEvent gameEvent = null;

            foreach (GameEvent evt in GameEvents)
            {
                // Handler.EventName is a static property set by each Handler constructor, so this
                // compares against whatever value it holds after GetCustomAttributes has built the
                // attribute.
                if (evt.EventName != Handler.EventName)
                    continue;

                gameEvent = evt;
                break;
            }

            if (gameEvent == null)
            {
                gameEvent = new GameEvent()
                {
                    EventName = Handler.EventName
                };
                GameEvents.Add(gameEvent);
            }

            gameEvent.RegisterHandler(handler, method);
        }
    }

    /// <summary>
    /// Represents an event
    /// </summary>
    private class GameEvent
    {
        /// <summary>
        /// Handler data struct
        /// </summary>
        private class EventHandlerData
        {
            public object Handle;
            public MethodInfo Method;
        }

        public string EventName;

        /// <summary>
        /// Handlers run in the order they were registered.
        /// </summary>
        private readonly List<EventHandlerData> _eventHandlers = new List<EventHandlerData>();

        public void Invoke(object[] args)
        {
            for (var i = 0; i < _eventHandlers.Count; i++)
            {
                var handlerData = _eventHandlers[i];
                // Unity's overloaded equality makes a destroyed MonoBehaviour compare equal to
                // null, which sends it to the removal branch.
                MonoBehaviour monoHandler = (MonoBehaviour)handlerData.Handle;

                if (monoHandler != null)
                {
                    // activeSelf reads only this object's own flag, so a handler under an inactive
                    // parent still runs; inactive handlers are skipped but stay registered.
                    if (monoHandler.gameObject.activeSelf)
                    {
                        // Wrapping args in a new array passes the whole array as the method's
                        // single parameter, matching Action(object[] args).
                        handlerData.Method.Invoke(handlerData.Handle, new object[] { args });
                    }
                }
                else
                {
                    // No longer valid. Remove it
                    _eventHandlers.Remove(_eventHandlers[i]);
                    // Steps back so the next pass reads the element that shifted into index i.
                    i--;
                }
            }
        }

        public void RegisterHandler(object handler, MethodInfo method)
        {
            foreach (EventHandlerData eventHandler in _eventHandlers)
            {
                // A repeated target and method pair is ignored, so a handler runs once per Invoke
                // however often it is registered.
                if (eventHandler.Handle == handler && eventHandler.Method == method)
                    return;
            }

            _eventHandlers.Add(new EventHandlerData()
            {
                Handle = handler,
                Method = method
            });
        }

        public void UnregisterHandler(object handler, MethodInfo method)
        {
            foreach (EventHandlerData eventHandler in _eventHandlers)
            {
                // The return right after the removal ends the enumeration before the changed list
                // is read again.
                if (eventHandler.Handle != handler || eventHandler.Method != method)
                    continue;

                _eventHandlers.Remove(eventHandler);
                return;
            }
        }
    }

    public class Handler : Attribute
    {
        public static string EventName { get; set; }

        public Handler(string eventName)
        {
            EventName = eventName;
        }
    }
}
