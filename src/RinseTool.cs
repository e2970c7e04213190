/*
 * Lets the rinse tool wash away every bubble in the scene. Awake stops the water effect, collects
 * each BubbleScript, points its onRinse callback here and enables its collider, then takes the
 * current sequence as a GenericSequence. Each rinsed bubble is removed and destroyed, and once
 * none remain the sequence is told the tool action is complete. Presses start and stop the looping
 * rinse sound and the water particles, and copy the pressed state into the manager's
 * toolIsSelected.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RinseTool : MonoBehaviour
{
    public GenericSequence Sequence;
    public ParticleSystem WaterEffect;
    List<BubbleScript>  _allBubbles;
    List<GameObject>    _allBubbleInstances;

    void Awake()
    {
        WaterEffect.Stop();

        _allBubbles = new List<BubbleScript>(FindObjectsOfType<BubbleScript>());
        _allBubbleInstances = new List<GameObject>(_allBubbles.Count);

        // subscribe to each bubble being popped
        for (int i = 0; i < _allBubbles.Count; i++)
        {
            _allBubbles[i].onRinse = BubbleRinsed;
            _allBubbleInstances.Add(_allBubbles[i].gameObject);

            // enable the colliders for use
            _allBubbleInstances[i].GetComponent<Collider>().enabled = true;
        }

        Sequence = (PetVetGameManager.Instance.GetCurrentSequence() as GenericSequence);
    }

    private void BubbleRinsed(GameObject bubble)
    {
        // The Contains check skips bubbles that were not collected in Awake or were already
        // rinsed, so a repeated callback cannot destroy the same bubble twice.
        if (_allBubbleInstances.Contains(bubble))
        {
            // kill/remove the rinsed bubble
            _allBubbleInstances.Remove(bubble);
            Destroy(bubble);

            // if all bubbles are gone...
            if (_allBubbleInstances.Count == 0 && Sequence != null)
            {
                // complete the step!
                Sequence.OnToolActionComplete();
                StopSFX();
            }
        }
    }

    bool _sfxPlaying = false;
    void OnPress(bool val)
    {
        if (val)
        {
            if (!_sfxPlaying)
            {
                SoundManager.Instance.PlayFX(SFXNames.Rinse, true);
                _sfxPlaying = true;
            }

            WaterEffect.Play(true);
        }
        else
        {
            StopSFX();
            WaterEffect.Stop(true);
        }

        PetVetGameManager.Instance.toolIsSelected = val;
    }

    void StopSFX()
    {
        if (_sfxPlaying)
        {
            SoundManager.Instance.StopFX(SFXNames.Rinse);
           
            _sfxPlaying = false;
        }
    }
}
