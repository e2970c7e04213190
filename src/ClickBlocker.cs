/*
 * Shows a click blocker one depth below a target panel by enabling its collider and sprite, and
 * Disable hides it again; MessagePrompt calls Disable when a prompt finishes closing.
 */
using UnityEngine;

/// <summary>
/// Click blocker.
/// </summary>
public class ClickBlocker : MonoBehaviour {

	private UIWidget thisWidget;

	public void DisplayBehindTarget(UIPanel targetPanel){
        if (targetPanel != null)
            {
	          	thisWidget = (UIWidget)GetComponent ("UIWidget");
	            thisWidget.depth = targetPanel.depth - 1;
	        }

		((BoxCollider)GetComponent ("BoxCollider")).enabled = true;
		
		((UIBasicSprite)GetComponent ("UIBasicSprite")).enabled = true;

	}

	public void Disable(){
		((BoxCollider)GetComponent ("BoxCollider")).enabled = false;
		((UIBasicSprite)GetComponent ("UIBasicSprite")).enabled = false;
	}

}
