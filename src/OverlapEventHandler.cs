/*
 * Invokes EnterEvent or ExitEvent when an event dictionary names ZoneObject as the listening zone
 * and one of HoverObjects as the hovering object. It uses the same keys that OverlapZone posts.
 * Setup records a subscriber, which defaults to itself.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class OverlapEventHandler : CSMonoBehaviour
{
	public List<GameObject>
		HoverObjects;
	public GameObject ZoneObject;
	public UnityEvent EnterEvent;
	public UnityEvent ExitEvent;

	
	CSMonoBehaviour _subscriber;

	public void Setup(CSMonoBehaviour subscriber = null)
	{
		if (subscriber == null)
			subscriber = this;

		_subscriber = subscriber;
	}

	void Enter(Dictionary<string, object> eventData)
	{
		// An empty or null HoverObjects list ignores every event.
		if (HoverObjects != null && HoverObjects.Count > 0)
        {
            if ((eventData["ListeningZone"] as GameObject) == ZoneObject &&
                HoverObjects.Contains(eventData["HoveringObject"] as GameObject))
                EnterEvent.Invoke();
        }         
	}

	void Exit(Dictionary<string, object> eventData)
	{
		if (HoverObjects != null && HoverObjects.Count > 0)
		{
			if ((eventData["ListeningZone"] as GameObject) == ZoneObject &&
			    HoverObjects.Contains(eventData["HoveringObject"] as GameObject))
				ExitEvent.Invoke();
		}
	}
}
