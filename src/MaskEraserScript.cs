/*
 * Erases a UI texture under the pointer: Awake paints every mask pixel white and hands the mask to
 * the material as "Culling Mask", then each frame the button is held over this object the mask
 * pixel beneath the hit turns black and is reapplied. Hits are mapped through the bounds measured
 * once in Awake.
 */
using UnityEngine;

/// <summary>
/// Erase mask script.
/// </summary>
/// 
/// http://answers.unity3d.com/questions/738081/how-to-erase-a-2d-mask-on-mouse-click-or-when-coll.html
/// 
/// 

public class MaskEraserScript : MonoBehaviour {
	private UITexture textureToErase;
	public Texture2D mask;

	private Bounds textureBounds;


	void Awake() {
		textureToErase = GetComponent<UITexture>();

		if(textureToErase != null) {
			for(int j = 0; j < mask.width; j++) {
				for(int k = 0; k < mask.height; k++) {
					mask.SetPixel(j, k, Color.white);
				}
			}

			mask.Apply();

			// Set Texture's culling mask
			textureToErase.material.SetTexture("Culling Mask", mask);
		}

		textureBounds = textureToErase.CalculateBounds();
	}
	
	void Update() {
		// Detect if user is making a touch
		if (!Input.GetMouseButton(0)) {
			return;
		}

		RaycastHit hit;
		if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit)) {
			
			if (hit.collider.gameObject.Equals (gameObject)) {
				Vector3 localHit = transform.InverseTransformPoint(hit.point);
				
				Vector2 textureCoord = Vector2.zero;
				
				if(textureBounds.size.x > 0) { textureCoord.x = (localHit.x - textureBounds.min.x) / textureBounds.size.x; }
				if(textureBounds.size.y > 0) { textureCoord.y = (localHit.y - textureBounds.min.y) / textureBounds.size.y; }
				
				Vector2 pixelCoord = textureCoord;
				pixelCoord.Scale(new Vector2(mask.width, mask.height));
				
				// Example: a hit at texture coordinate (0.5, 0.25) on a 256 by 256 mask blackens
				// pixel (128, 64).
				mask.SetPixel((int)pixelCoord.x, (int)pixelCoord.y, Color.black);
				mask.Apply();
				
				textureToErase.material.SetTexture("Culling Mask", mask);
			}
		}

	}
}
