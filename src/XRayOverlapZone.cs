/*
 * Reacts when the X-ray's DetectionPoint collider enters or leaves this zone. Entering posts the
 * enter event, tints the zone, and either runs this zone's meter and posts PainPointEnter (pain
 * point exists, tracked zone) or, with no pain point, adds one share of progress to the parent
 * meter on the first scan. Leaving stops this zone's meter and posts PainPointExit for the tracked
 * zone; XRaySFX listens for both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Constants;

public class XRayOverlapZone : OverlapZone
{
    public bool isPossiblePainPoint;

    /// <summary>
    /// Set on the first scan when no pain point exists, so each zone adds to the shared parent
    /// meter only once.
    /// </summary>
    public bool isAlreadyScanned;

    public PetPainPointController controller;

    public PetVetGameManager.ePainPosition painPoint;

    public override void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.gameObject.name.Equals("DetectionPoint"))
        {
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add(ListeningObjectKey, gameObject);
            parms.Add(HoveringObjectKey, otherCollider.gameObject);
            NotificationCenter.Instance.PostEvent(EnterEventName, this, parms);

            TweenColor tweener = GetComponent<TweenColor>();
            tweener.style = UITweener.Style.Once;
            tweener.duration = 1f;
            tweener.from = Color.white;
            // Default tint is a single green flash; the tracked zone switches to red pulsing back
            // and forth every half second.
            Color thisColor = new Color(0.50980395f, 0.74509805f, 0.50980395f, 1f);
            tweener.to = thisColor;
            if (isTrackedZone)
            {
                thisColor = new Color(1f, 0.11764706f, 0.11764706f, 1f);
                tweener.style = UITweener.Style.PingPong;
                tweener.duration = 0.5f;
            }

            //start meter
            if (controller.painPointExist)
            {
                IMeterable currentMeter = (IMeterable)GetComponent(typeof(IMeterable));
                if (currentMeter != null && isTrackedZone)
                {
                    // The meter's maximum is set to the X-ray's timeToFinish before counting
                    // starts.
                    currentMeter.MaxValue = FindObjectOfType<XRay>()
                        .timeToFinish; //this is taken from the direct interaction with the xray machine on pet body, which is why its named thus
                    currentMeter.StartCounting();
                    NotificationCenter.Instance.PostEvent("PainPointEnter", this, parms);
                }
            }
            else
            {
                if (!isAlreadyScanned)
                {
                    IMeterable currentMeter = (IMeterable)transform.parent.GetComponent(typeof(IMeterable));
                    if (currentMeter != null)
                    {
                        isAlreadyScanned = true;
                        currentMeter.MaxValue = FindObjectOfType<XRay>().timeToFinish + 1;
                        // Each first scan adds 1/points.Count; with 4 points, every new zone adds
                        // 0.25.
                        currentMeter.CountToAddedPercentage(1f/(controller.points.Count*1f));
                    }
                }
            }


            // Reassigned here because thisColor may have changed to red after the first
            // assignment.
            tweener.to = thisColor;
            tweener.Play(true);
        }
    }


    public override void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider.gameObject.name.Equals("DetectionPoint"))
        {
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add(ListeningObjectKey, gameObject);
            parms.Add(HoveringObjectKey, otherCollider.gameObject);

            //stop and reset meter
            IMeterable currentMeter = (IMeterable)GetComponent(typeof(IMeterable));
            if (currentMeter != null)
            {
                currentMeter.StopCounting();
                //no need to reset, will happen automatically on enter, stopCounting will ensure that dynamic values will reset
            }

            if (isTrackedZone)
            {
                NotificationCenter.Instance.PostEvent("PainPointExit", this, parms);
            }
        }
    }
}
