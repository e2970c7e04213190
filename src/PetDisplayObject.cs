/*
 * Drives one pet's on-screen look. On Awake it finds the Animator on a child named "Animator" and
 * subscribes to game-state notifications. Callers switch between the static happy texture and an
 * animated version, or cross-fade the wet and happy textures as the pet dries.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetDisplayObject : CSMonoBehaviour
{
	private enum ePetState
	{
		SAD,
		HAPPY,
		WET,
        ANIMATED
	}
	private enum PetAnimatorTriggers
	{
		IDLE,
		HAPPY,
		SAD,
		WET,
		BLINKING,
		SQUINT,
		EYESOPEN
	}

	private Animator _animator;
    public ParticleSystem SheddingEffect = null;
	public PetXRayView xRayView;
    public UITexture sadTexture;
    public UITexture happyTexture;
    public UITexture wetTexture;
    public int numBubblesToCover = 30;
	public GameObject chestObject;
	public GameObject headObject;
	public GameObject pawObject;
	public GameObject tailObject;
	public GameObject backObject;
    public BandageArea[] bandageAreas;
    public GameObject animatedVersion;
    public PetBlinkingEyes blinkingEyes;

    void Awake()
	{
        GetReferences();

        NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.GameStateSwitched, this, OnGameStateChanged);
    }

	private void GetReferences()
	{
		// Only a direct child named "Animator" is searched; if it or its component is missing, a
		// log line is written and _animator stays null.
		Transform childTransform = transform.FindChild("Animator");
		if(childTransform != null)
		{
			_animator = childTransform.GetComponent<Animator>();
			if (_animator == null)
			{
				Debug.Log("Animator component not found", childTransform);
			}
        }
		else
		{
			Debug.Log("Animator child not found", transform);
		}
	}

	private void OnGameStateChanged(Dictionary<string, object> parms)
	{
	}

	public void SwapAnimated(bool showAnimated)
	{
        // The happy texture and the animated object are always in opposite states.
        happyTexture.enabled = !showAnimated;
        animatedVersion.SetActive(showAnimated);
	}

	private void ShowPetState(ePetState petState)
	{
	}

	public void Shed(bool enabled)
	{
	}

    public void BlendWetDry(float currentValue, float maxValue)
    {
        wetTexture.gameObject.SetActive(true);
        happyTexture.gameObject.SetActive(true);
        wetTexture.enabled = true;
        happyTexture.enabled = true;
        // Progress ratio, e.g. 3 of 6 gives 0.5: happy alpha 0.5 and wet alpha 1.5 - 0.5 = 1.0;
        // from a ratio of 1 on, wet is fully hidden.
        float alphaDiff = (currentValue / maxValue);
        if (alphaDiff >= 1)
        {
            wetTexture.alpha = 0;
        }
        else
        {
            wetTexture.alpha = 1.5f - alphaDiff;
        }
        happyTexture.alpha = alphaDiff;
    }
}
