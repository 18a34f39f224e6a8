using UnityEngine;
using System.Collections.Generic;

public delegate void EventCallback(object data);

//---------------------------------------------------------------------------------
// EventList
//
// Callbacks due after a delay of level time; ProcessEventList calls each due one
// once.
//
//---------------------------------------------------------------------------------

public class EventList
{
	class TimedEvent
	{
		public float dueTime;
		public EventCallback callback;
		public object data;
	}
	
	List<TimedEvent> events = new List<TimedEvent>();
	
	public void AddTimedEvent(float timeFromNow, EventCallback callback, object data)
	{
		TimedEvent e = new TimedEvent();
		e.dueTime = Time.timeSinceLevelLoad + timeFromNow;
		e.callback = callback;
		e.data = data;
		events.Add(e);
	}
	
	// Events added by a callback wait for the next call.
	public void ProcessEventList()
	{
		float now = Time.timeSinceLevelLoad;
		List<TimedEvent> due = events.FindAll(e => e.dueTime <= now);
		events.RemoveAll(e => e.dueTime <= now);
		foreach (TimedEvent e in due)
			e.callback(e.data);
	}
}
