/*
 * Shows a panel that slides in with one tool group visible and slides out again, and swaps tool
 * sprites to a fantasy atlas when the pet is a fantasy pet. Enable and the atlas swap both iterate
 * the selectors list built in Awake, so a group missing from it is neither toggled nor reskinned.
 * Show activates the panel, fades the background and tweens it into place; Hide tweens it away and
 * OnHideFinish deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;
using CSFramework;

public class PetVetToolSelector : MonoBehaviour {
	
	public GameObject xRaySelection;
	public GameObject iceBagSelection;
	public GameObject thermometerSelection;
	public GameObject dryerSelection;
	public GameObject brushSelection;
	public GameObject stethoscopeSelection;
	public GameObject shampooTools;
	public GameObject rinseTools;
	
	private List<GameObject> selectors;
	
	public UIAtlas fantasyToolsAtlas;
	
	void Awake(){
		selectors = new List<GameObject>();
		selectors.Add(xRaySelection);
		selectors.Add(iceBagSelection);
		selectors.Add(thermometerSelection);
		selectors.Add(dryerSelection);
		selectors.Add(brushSelection);
		selectors.Add(stethoscopeSelection);
		selectors.Add(shampooTools);
		selectors.Add(rinseTools);
	}

	void Update() {
		// Runs every frame while a fantasy pet is current; a sprite is changed only while its
		// atlas is still named ToolAtlas.
		if (PetVetGameManager.Instance.currentPet && PetVetGameManager.Instance.currentPet.isFantasy) {
			SetFantasyToolsAtlas();
		}
	}
	
	void SetFantasyToolsAtlas() {
		foreach (GameObject middleGroup in selectors) {
			// Passing true includes inactive children, so hidden groups are reskinned as well.
			foreach (UISprite sprite in middleGroup.GetComponentsInChildren<UISprite>(true)) {
				if (sprite.atlas.name != "ToolAtlas") {
					continue;
				}

				// Keeps the driving dimension: MakePixelPerfect sizes the sprite to the new art,
				// then the saved width or height is put back. Example: a BasedOnWidth sprite 120
				// wide stays 120 wide. A Free sprite takes the else branch and gets only its
				// height back.
				UIWidget.AspectRatioSource aspectRatio = sprite.keepAspectRatio;
				int currentSize = (aspectRatio == UIWidget.AspectRatioSource.BasedOnWidth) ? sprite.width : sprite.height;

				sprite.atlas = fantasyToolsAtlas;
				sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
				sprite.MakePixelPerfect();

				sprite.keepAspectRatio = aspectRatio;
				if (aspectRatio == UIWidget.AspectRatioSource.BasedOnWidth) {
					sprite.width = currentSize;
				} else {
					sprite.height = currentSize;
				}
			}
		}
	}

	/// <summary>
	/// Activates only the group equal to obj; null hides them all, which is what OnEnable does.
	/// </summary>
	void Enable(GameObject obj){
		int count = selectors.Count;
		for(int i=0;i<count;i++){
			selectors[i].SetActive(selectors[i].Equals(obj));
		}
	}
	
	void OnEnable(){
		Enable(null);
	}
	
	/// <summary>
	/// Only XRay, Ice, Thermometer, Dryer and Brush pick a group; any other name leaves the groups
	/// as they were, but the panel still slides in.
	/// </summary>
	public void Show(string tooltype){
		this.gameObject.SetActive(true);
		PetVetGameManager.Instance.tutorialManager.FadeBackground(true);
		if(tooltype.Equals("XRay")){
			Enable(xRaySelection);
		}else if(tooltype.Equals("Ice")){
			Enable(iceBagSelection);
		}else if(tooltype.Equals("Thermometer")){
			Enable(thermometerSelection);
		}else if(tooltype.Equals("Dryer")){
			Enable(dryerSelection);
		}else if(tooltype.Equals("Brush")){
			Enable(brushSelection);
		}
		
		if(!User.Instance.HasIAP(BundleNames.MagicalTools)){
		}
		Tween(true);
	}
	
	public void Hide(){
		PetVetGameManager.Instance.tutorialManager.FadeBackground(false);
		Tween(false);
	}
	
	/// <summary>
	/// Both moves take one second in local space: y 252 is shown and y 500 is hidden, and only
	/// hiding deactivates the panel at the end.
	/// </summary>
	void Tween(bool show){
		if(show){
			iTween.MoveTo(this.gameObject,iTween.Hash("position",new Vector3(-1f,252f,0f),"islocal",true,"time",1f,"easetype",iTween.EaseType.easeOutCubic));
		}
		else{
			iTween. MoveTo(this.gameObject,iTween.Hash("position",new Vector3(-1f,500f,0f),"time",1f,"islocal",true,"easetype",iTween.EaseType.easeOutCubic,"oncompletetarget", gameObject,"oncomplete","OnHideFinish"));	
		}
	}
	
	void OnHideFinish(){
		this.gameObject.SetActive(false);
	}
}
