/*
 * Computes displayLen in Awake as the longest duration plus delay among displayTweens. For
 * example, 0.3 + 0.2 beats 0.4 + 0, giving 0.5; with no tweens it stays 0.
 */
using UnityEngine;

public class ShotDetailsDisplay : MonoBehaviour
{
    public TweenPosition[] displayTweens;
    public UILabel shotName;
    public UILabel shotDate;
    public float displayLen;

    void Awake()
    {
        displayLen = 0;
        for (int i = 0; i < displayTweens.Length; i++)
        {
            if (displayTweens[i].duration + displayTweens[i].delay > displayLen)
            {
                displayLen = displayTweens[i].duration + displayTweens[i].delay;
            }
        }
    }
}
