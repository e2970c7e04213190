/*
 * Reskins the tool and attaches a particle effect to suit the current pet. Start does this at once
 * and disables the component when a pet is already set. Otherwise Update polls each frame until a
 * pet appears, applies the setup once and disables itself. For fantasy pets, tool sprites move to
 * the fantasy atlas.
 */
using UnityEngine;

public class FantasyAtlasSetup : MonoBehaviour {
	public UIAtlas fantasyToolsAtlas;
	public GameObject particlesFX;
	public GameObject fantasyParticlesFX;
	public bool isPremium;

	// Use this for initialization
	void Start () {
		if(PetVetGameManager.Instance.currentPet != null) {
			// Disabling the component here keeps Update from running the setup a second time.
			enabled = false;
			if(PetVetGameManager.Instance.currentPet.isFantasy) {
				SetFantasyToolsAtlas();
				if(isPremium) SetFantasyParticles();
				else SetStandarParticles();
			}else {
				SetStandarParticles();
			}
		}
	}

	void Update () {
		if(PetVetGameManager.Instance.currentPet != null) {
			if(PetVetGameManager.Instance.currentPet.isFantasy) {
				SetFantasyToolsAtlas();
				SetFantasyParticles();
			}else {
				SetStandarParticles();
			}
			enabled = false;
		}
	}

	private void SetFantasyToolsAtlas () {
		foreach (UISprite sprite in gameObject.GetComponentsInChildren<UISprite>(true)) {
			// Only sprites from the atlas named ToolAtlas are swapped. The locked dimension is
			// saved first, the aspect lock is freed for MakePixelPerfect, and then the mode and
			// dimension are restored. A width-locked sprite 120 wide stays 120 wide this way.
			if(sprite.atlas.name == "ToolAtlas") {
				//Keep the apparent size the same.
				UIWidget.AspectRatioSource aspectRatioSource = sprite.keepAspectRatio;
				int fixedDimension = aspectRatioSource == UIWidget.AspectRatioSource.BasedOnWidth ? sprite.width : sprite.height;
				//Reset the aspect ratio so that we can get the correct width and height for the new atlas
				sprite.atlas = fantasyToolsAtlas;
				sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
				sprite.MakePixelPerfect();
				sprite.keepAspectRatio = aspectRatioSource;
				if(aspectRatioSource == UIWidget.AspectRatioSource.BasedOnWidth) {
					sprite.width = fixedDimension;
				}else {
					sprite.height = fixedDimension;
				}
			}
		}
	}

	private void SetFantasyParticles () {
		// The effect spawns at this object's position and rotation and is parented to it, so it
		// follows the tool.
		GameObject go = Instantiate(fantasyParticlesFX, this.transform.position, this.transform.rotation) as GameObject;
		go.transform.SetParent(this.transform);
	}

	private void SetStandarParticles () {
		GameObject go = Instantiate(particlesFX, this.transform.position, this.transform.rotation) as GameObject;
		go.transform.SetParent(this.transform);
	}

}
