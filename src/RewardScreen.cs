/*
 * Runs a daily reward screen in which each grid cell is one day. Start labels every cell and ticks
 * its checkbox. It gives the current day a pulsing claim button and sparkles when days have passed
 * since the last claim, and it hides the close button until the reward is claimed. Claiming
 * launches coins that fly to the wallet label, adding one per coin, plays staggered fireworks, and
 * records the claim on the Reward singleton. OnEnable refreshes the wallet text each time Open
 * activates the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class RewardScreen : MonoBehaviour
{
	
	[HeaderAttribute("Scene References")]
	public List<GameObject> RewardGrid = new List<GameObject>();
	public Transform sparkle;
	public Texture notEarnedTex;
	public Texture earnedTex;
	public ParticleSystem[] fireworks;
	public AudioClip ignitionSFX;
	public AudioClip[] explodeSFX;
	public GameObject closeButton;
	public UILabel walletLabel;
	public GameObject tokenReminder;

	[HeaderAttribute("Project References")]
	public GameObject coinPrefab;
	public AnimationCurve coinAnimationCurve;
	public AnimationCurve coinScaleCurve;

	private AudioSource aSource;
	/// <summary>
	/// Static, so its value is shared by every instance of the screen.
	/// </summary>
	private static bool firstTime = true;


	void Awake()
	{
		aSource = GetComponent<AudioSource>();
	}

	void OnEnable()
	{
		walletLabel.text = Reward.Instance.currency.ToString();
	}

	void Start()
	{
		int passed = Reward.Instance.GetDaysPassed();
		int day = 1;

		foreach(GameObject grid in RewardGrid)
		{
			grid.transform.FindChild("DayLabel").GetComponent<UILabel>().text = ScriptLocalization.Get("LOC_KEY_General_DayReward_"+day);
			// With a counter of 3, days 1 and 2 are ticked and day 3 is not. With a counter of 0,
			// every day is ticked.
			SetCheckboxStatus(grid, (day < Reward.Instance.DaysInARowCounter || Reward.Instance.DaysInARowCounter == 0));

			if(day <= Reward.Instance.DaysInARowCounter)
			{
				// Only the cell whose day equals the counter can offer a claim, and only if passed
				// is positive.
				if(day == Reward.Instance.DaysInARowCounter)
				{
					if(passed > 0)
					{
						GameObject claim = grid.transform.FindChild("ClaimButton").gameObject;
						
						if(firstTime)
						{
							TweenScale rewardPulse = TweenScale.Begin(grid.transform.FindChild("Reward").gameObject, 1.5f, Vector3.one*1.09f);
							TweenScale claimPulse = TweenScale.Begin(claim, 1.5f, Vector3.one*1.09f);
							
							// PingPong makes both objects swing back and forth between their
							// current scale and 1.09 instead of stopping at 1.09.
							claimPulse.style = rewardPulse.style = UITweener.Style.PingPong;
						}
						
						claim.SetActive(true);
						closeButton.SetActive(false);
						
						sparkle.position = grid.transform.position;
						StartSparks();
					}
				}
			}
			day++;
		}
	}
	
	IEnumerator EarnCoinsAnimation(Transform button, int amount)
	{
		// The button must be a sibling of the cell's "Reward" child, because coins spawn there.
		Transform origin = button.parent.FindChild ("Reward");
		GameObject[] coins = new GameObject[amount];
		
		for(var i = 0; i < amount; i++) {
			
			coins[i] = Instantiate(coinPrefab, origin.position+(Random.insideUnitSphere*0.2f), Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward), transform);
			coins[i].transform.localScale = Vector3.one*Random.Range(0.5f, 1.25f);
			
			StartCoroutine(CoinAnimation(coins[i].transform));
			// Spawns are staggered, so 20 coins take about 0.3 seconds to appear.
			yield return new WaitForSeconds(0.015f);
		}
		
		yield return new WaitForSeconds(0.75f);
		
		// Slides the reminder to local y of -240 about 0.75 seconds after the last coin spawns.
		iTween.MoveTo(tokenReminder, iTween.Hash("position", Vector3.up*-240.0f, "time", 0.75f, "islocal", true, "easetype", iTween.EaseType.spring));
	}
	
	IEnumerator CoinAnimation(Transform coin)
	{
		float elapsedTime = 0.0f;
		float animationTime = 0.5f;
		Vector3 startPosition = coin.position;
		Vector3 targetPosition = walletLabel.transform.position;
		Vector3 startScale =  coin.localScale;
		
		while(elapsedTime < animationTime)
		{
			// Both curves take the normalized time from 0 up to just under 1.
			coin.position = Vector3.Lerp(startPosition, targetPosition, coinAnimationCurve.Evaluate(elapsedTime/animationTime));
			coin.localScale = Vector3.Lerp(startScale, Vector3.zero, coinScaleCurve.Evaluate(elapsedTime/animationTime));
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		// Parses the label's own text, so it must hold a plain integer, as OnEnable sets it.
		walletLabel.text = (int.Parse(walletLabel.text)+1).ToString();
		Destroy(coin.gameObject);
	}
	
	private void SetCheckboxStatus(GameObject dayGrid, bool status)
	{
		Transform checkBox = dayGrid.transform.FindChild("CheckBox");
		checkBox.gameObject.SetActive(status);
	}
	
	IEnumerator ShowFireworks()
	{
		for(var i = 0; i < fireworks.Length; i++)
		{
			fireworks[i].Play();
			aSource.PlayOneShot(ignitionSFX);
			// Each explosion sound plays 1.5 seconds after its ignition, which keeps the same
			// 0.15-second spacing.
			Invoke("PlayRandomExplosion", 1.5f);
			
			yield return new WaitForSeconds(0.15f);
		}
	}
	
	public void DoClaimReward(GameObject button)
	{
		StartCoroutine(EarnCoinsAnimation(button.transform, Reward.Instance.GetDayTokenReward()));
		StartCoroutine(ShowFireworks());
		
		SetCheckboxStatus(button.transform.parent.gameObject, true);
		
		button.SetActive(false);
		closeButton.SetActive(true);
		// The animations are started before the claim is recorded, and the coins count up from the
		// label's current text.
		Reward.Instance.ClaimDailyReward();
	}
	
	private void PlayRandomExplosion()
	{
		// The integer overload of Random.Range excludes the upper bound, so the index stays within
		// explodeSFX.
		aSource.PlayOneShot(explodeSFX[Random.Range(0,explodeSFX.Length)]);
	}
	
	private void StartSparks()
	{
		ParticleSystem[] particleSystems = sparkle.GetComponentsInChildren<ParticleSystem>();

        for(int i = 0 ; i < particleSystems.Length ; i++)
        {
			particleSystems[i].Play();
		}
	}
	
	private void StopParticles()
	{
		for(var i = 0; i < fireworks.Length; i++)
		{
			fireworks[i].Stop();
		}

		ParticleSystem[] particleSystems = sparkle.GetComponentsInChildren<ParticleSystem>();
		for(var j = 0 ; j < particleSystems.Length ; j++)
		{
			particleSystems[j].Stop();
		}
	}

	public void Open()
	{
		gameObject.SetActive(true);
		SoundManager.Instance.PlayFX("SFX_GEN_REWARD");
	}

	public void Close()
	{
		gameObject.SetActive(false);
		SoundManager.Instance.PlayFX(SFXNames.ButtonPress);
		
		// Deactivating the object also stops this component's running coroutines.
		StopParticles();
	}
}
