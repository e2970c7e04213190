/*
 * Decides whether every listed contact object has reached one state, then starts or stops the
 * particles of a finished object. checkForFinishedReaction reads the EffectCoverObject on each
 * entry of contactActivationObjects. In normal mode every effectActivated must be true before the
 * finished object is activated and its particles played. In removal mode every effectRemoved must
 * be true before those particles are stopped. Entries with no EffectCoverObject are skipped and
 * never hold the result back.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectCoverPanel : MonoBehaviour {

    public List<GameObject> contactActivationObjects;
    public GameObject finishedObjectToActivate;
    public GameObject catalystObject;

    /// <summary>
    /// Chooses which flag checkForFinishedReaction tests and whether it starts or stops the effect.
    /// </summary>
    public bool removalModeOn;

    protected string endAward = null;
    public string AwardAtEnd { get { return endAward; } set { endAward = value; } }

    public void checkForFinishedReaction()
    {
        if (!removalModeOn)
        {
            // Starts true and any unset flag clears it, so an empty list activates the finished
            // object at once.
            bool activateOtherObject = true;
            foreach (GameObject g in contactActivationObjects)
            {
                if (g.GetComponent<EffectCoverObject>() != null)
                {
                    if (g.GetComponent<EffectCoverObject>().effectActivated == false)
                    {
                        activateOtherObject = false;
                    }
                }
            }

            if (activateOtherObject)
            {
                //Activate finishedObject component (particle)
                if (finishedObjectToActivate != null)
                {
                    // The object is made active before Play, because particles on an inactive
                    // GameObject do not run.
                    finishedObjectToActivate.SetActive(true);
                    if (finishedObjectToActivate.GetComponent<ParticleSystem>() != null)
                    {
                        finishedObjectToActivate.GetComponent<ParticleSystem>().Play();
                    }
                }

                if (AwardAtEnd!= null && AwardAtEnd != string.Empty)
                {
                }
            }
        }
        else
        {
            // The removal branch stops the particles but leaves the finished object active.
            bool deactivateOtherObject = true;

            foreach (GameObject g in contactActivationObjects)
            {
                if (g.GetComponent<EffectCoverObject>() != null)
                {
                    if (g.GetComponent<EffectCoverObject>().effectRemoved == false)
                    {
                        deactivateOtherObject = false;
                    }
                }
            }

            if (deactivateOtherObject)
            {
                //Deactivate finishedObject component (particle)
                if (finishedObjectToActivate != null)
                {
                    if (finishedObjectToActivate.GetComponent<ParticleSystem>() != null)
                    {
                        finishedObjectToActivate.GetComponent<ParticleSystem>().Stop();
                    }
                }

                if (AwardAtEnd != null && AwardAtEnd != string.Empty)
                {
                }
            }
        }
    }

}
