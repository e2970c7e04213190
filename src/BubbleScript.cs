/*
 * Counts particle hits on a bubble and, on the fifth, reports the bubble's GameObject through
 * onRinse exactly once.
 */
using System;
using UnityEngine;

public class BubbleScript : CSMonoBehaviour
{
    bool isLeaving = false;
    int numHits =0;
    int numHitsToLeave = 5;

    public Action<GameObject> onRinse;

    void OnParticleCollision(GameObject other)
    {
        // isLeaving stays true afterwards, so later hits never fire the callback again.
        if(!isLeaving)
        {
            numHits++;
            if(numHits >= numHitsToLeave)
            {
                isLeaving = true;
                RinseOffBubble();
            }
        }
    }
    
    void RinseOffBubble()
    {
        BubbleRinsed();
    }
    void BubbleRinsed()
    {
        if(onRinse != null)
            onRinse(this.gameObject);
    }
}
