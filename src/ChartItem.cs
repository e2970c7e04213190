/*
 * Shows one entry of a pet's chart: an icon texture, a background and a status sprite, driven by
 * SetState. Each call picks the status sprite and which of two icon textures to show, then stores
 * the new state. Effects such as light rays, the delayed fade-in of the status icon and the
 * white-to-gray tint run only on a change, because the stored itemState still holds the previous
 * value while the branches compare against it. Requirement sections take their textures from the
 * scene's Chart on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChartItem : MonoBehaviour
{
    public UIBasicSprite icon;
    public UIBasicSprite background;
    public UISprite stateIcon;
    /// <summary>
    /// When set, the HealthyHide gray tint is also applied to the status sprite, not just to the
    /// background and icon.
    /// </summary>
    public bool effectStateIconToo;
    /// <summary>
    /// Last state passed to SetState. It starts at Unplayed, the enum's default, so a first call
    /// with Unplayed triggers no change effects.
    /// </summary>
    public ChartItemState itemState;
    public ChartItemSection ChertSection;
    public enum ChartItemSection
    {
        Xray,
        Thermometer,
        Stethoscope,
        Bandage,
        Ice,
        Pills,
        Groom,
        req1,
        req2
    }
    public enum ChartItemState
    {
        Unplayed,
        Played,
        Healthy,
        Unhealthy,
        UnhealthyUnplayed,
        Met,
        Unmet,
        HealthyHide
    }
    /// <summary>
    /// Unplayed, UnhealthyUnplayed, Met and Unmet show icon1, while Healthy, HealthyHide and
    /// Unhealthy show icon2.
    /// </summary>
    public Texture icon1;
    public Texture icon2;
    /// <summary>
    /// Indexed by SetState: 0 for Unplayed, 1 for Healthy, HealthyHide and Met, 2 for Unhealthy and
    /// UnhealthyUnplayed, and 3 for Unmet.
    /// </summary>
    private string[] stateSprites = new string[]{
		"Chart_Pink circle","Icon_Ok", "Icon_Warning", "Icon_No"
	};

    public List<ParticleSystem> LightRay;

    private bool isToPlayNext = false;

    public void SetState(ChartItemState state)
    {
        // For req1 and req2 both textures point at the same requirement texture, so the icon looks
        // the same whichever state is chosen.
        Chart chart = FindObjectOfType<Chart>();

        if (ChertSection == ChartItemSection.req1)
        {
            icon1 = chart.Requirement1;
            icon2 = chart.Requirement1;
        }

        if (ChertSection == ChartItemSection.req2)
        {
            icon1 = chart.Requirement2;
            icon2 = chart.Requirement2;
        }

        if (state == ChartItemState.Unplayed)
        {
            stateIcon.spriteName = stateSprites[0];
            icon.mainTexture = icon1;
        }

        if (state == ChartItemState.Healthy)
        {
            stateIcon.spriteName = stateSprites[1];
            icon.mainTexture = icon2;

            if (itemState != state)
            {
                PlayLightRay();
                StopRedTween();
                // The status icon is hidden first and faded in 0.5 seconds later. Invoke finds
                // FadeInStateIcon by its string name, so renaming that method silently breaks the
                // fade.
                stateIcon.alpha = 0.0f;
                Invoke("FadeInStateIcon", 0.5f);
            }
        }

        if (state == ChartItemState.HealthyHide)
        {
            stateIcon.spriteName = stateSprites[1];
            icon.mainTexture = icon2;

            if (itemState != state)
            {
                PlayLightRay();
                StopRedTween();
            }

            // Unlike the light ray, the gray tint restarts on every HealthyHide call, even when
            // the state is unchanged.
            PlayGrayTween(background.gameObject);
            PlayGrayTween(icon.gameObject);
            if (effectStateIconToo)
                PlayGrayTween(stateIcon.gameObject);
        }

        if (state == ChartItemState.Unhealthy)
        {
            stateIcon.spriteName = stateSprites[2];
            icon.mainTexture = icon2;

            if (itemState != state)
            {
                //今はTweenAlphaにて表示させます
                stateIcon.alpha = 0.0f;

                Invoke("FadeInStateIcon", 0.5f);
            }

        }

        if (state == ChartItemState.UnhealthyUnplayed)
        {
            stateIcon.spriteName = stateSprites[2];
            icon.mainTexture = icon1;
        }

        if (state == ChartItemState.Met)
        {
            stateIcon.spriteName = stateSprites[1];
            icon.mainTexture = icon1;

            if (itemState != state)
            {
                PlayLightRay();
            }
        }

        if (state == ChartItemState.Unmet)
        {
            stateIcon.spriteName = stateSprites[3];
            icon.mainTexture = icon1;
        }

        // States with no branch here, such as Played, still get stored and leave the sprites as
        // they were.
        itemState = state;
    }

    void FadeInStateIcon()
    {
        //今回はフェードイン
        TweenAlpha.Begin(this.stateIcon.gameObject, 0.5f, 1);
    }


    void PlayLightRay()
    {
        foreach (ParticleSystem sys in LightRay)
        {
            sys.gameObject.SetActive(true);
            sys.Play();
        }
    }

    void PlayRedTween()
    {
        TweenColor tween = background.gameObject.GetComponent<TweenColor>();
        tween.style = (UITweener.Style.Once);
        tween.duration = 1.0f;
        tween.from = Color.white;
        Color RED = new Color(1.0f, 0.118f, 0.118f, 1.0f);
        tween.style = (UITweener.Style.PingPong);
        tween.duration = 1.0f;
        tween.Play(true);
    }

    void PlayGrayTween(GameObject obj)
    {
        // A TweenColor is added the first time a given object is grayed, then reused on later
        // calls.
        TweenColor tween = obj.GetComponent<TweenColor>();
        if (tween == null)
        {
            tween = obj.AddComponent<TweenColor>();
        }
        tween.style = (UITweener.Style.Once);
        tween.duration = 1.0f;
        tween.from = Color.white;
        tween.to = Color.gray;
        tween.duration = 1.0f;
        // Plays forward once over one second from white to gray, leaving the object gray when it
        // ends.
        tween.Play(true);
    }

    void StopRedTween()
    {
        TweenColor tween = background.gameObject.GetComponent<TweenColor>();
        // Disabling the tween freezes it wherever it is, so the colour is reset to white by hand.
        tween.enabled = false;
        background.color = new Color(1f, 1f, 1f, 1f);
    }

}
