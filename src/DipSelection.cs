/*
 * A dip choice button. Clicking it records itemName as a key ingredient, hides its list and the
 * selector three parents up, tells FrostingSequence a dip was chosen and tracks ingredient use.
 */
using UnityEngine;
using System.Collections;

public class DipSelection : MonoBehaviour {

	public string itemName;

	/// <summary>
	/// A quarter second after Start, the button is lowered to a local y of -25.
	/// </summary>
	void Start()
	{
		StartCoroutine("moveDown");
	}

	public IEnumerator moveDown()
	{
		yield return new WaitForSeconds(0.25f);
		transform.localPosition = new Vector3(transform.localPosition.x, -25f,transform.localPosition.z) ;
	}

	void OnClick()
	{
		bool cakePan = false, cakeFlavor = false;

		Singleton<GameSessionManager>.Instance.AddKeyIngredient(itemName);


		gameObject.transform.parent.gameObject.SetActive(false);
		gameObject.transform.parent.transform.parent.transform.parent.gameObject.GetComponent<GenericScrollableSelector>().Hide();
		GameObject.Find("FrostingSetup").GetComponent<FrostingSequence>().SelectDip();


		//*********************LOCK CHECK.
		IngredientLockController ilc = GetComponent<IngredientLockController>();
		if (ilc != null)
		{
			Ingredient i = ilc.ingredientRef;
			if (i != null)
				IngredientTracker.TrackIngredientUsed (i);
		}
	}
}
