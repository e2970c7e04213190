/*
 * Makes an erasable overlay from a screenshot. Start captures the screen and starts
 * DisplayScreenShot, which loads the image back as a texture, resizes it and shows it over
 * textureToReveal. While the paintBrush collider overlaps this object, Update raycasts from the
 * brush and DrawCircle clears a circle of pixels. When the cleared pixels pass
 * percentageToComplete of the texture, the object deactivates itself and deletes the file.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenshotEraser : MonoBehaviour {
	
	public bool touchingTexture = false;
	private bool doNotScreenshot = false;
	public GameObject paintBrush;
	
	public int brushSize = 25;
	public float numberOfPixelsWhite = 0.0f;
	public float percentageToComplete = .05f;

	public string AwardAtEnd;

	private Texture2D TextureOverlay;
	public GameObject textureToReveal;
	
	private int textureCoordX;
	private int textureCoordY;
	
	private Vector3 convertedHitPoint = Vector3.zero;
	
	private float textureAspectRatio = 1;

	
	// Use this for initialization
	void Start () {
	
	  	GetComponent<UITexture>().enabled = false;

        // On iPhone only a file name is passed; elsewhere the full persistent-data path is given.
        // The coroutine reads the file from the persistent-data path in both cases.
        if (Application.platform.Equals(RuntimePlatform.IPhonePlayer) == true)
        {
            Application.CaptureScreenshot("screenshot.png");
        }
        else
        {
            Application.CaptureScreenshot(Application.persistentDataPath + "/screenshot.png");
        }
        
        StartCoroutine("DisplayScreenShot"); 
		
		// Used in Update to scale local hit coordinates into texture pixels.
		textureAspectRatio = (float)Screen.width / (float)Screen.height;
	}
	
	IEnumerator DisplayScreenShot ()
	{
		if( doNotScreenshot == false )
		{
			//Wait for Screenshot
        	yield return new WaitForSeconds(.1f);
			
			WWW www;
			//Load Texture
	        www = new WWW("file://" + Application.persistentDataPath + "/screenshot.png");
			
			yield return www;
			
			// The file may not exist yet. The coroutine then restarts itself and this run ends, so
			// it keeps retrying, waiting 0.1 s each time.
			if (www.error != null)
	        {
				StartCoroutine("DisplayScreenShot");
				yield break;			
	        }		
			
			
	        yield return www.isDone;
			
			TextureOverlay = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
			TextureOverlay = www.texture;
			
			
			if(TextureOverlay == null)
				Debug.LogError("Texture is null");

			// Widths above 2000 are resampled to 1024x768 and widths below 960 to 960x640; widths
			// in between are kept.
			if(TextureOverlay.width > 2000)
			{
				TextureScale.Bilinear(TextureOverlay, 1024, 768);
				TextureOverlay.Apply();
			}
			else if (TextureOverlay.width < 960)
			{
				
				TextureScale.Bilinear(TextureOverlay, 960, 640);
				TextureOverlay.Apply();	
			}
			
			yield return new WaitForSeconds(.5f);
			
			this.GetComponent<UITexture>().mainTexture = TextureOverlay;
			this.GetComponent<UITexture>().enabled = true;
			textureToReveal.GetComponent<UITexture>().enabled = true;
			
			// A screen exactly 1024 wide, or 2000 and wider, keeps the widget's current width.
			if(Screen.width > 1024 && Screen.width < 2000)
			{
				this.GetComponent<UIWidget>().width = 1360;
			}
			else if (Screen.width < 1024)
			{
				this.GetComponent<UIWidget>().width = 1152;
			}
		}
		else
		{
			TextureOverlay = this.GetComponent<UITexture>().mainTexture as Texture2D;
			this.GetComponent<UITexture>().enabled = true;
		}
	}
	
	/// <summary>
	/// Only the paintBrush object turns erasing on.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject ==  paintBrush)
			touchingTexture = true;
	}

 	void OnTriggerExit(Collider other) 
	{
		if(other.gameObject ==  paintBrush)
        	touchingTexture = false;	
	}
	
	void Update()
	{
		if(touchingTexture)
		{
			RaycastHit hit = new RaycastHit();
 
 	    	// The ray is cast forward first, then backward. If neither hits, nothing is erased
 	    	// this frame.
 	    	Ray ray = new Ray(paintBrush.transform.position, Vector3.forward);
			
			Debug.DrawRay(paintBrush.transform.position, Vector3.forward,Color.red);
			
			if (!Physics.Raycast(ray, out hit)) {
				
				ray = new Ray(paintBrush.transform.position, Vector3.back);

			}
			if (!Physics.Raycast(ray, out hit))
				return;
            

			if(TextureOverlay == null)
				Debug.LogError("texture overlay is null");
			
			// The hit point is moved into this object's local space, divided by the aspect ratio,
			// and shifted by half the texture size so that the local origin maps to the texture
			// centre. For example, local x 0 on a 960-wide texture gives pixel 480.
			textureCoordX = Mathf.RoundToInt( (this.gameObject.transform.InverseTransformPoint(hit.point).x/textureAspectRatio) + (TextureOverlay.width /2f));
			textureCoordY = Mathf.RoundToInt( (this.gameObject.transform.InverseTransformPoint(hit.point).y/textureAspectRatio) + (TextureOverlay.height /2f));
			
			DrawCircle (TextureOverlay, textureCoordX, textureCoordY, brushSize, Color.clear);
		}
		
	}
	
	/// <summary>
	/// Walks columns x = 0..r, each ceil(sqrt(r²−x²)) pixels tall, and mirrors them into all four
	/// quadrants. For r = 25, column 15 is 20 pixels tall. With col set to clear, pixels that are
	/// already clear are skipped, so pixels on the axes are counted once.
	/// </summary>
	public void DrawCircle(Texture2D tex, int cx, int cy, int r, Color col) 
	{
        for (int x = 0; x <= r; x++) 
		{
		    int y = (int)Mathf.Ceil(Mathf.Sqrt(r * r - x * x));
		    for (int i = 0; i <= y; i++) 
		    {			
		        int rightX = cx + x;
		        int leftX = cx - x;
		        int upperY = cy + i;
		        int lowerY = cy - i;
				if(tex.GetPixel(rightX,upperY) != Color.clear)
				{
					tex.SetPixel(rightX,upperY, col); 
					numberOfPixelsWhite +=1;
				}
			
				if(tex.GetPixel(leftX,upperY) != Color.clear)
				{
					tex.SetPixel(leftX,upperY, col); 	
					numberOfPixelsWhite +=1;
				}
				
				if(tex.GetPixel(rightX,lowerY) != Color.clear)
				{
					tex.SetPixel(rightX,lowerY, col); 	
					numberOfPixelsWhite +=1;
				}
				
				if(tex.GetPixel(leftX,lowerY) != Color.clear)
				{
					tex.SetPixel(leftX,lowerY, col); 			
					numberOfPixelsWhite +=1;			
				}
				
		    }
        }
        
    	// The texture is uploaded once per circle, not once per pixel.
    	tex.Apply(); 
		
		// The total comes from TextureOverlay, not from tex. For example, 960x640 gives 614400
		// pixels, and at 0.05 more than 30720 cleared pixels completes the erase.
		float totalPixels = TextureOverlay.width * TextureOverlay.height;
		
		float percentage = numberOfPixelsWhite/totalPixels;
		
		if(percentage > percentageToComplete)
		{
			gameObject.SetActive(false);
			
			if(Application.platform == RuntimePlatform.IPhonePlayer)
				File.Delete("/private" + Application.persistentDataPath + "/screenshot.png");
			else	
				File.Delete(Application.persistentDataPath + "/screenshot.png");
		}
    }
}
