/*
 * Turns trigger entries and exits by colliders with a listed tag or name into notification events
 * that carry this zone and the other object. It also starts or stops counting on an IMeterable on
 * the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class OverlapZone : CSMonoBehaviour
{
    public bool isTrackedZone;
	public List<string> OverlapTags;
	public List<string> OverlapNames;
	/// <summary>
	/// Event names and dictionary keys shared with listeners such as OverlapEventHandler.
	/// </summary>
	public const string EnterEventName = "OverlapZone_ENTERED";
	public const string ExitEventName = "OverlapZone_EXITED";
	public const string ListeningObjectKey = "ListeningZone";
	public const string HoveringObjectKey = "HoveringObject";

	public virtual void OnTriggerEnter(Collider otherCollider)
	{
		if (MatchesTagOrName(otherCollider))
			EnterTrigger(gameObject, otherCollider.gameObject);
	}

	public virtual void OnTriggerExit(Collider otherCollider)
	{
		if (MatchesTagOrName(otherCollider))
			ExitTrigger(gameObject, otherCollider.gameObject);
	}

	public virtual void EnterTrigger(GameObject listeningObject, GameObject hoverObject)
	{


		Dictionary<string, object> hashedVars = new Dictionary<string, object>();
		hashedVars.Add(ListeningObjectKey, listeningObject);
		hashedVars.Add(HoveringObjectKey, hoverObject);

        // Only tracked zones start counting, while ExitTrigger stops any meter present whatever
        // isTrackedZone is.
        if (isTrackedZone)
        {
            IMeterable MeterData = GetComponent(typeof(IMeterable)) as IMeterable;
            if(MeterData!=null)
                MeterData.StartCounting();
        }

		NotificationCenter.Instance.PostEvent(EnterEventName, this, hashedVars);
	}

	public void ExitTrigger(GameObject listeningObject, GameObject hoverObject)
	{
        
		Dictionary<string, object> hashedVars = new Dictionary<string, object>();
		hashedVars.Add(ListeningObjectKey, listeningObject);
		hashedVars.Add(HoveringObjectKey, hoverObject);

        IMeterable MeterData = GetComponent(typeof(IMeterable)) as IMeterable;
        if (MeterData != null)
            MeterData.StopCounting();

		NotificationCenter.Instance.PostEvent(ExitEventName, this, hashedVars);
	}

	public bool MatchesTagOrName(Component objectToCheck)
	{

		// Tags are checked first. Names match after removing "(Clone)", trimming and upper-casing
		// both sides, so "Pill(Clone)" matches a listed " pill ".
		return (OverlapTags.Exists(OTag => objectToCheck.CompareTag(OTag)) || OverlapNames.Exists(OName => objectToCheck.name.Replace("(Clone)", string.Empty).Trim().ToUpper() == OName.Trim().ToUpper()));
	}
}
