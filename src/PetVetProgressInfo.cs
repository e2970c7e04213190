/*
 * Shows the player's star total out of the maximum, and the localized career title for that total.
 * On Awake, a star count different from the saved lastKnownScore is saved and opens the career
 * progress popup with fanfare. Clicked plays a button sound and opens the same popup without
 * fanfare.
 */
using UnityEngine;
using System.Collections;

public class PetVetProgressInfo : MonoBehaviour {

	public UILabel score;
	public UILabel title;
	public GameObject careerTitleButton;
	
	void Awake()
	{
		int numStars = PetVetUserData.Instance.GetNumStars( );
		
		// Comparing with the saved score makes the fanfare popup appear once per change in stars,
		// not on every visit.
		if( numStars != PetVetUserData.Instance.lastKnownScore )
		{
			PetVetUserData.Instance.lastKnownScore = numStars;
			PetVetUserData.Instance.SaveUserData( );
			
			ShowGraph( true );
		}
		
		PetVetCareerSettings.ePetVetTitle currentTitle = PetVetCareerSettings.GetTitleForStars( numStars );
		int starsForNextTitle = 0;
		if( currentTitle == PetVetCareerSettings.ePetVetTitle.TIER_4 )
		{
			starsForNextTitle = PetVetCareerSettings.GetMaxStars();
		}
		else
		{
			starsForNextTitle = PetVetCareerSettings.GetStarsForTitle( (PetVetCareerSettings.ePetVetTitle)((int)currentTitle + 1) );
		}
		
        score.text = string.Format("{0} / {1}", numStars, PetVetCareerSettings.GetMaxStars());
        title.text = I2.Loc.ScriptLocalization.Get(PetVetCareerSettings.GetStringForTitle(currentTitle));
		
	}
	
	private void ShowGraph( bool showFanfare )
	{
		StartCoroutine(TemporaryButtonDisable());
		
		GameObject topMenuPanel = GameObject.FindGameObjectWithTag("PopupMenuPanel");
		
		GameObject careerProgressPopUp = PetVetMenuLoader.LoadMenu("PetVetCareerProgressPopUp", 1.0f);
		
		PetVetCareerProgressPopup popUp = careerProgressPopUp.GetComponent<PetVetCareerProgressPopup>();
		popUp.showFanfare = showFanfare;
	}
	
	/// <summary>
	/// Turns off the career title button's collider for 0.2 s while the popup opens, so taps in
	/// that window do not reach it.
	/// </summary>
	IEnumerator TemporaryButtonDisable()
	{
		careerTitleButton.GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(0.2f);
		careerTitleButton.GetComponent<Collider>().enabled = true;
	}
	
	private void Clicked( )
	{
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
		ShowGraph( false );
	}
}
