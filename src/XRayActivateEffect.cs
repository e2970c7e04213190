/*
 * Scales the object to desiredScale: it starts a width-only scale tween, then a tween to the full
 * desiredScale, each lasting 0.25 s on the same object.
 */
using UnityEngine;
using System.Collections;

public class XRayActivateEffect : MonoBehaviour {

    public UISprite whiteOutline;
    public Vector3 desiredScale;

    float horizSpeed = 0.25f;
    float vertSpeed = 0.25f;

    public void DisplayEffect()
    {
        StartCoroutine(EffectRoutine());
    }

    private IEnumerator EffectRoutine()
    {
        Vector3 widthScale = this.transform.localScale;
        widthScale.x = desiredScale.x;

        TweenScale.Begin(this.gameObject, horizSpeed, widthScale);
        TweenScale.Begin(this.gameObject, vertSpeed, desiredScale);

        // The coroutine waits out vertSpeed before ending; nothing follows it.
        yield return new WaitForSeconds(vertSpeed);
    }
}
