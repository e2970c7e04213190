using UnityEngine;
using Assets.Common.Scripts;

// Used to add a random factor to the customer when they are preparing the box to show the finished product.
public class MiscOptions : MonoBehaviour
{
	public bool doesResize;

	public bool randomScale;
	public bool randomRotation;
	public bool randomFlip;

	bool optionsSet;

	float newWidth;
	float newHeight;
	Vector3 newRotation;

	public Vector2 scaleFromTo = Vector2.one;
	public Vector2 rotationFromTo = Vector2.zero;

	public int LayerDepth;

	public bool randomSprite;
	public Sprite firstSprite;
	public Sprite secondSprite;

	UITexture uiTexture;
	bool onDepth;

	int flipFactor = 1;

	void Awake()
	{
		uiTexture = GetComponent<UITexture>();
	}


	// Set the uiTexture values to the original values present in the model
	// or to the modified values present in newWidth, newHeight and newRotation.
	public void updateTexture()
	{
		// Call this after setOptions. Until then newRotation is zero and newWidth and newHeight
		// are 0.
		uiTexture.depth = LayerDepth;
		transform.localEulerAngles = newRotation;

		if (doesResize)
		{
			uiTexture.width = (int) newWidth;
			uiTexture.height = (int) newHeight;
		}
	}

	// Used to determine random flip, random scale and random rotation.
	public void setOptions()
	{
		// The int Range excludes the max, so rand is 1 or 2. A flip sets it to -1, mirroring the
		// angle. Otherwise it scales the angle: rot 10 gives 10 or 20 degrees.
		int rand = UnityEngine.Random.Range(1,3);

		if (randomFlip && rand <= 1){
			// This negates the current scale, so each flipping call toggles the mirror.
			transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			rand = -1;
		}

		if (randomScale)
		{
				float scale = UnityEngine.Random.Range(scaleFromTo.x, scaleFromTo.y);
				// Size follows the texture's pixel size. For example, 256x128 at scale 1.5 gives
				// 384x192.
				newWidth = uiTexture.mainTexture.width * scale;
				newHeight = uiTexture.mainTexture.height * scale;
		}else{
				newWidth = uiTexture.mainTexture.width;
				newHeight = uiTexture.mainTexture.height;
		}

		if (randomRotation){
			float rot = UnityEngine.Random.Range(rotationFromTo.x, rotationFromTo.y);
			newRotation = new Vector3(0, 0, rand*rot);
		}
	}
}
