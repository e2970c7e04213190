using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// Used to animate the Nikki prefab.
/// As it is only used in this instance, it consists of hardcoded values and is not expandable.

public class NikkiController : MonoBehaviour
{
    #region Public Variables
    // Reference to the sprite renderer for the eyes sprite.
    public SpriteRenderer eyes;
    // Reference to the sprite renderer for the mouth sprite.
    public SpriteRenderer mouth;
    // Reference to the animator for the body.
    public Animator anim;
    // List of sprite options for the eyes so that blinking is possible.
    public List<Sprite> eyesList = new List<Sprite>();
    #endregion

    /// Perform some initialization to garuntee all references are valid.
    void Start()
    {
        if (anim == null)
            anim = GetComponent<Animator>();

        if (eyes == null)
            eyes = transform.FindChild("Eyes").GetComponent<SpriteRenderer>();

        if (mouth == null)
            mouth = transform.FindChild("Mouth").GetComponent<SpriteRenderer>();

        StartCoroutine(Blink());
        // Update sets Talk from SoundManager every frame, so this only holds until the first
        // frame.
        anim.SetBool("Talk", true);
    }

    /// Coroutine blink.  
    /// Every so often we will randomly blink the eyes for the Nikki character.
    IEnumerator Blink()
    {
        // NGUI picks a whole number of seconds from 3 to 10, so blinks never come closer than
        // about 4 seconds apart.
        int wait = NGUITools.RandomRange(3, 10);

        yield return new WaitForSeconds(wait);
        // Frames run 1, 2, 1, then 0, so eyesList needs at least three sprites, with index 0 as
        // the resting open eyes.
        eyes.sprite = eyesList[1];
        yield return new WaitForSeconds(0.1f);
        eyes.sprite = eyesList[2];
        yield return new WaitForSeconds(.1f);
        eyes.sprite = eyesList[1];
        yield return new WaitForSeconds(0.1f);
        eyes.sprite = eyesList[0];
        yield return new WaitForSeconds(1.0f);
        // Each cycle starts a fresh coroutine. One cycle is the wait plus 1.3 s, so a wait of 5
        // means the next blink starts 6.3 s later.
        StartCoroutine(Blink());

    }

    /// Animates Nikki's mouth by setting the "Talk" bool to SoundManager's movingMouth value.
    void Update()
    {
        if (SoundManager.movingMouth)
            anim.SetBool("Talk", true);
        else
            anim.SetBool("Talk", false);
    }
}
