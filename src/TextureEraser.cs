/*
 * Each frame fills the whole UITexture main texture with one colour, alternating between clear and
 * white. The cast in Start requires that texture to be a Texture2D.
 */
using UnityEngine;

public class TextureEraser : MonoBehaviour {
	
	Texture2D mainTexture;
	
	bool fading = true;
	
	// Use this for initialization
	void Start () 
	{
		mainTexture = (Texture2D)GetComponent<UITexture>().mainTexture;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(fading)
		{
			for(int i = 0 ; i < mainTexture.width; i++)
			{
				for(int j = 0 ; j < mainTexture.height; j++)
				{
					mainTexture.SetPixel(i,j, Color.clear);
					mainTexture.Apply();
				}
			}
			fading = false;
		}
		else
		{
			for(int i = 0 ; i < mainTexture.width; i++)
			{
				for(int j = 0 ; j < mainTexture.height; j++)
				{
					mainTexture.SetPixel(i,j, Color.white);
					mainTexture.Apply();
				}
			}
			fading = true;
		}
			
	}
}
