/*
 * Shows the career title panel after a round and counts the stars up from their pre-round value.
 * Start takes the stars earned last round, clears that counter, updates and saves the user's
 * title, and fills the labels with the pre-round star count and the stars still needed for the
 * next title. The AwardStars coroutine then ticks both counters one star at a time. If Start found
 * a change in progress, the coroutine then opens the career progress menu with fanfare. Tapping
 * the title button opens the same menu without fanfare, and both paths briefly disable the
 * button's collider.
 */
using UnityEngine;
using System.Collections;
using Scores;

public class CareerTitleController : MonoBehaviour 
{	
	public GameObject background;
	
	public UILabel careerProgressTitle;
	public UILabel titleLabel;
	
	public GameObject star;
	public UILabel starCount;
	public UILabel starsToNextLabel;
	
	public UILabel nextTitleLabel;
	
	public GameObject nextTitleStar;
	
	public GameObject starCountFX;
	public GameObject starToGoCountFX;
	
	/// <summary>
	/// Star count shown before the animation: the current stars minus those earned last round.
	/// </summary>
	int startCount;
	/// <summary>
	/// Stars still needed for the next title, measured from the pre-round count.
	/// </summary>
	int toGoStartCount;
	/// <summary>
	/// Stars earned last round, and so the number of steps AwardStars animates.
	/// </summary>
	int countInc;
	
	public GameObject careerTitleButton;
	
	void Awake() 
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		bool showTutorialMessage = !User.Instance.IsTutorialCompleted("cake") ||
				                   !User.Instance.IsTutorialCompleted("cupcake");
		
		// The round's stars are read once and the stored counter is zeroed, so after the save
		// below the animation does not replay on the next visit.
		countInc = User.Instance.StarsEarnedLastRound;
		User.Instance.StarsEarnedLastRound = 0;
		
		// Save Title even if no stars are collected
		bool isProgressChanged = false;
		PastryTitle title = PastryCareerSettings.Instance.GetTitleForStars(User.Instance.Stars);
		// The title is rewritten and progress flagged when the title for the current stars differs
		// from the stored one, or when both tutorials are done and the user has zero stars.
		if (title != User.Instance.Title || 
			((!showTutorialMessage) && User.Instance.Stars == 0))
		{
			User.Instance.Title = title;
			isProgressChanged = true;
		}
		
		// Check if there are any special decorations to show
		if (User.Instance.ShouldShowProgress())
		{
			isProgressChanged = true;
		}
		// Saved every time, so the zeroed StarsEarnedLastRound is persisted even when nothing else
		// changed.
		User.Instance.SaveUserData();
		
		startCount = User.Instance.Stars-countInc;
		PastryTitle nextTitle= PastryCareerSettings.Instance.GetNextTitle(User.Instance.Title);
		// Example: 5 stars with 2 earned last round gives startCount 3. The title for 5 stars is
		// ordinal 2 and the next is 3, which needs 6 stars, so toGoStartCount is 6 - 5 + 2 = 3.
		toGoStartCount = PastryCareerSettings.Instance.StarsForTitle(nextTitle)-User.Instance.Stars+countInc;
		
		careerProgressTitle.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_General_CareerProgress");
		titleLabel.text = PastryCareerSettings.Instance.DisplayStringForTitle(User.Instance.Title);
		
		starCount.text = string.Empty+startCount;
		starsToNextLabel.text = string.Empty + toGoStartCount;
		
		// nextTitleStar is activated in both branches; only the label text depends on
		// nextTitleLabel being assigned.
		if(nextTitleLabel != null) { 
			nextTitleLabel.text = PastryCareerSettings.Instance.DisplayStringForTitle(nextTitle,true);
			nextTitleStar.SetActive(true);
		}
		else {
			nextTitleStar.SetActive(true);
		}
		
		// At the top title there is no next target, so the parent object of the to-go counter is
		// hidden.
		if(User.Instance.Title==PastryTitle.MASTER) {
			starsToNextLabel.text = string.Empty;
			starsToNextLabel.transform.parent.gameObject.SetActive( false );
			nextTitleStar.SetActive(true);
		}
		
		StartCoroutine(AwardStars(isProgressChanged));
	}
	
	/// <summary>
	/// Waits 0.3 s, then updates the counters every 0.15 s. In the example above the two steps show
	/// 4 then 5 stars, and 2 then 1 to go; negative values are shown as 0.
	/// </summary>
	IEnumerator AwardStars(bool bShowProgress)
	{
		yield return new WaitForSeconds(0.3f);
		if(countInc>0) {
			starCountFX.SetActive(true);
			starToGoCountFX.SetActive(true);
		}
		for(int i=0; i<countInc; i++) {
		
			int sCount = startCount+i+1;
			if(sCount<0) sCount=0;
			starCount.text = string.Empty + sCount;
			
			int toGoCount = toGoStartCount-i-1;
			if(toGoCount<0) toGoCount=0;
			
			starsToNextLabel.text = string.Empty + toGoCount;
			
			yield return new WaitForSeconds(0.15f);
		}
		
		// When progress changed, another 0.5 s passes after the last tick before the progress menu
		// opens.
		if (bShowProgress)
		{
			yield return new WaitForSeconds(0.5f);
			ShowProgress();
		}
	}
	
	/// <summary>
	/// Both tagged objects must exist in the scene, or the calls made on them throw. The loaded
	/// menu has showFanfare set on its CareerGraphController.
	/// </summary>
	private void ShowProgress()
	{
		//show the popup dialog
		GameObject clickBlocker = GameObject.FindGameObjectWithTag("PopupClickBlocker");
		GameObject popupPanel = GameObject.FindGameObjectWithTag("PopupUIPanel");
		UIPanel p = popupPanel.GetComponent<UIPanel>();
			
		//don't allow clicking the black background while the popup is up
		clickBlocker.GetComponent<ClickBlocker>().DisplayBehindTarget(null);
		
		// The collider is disabled before the menu loads and re-enabled 0.2 s later by
		// temporaryButtonDisable, so taps during that window are ignored.
		careerTitleButton.GetComponent<Collider>().enabled = false;
		
		StartCoroutine(temporaryButtonDisable());
		
		GameObject menu = MenuManager.LoadMenu( StringConstants.MenuNames.CareerProgress, 1f );
		CareerGraphController careerGraph = menu.GetComponent<CareerGraphController>();
		careerGraph.showFanfare = true;
	}
	
	public void Tapped()
	{
		//show the popup dialog
		GameObject clickBlocker = GameObject.FindGameObjectWithTag("PopupClickBlocker");
		GameObject popupPanel = GameObject.FindGameObjectWithTag("PopupUIPanel");
		UIPanel p = popupPanel.GetComponent<UIPanel>();
			
		//don't allow clicking the black background while the popup is up
		UIPanel overlayGui = clickBlocker.GetComponentInParent<UIPanel>();
		// Unlike ShowProgress, this drops the click blocker's parent panel to sorting order 0,
		// plays a button sound and sets no fanfare flag.
		overlayGui.sortingOrder = 0; //remove from higher gui layer
		clickBlocker.GetComponent<ClickBlocker>().DisplayBehindTarget(null);
		
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
		
		careerTitleButton.GetComponent<Collider>().enabled = false;
		
		StartCoroutine(temporaryButtonDisable());
		
		MenuManager.LoadMenu( StringConstants.MenuNames.CareerProgress, 1f );
	}
	
	IEnumerator temporaryButtonDisable()
	{
		yield return new WaitForSeconds(0.2f);
		careerTitleButton.GetComponent<Collider>().enabled = true;
	}
}
