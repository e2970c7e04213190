/*
 * Highlights one sprite in a group. toggleSprites, activeSpriteNames and deactiveSpriteNames are
 * parallel arrays, so the names at index i belong to sprite i.
 */
using UnityEngine;
public class ToggleButton : MonoBehaviour {

	public UISprite[] toggleSprites;
	public string[] activeSpriteNames, deactiveSpriteNames;

	// Use this for initialization
	void Start () {
	
		Init();
	}
	
	public void Init(){
	
		for(int i = 0, len = toggleSprites.Length; i < len; ++i){
		
			// At start, the active sprite is the one whose StoreToggleButton career matches the
			// current store front, so each sprite needs that component.
			if(toggleSprites[i].gameObject.GetComponent<StoreToggleButton>().ButtonStoreFrontCareer == Singleton<IAPManager>.Instance.storeFrontsController.currentStoreFrontCareer){
					
				toggleSprites[i].spriteName = activeSpriteNames[i];
				
			} else {
			
				toggleSprites[i].spriteName = deactiveSpriteNames[i];
				
			}	
		
		}
	
	}
	
	public void ButtonClicked(GameObject obj){
	
		for(int i = 0, len = toggleSprites.Length; i < len; ++i){
		
			if(toggleSprites[i].gameObject.Equals(obj)){
				
				toggleSprites[i].spriteName = activeSpriteNames[i];
				
			} else {
				
				toggleSprites[i].spriteName = deactiveSpriteNames[i];
				
			}	
		
		}	
	
	}
	

}
