/*
 * Picks a random balloon colour, applies it to the sprite and to the button's normal and pressed
 * states, then floats the balloon upward for 2.55 seconds with a gentle sideways sway.
 */
using UnityEngine;
using System.Collections;

public class Balloon : MonoBehaviour {

    private string[] sprites = new string[] { "Blue", "Green", "LightBlue", "LightGreen", "LightPink", "Pink", "Purple", "Yellow" };
    public AnimationCurve flyUpCurve;

    void Start() {
        string sprite = "Balloon_" + sprites[Random.Range(0, sprites.Length)];
        GetComponent<UISprite>().spriteName = sprite;
        GetComponent<UIButton>().normalSprite = GetComponent<UIButton>().pressedSprite = sprite;
        StartCoroutine(FlyUp());
    }

    IEnumerator FlyUp() {
        float elapsedTime = 0;
        float animationTime = 2.55f;
        Vector3 startPosition = transform.localPosition;
        int sinDir = Random.value < 0.5 ? 1 : -1;

        while(elapsedTime < animationTime) {
            // Height is flyUpCurve at normalized time times 1040, and sway is sin(t*0.5)*20 in the
            // sinDir direction; at t = 2 that is about 0.84*20 ≈ 17 units to one side.
            transform.localPosition = startPosition + new Vector3(Mathf.Sin(elapsedTime * 0.5f) * 20 * sinDir, flyUpCurve.Evaluate(elapsedTime / animationTime) * 1040, 0);
            yield return 0;
            elapsedTime += Time.deltaTime;
        }
    }
}
