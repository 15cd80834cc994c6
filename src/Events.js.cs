using UnityEngine;
using System.Collections.Generic;
using System;
 
 
/// <summary>
/// One registry of listeners keyed by exact event type. Raise looks up e.GetType(), so a listener
/// for a base event type never receives subclass events.
/// </summary>
public class Events
{
    private delegate void EventDelegate(GameEvent e);
    public delegate void EventDelegate<T> (T e) where T : GameEvent;
 
 
    // list of delegates by event type
    private Dictionary<System.Type, EventDelegate> delegates = new Dictionary<System.Type, EventDelegate>();
    // lookup dictionary to maintain delegate list by event type
    private Dictionary<System.Delegate, EventDelegate> delegateLookup = new Dictionary<System.Delegate, EventDelegate>();
 
 
    private static Events instanceInternal = null;
 
 
    /// <summary>
    /// Created on first access and shared by every caller for the rest of the run.
    /// </summary>
    public static Events instance
    {
        get {
            if(instanceInternal == null) {
                instanceInternal = new Events();
            }
 
 
            return instanceInternal;
        }
    }
 
 
    /// <summary>
    /// Registering the same delegate twice is ignored, because delegateLookup already holds it.
    /// </summary>
    public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        // early-out if we've already registered this delegate
        if (delegateLookup.ContainsKey(del))
            return;
 
 
        // create a new non-generic delegate which calls our generic one.
        //  This is the delegate we actually invoke.
        EventDelegate internalDelegate = (e) => del((T)e);
        delegateLookup[del] = internalDelegate;
 
 
        EventDelegate tempDel;
        if (delegates.TryGetValue(typeof(T), out tempDel))
        {
            // Delegates are immutable, so the combined multicast must be written back into the
            // dictionary.
            delegates[typeof(T)] = tempDel += internalDelegate;
        }
        else
        {
            delegates[typeof(T)] = internalDelegate;
        }
    }
 
 
    public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        EventDelegate internalDelegate;
        if (delegateLookup.TryGetValue(del, out internalDelegate))
        {   
            // lookup current delegate for this event type
            EventDelegate tempDel;
            if (delegates.TryGetValue(typeof(T), out tempDel))
            {
                tempDel -= internalDelegate;
 
 
                // if that was the last listener, remove this event type
                if (tempDel == null)
                {
                    delegates.Remove(typeof(T));
                }
                else
                {
                    // otherwise, update with new multicast
                    delegates[typeof(T)] = tempDel;
                }
            }
 
 
            // remove from the lookup
            delegateLookup.Remove(del);
        }
    }
 
 
    /// <summary>
    /// Empties both tables, so a listener can be added again afterwards.
    /// </summary>
    public void Clear() 
    {
        delegates.Clear();
        delegateLookup.Clear();
    }
 
 
    public void Raise(GameEvent e)
    {
        EventDelegate del;
        if (delegates.TryGetValue(e.GetType(), out del))
        {
            del.Invoke(e);
        }
    }
}
