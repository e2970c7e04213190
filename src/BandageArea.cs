/*
 * Turns three drag gestures over the pet's wound into a bandage, revealing one sprite per
 * completed drag. Init turns on this area's collider and turns off the pet's, so presses and drags
 * reach this area. OnPress resets the running drag total, and OnDrag adds each movement until the
 * total reaches the threshold. StepBandages then reveals the next sprite and plays a sound. After
 * the third step, Complete restores both colliders and invokes the callback given to Init, so Init
 * must run before any drag completes.
 */
using UnityEngine;

public class BandageArea : MonoBehaviour
{

    private System.Action onComplete;

    public PetVetGameManager.ePainPosition painPoint;

    public SpriteRenderer[] bandageSteps;
    public int currStep;
    /// <summary>
    /// Fixed at 3; bandageSteps needs at least this many entries, because StepBandages indexes it
    /// by currStep.
    /// </summary>
    private int numSteps = 3;
    /// <summary>
    /// Drag distance, summed over move deltas, needed per step; with 200, deltas of 120 then 90
    /// reach 210 and trigger a step.
    /// </summary>
    public float minDragForStep = 200;

    public float dragLength = 0;
    private bool isDragging;

    private Vector2 LastPress;

    public void Init(System.Action callback, string style)
    {
        GetComponent<Collider>().enabled = true;
        // The pet's collider stays off while bandaging; Complete turns it back on.
        GetComponentInParent<PetDisplayObject>().GetComponent<Collider>().enabled = false;

        onComplete = callback;

        ColorBandages(style);

    }

    private void ColorBandages(string color)
    {
        Color trimColor = GenericItemSelectionDisplay.GetColorByName(color);

        for (int i = 0, ii = bandageSteps.Length; i < ii; i++)
            bandageSteps[i].color = trimColor;

        PetVetGameManager.Instance.tutorialManager.ShowHint(PetVetTutorialManager.eStep.BANDAGE, true, transform.position);
    }

    void OnPress(bool val)
    {
        Debug.Log("OnPress");
        dragLength = 0;
        isDragging = val;

        if (val)
        {
            PetVetGameManager.Instance.tutorialManager.ShowHint(PetVetTutorialManager.eStep.BANDAGE, false);
        }
    }

    void OnDrag(Vector2 moveDelta)
    {
        if (isDragging && moveDelta.sqrMagnitude > 0)
        {
            dragLength += moveDelta.magnitude;
            if (dragLength >= minDragForStep)
            {
                // OnPress(false) zeroes dragLength and stops counting, so the player must press
                // again to earn the next step.
                OnPress(false);
                StepBandages();
            }
        }
    }

    void StepBandages()
    {
        bandageSteps[currStep].enabled = true;
        currStep++;

        if (PetVetGameManager.Instance.currentPet.isFantasy)
        {
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.BandageFantasy, false);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.Bandage, false);
        }

        if (currStep == numSteps)
        {
            Complete();
        }
    }

    private void Complete()
    {
        GetComponent<Collider>().enabled = false;
        GetComponentInParent<PetDisplayObject>().GetComponent<Collider>().enabled = true;
        onComplete();
    }
}
