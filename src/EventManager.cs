/*
 * A string-keyed event bus. All listeners for one name are combined into a single multicast
 * delegate stored in a concurrent dictionary, and DispatchEvent invokes that delegate with one
 * object payload. The static instance property finds an EventManager in the scene or creates one
 * on a new GameObject, and initialises its dictionary either way. Awake destroys extra copies and
 * keeps the survivor across scene loads. Add and Remove do their read-modify-write of a name's
 * delegate under a lock.
 */
using UnityEngine;
using System.Collections.Concurrent;
using System.Collections.Generic;

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Every handler receives the payload as object and must cast it itself.
    /// </summary>
    public delegate void eventDelegate(object e);

    /// <summary>
    /// The payload of DateModel's TIME_EVENT, which carries nothing.
    /// </summary>
    public class EventData { }
    private readonly object eventLock = new object();
    private ConcurrentDictionary<string, eventDelegate> eventDictionary;
    private static EventManager eventManager;

    /// <summary>
    /// Init is called on a found instance too, because Awake does not create the dictionary. Init
    /// does nothing if the dictionary already exists.
    /// </summary>
    public static EventManager instance
    {
        get
        {
            if (!eventManager)
            {
                eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;

                if (!eventManager)
                {
                    var eventObj = new GameObject();

                    eventManager = eventObj.AddComponent<EventManager>();
                    eventObj.name = "EventManager";
                    eventManager.Init();
                }
                else
                {
                    eventManager.Init();
                }
            }

            return eventManager;
        }
    }

    void Awake()
    {
        if (FindObjectsOfType<EventManager>().Length != 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new ConcurrentDictionary<string, eventDelegate>();
        }
    }

    /// <summary>
    /// Adding the same listener twice means it runs twice per dispatch, because the delegates are
    /// combined.
    /// </summary>
    public void AddEventListener(string eventName, eventDelegate listener)
    {
        lock (eventLock)
        {
            eventDelegate thisEvent = null;

            if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
            {
                thisEvent += listener;
                instance.eventDictionary[eventName] = thisEvent;
            }
            else
            {
                thisEvent = listener;
                instance.eventDictionary.TryAdd(eventName, thisEvent);
            }
        }
    }

    public void RemoveEventListener(string eventName, eventDelegate listener)
    {
        // Returns when no manager exists or it has been destroyed, so removing a listener never
        // creates a new manager.
        if (eventManager == null)
        {
            return;
        }

        eventDelegate thisEvent = null;
        lock (eventLock)
        {
            if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
            {
                thisEvent -= listener;

                // When the last listener is removed, the name's entry is dropped entirely.
                if (thisEvent == null)
                {
                    eventDelegate delVal;
                    instance.eventDictionary.TryRemove(eventName, out delVal);
                }
                else 
                {
                    instance.eventDictionary[eventName] = thisEvent;
                }
            }
        }
        
    }

    /// <summary>
    /// Does nothing for a name with no listeners. Listeners run in the order they were added, and
    /// an exception in one stops the rest.
    /// </summary>
    public void DispatchEvent(string eventName, object data)
    {
        eventDelegate thisEvent = null;

        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(data);
        }
    }
}
