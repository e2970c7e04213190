/*
 * A message box that shows or hides its own GameObject. It finds its label among its children each
 * time it is enabled.
 */
using UnityEngine;

public class MessagePopup : MonoBehaviour 
{
	public UILabel		label;
	void OnEnable () 
	{
		label = GetComponentInChildren<UILabel>();
	}

	void SetText (string text)
	{
		label.text = text;
	}

	public void Show(string text)
	{
		// Activating the object first lets OnEnable find the label before SetText writes to it.
		ShowDisplay ();
		SetText (text);
	}

	public void Hide()
	{
		HideDisplay ();
	}

	void ShowDisplay()
	{
		this.gameObject.SetActive (true);
	}

	void HideDisplay()
	{
		this.gameObject.SetActive (false);
	}
}
