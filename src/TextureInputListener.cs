/*
 * Reports drags over the opaque pixels of an NGUI texture. OnPress starts and stops checking.
 * While pressed, Update tests the pointer each frame and passes its world position to
 * touchingCallback while it is over a visible pixel. touchStopCallback fires when the press ends
 * or the pointer leaves that area.
 */
using UnityEngine;

public class TextureInputListener : MonoBehaviour {

	bool isChecking = false;
	
	private UITexture texture;

	public System.Action<Vector3> touchingCallback; 
	public System.Action touchStopCallback; 

	bool isTouching = false;

	void Awake(){
		texture = GetComponent<UITexture>();
		// The widget needs a collider to receive OnPress; when none exists one is added and kept
		// sized to the widget.
		if(texture.gameObject.GetComponent<Collider>()==null){
			texture.gameObject.AddComponent<BoxCollider>();
			texture.autoResizeBoxCollider = true;
		}
		texture.gameObject.GetComponent<Collider>().enabled = true;
	}
	
	void OnPress(bool val){
		isChecking = val;
		if(!val){
			isTouching = false;
			if(touchStopCallback!=null){
				touchStopCallback();
			}
		}
	}
	
	void Update () {
	
		if(!isChecking){
			isTouching = false;
			return;
		}
		
		if(IsTouchingTexture(texture, Input.mousePosition)){
			isTouching = true;
			if(touchingCallback != null){
				Vector3 touchPosition = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
				touchingCallback(touchPosition);
			}else{
				Debug.LogError("TextureInputListner: No Callbackprovided!");
				// Without a callback the press is ended, which also fires touchStopCallback.
				OnPress(false);
			}
		}else if(isTouching){
			isTouching = false;
			if(touchStopCallback!=null){
				touchStopCallback();
			}
		}
	}
	
	/// <summary>
	/// Rejects points outside the drawn rectangle, then maps the local point to a texel and treats
	/// alpha 0 as a miss. The texel math adds half the drawn width, which fits a centred pivot.
	/// Example: on a 200-wide widget showing a 256-pixel texture, local x 0 gives 100 * 1.28 = 128.
	/// The texture must be readable for GetPixel.
	/// </summary>
	bool IsTouchingTexture(UITexture texture, Vector3 testPosition) {
		Vector3 worldPoint = UICamera.currentCamera.ScreenToWorldPoint(testPosition);

		Vector3 localPoint = texture.transform.InverseTransformPoint(worldPoint);	
		bool isOutsideBounds = false;
		if(localPoint.x < texture.drawingDimensions.x)isOutsideBounds = true;
		if(localPoint.y < texture.drawingDimensions.y)isOutsideBounds = true;
		if(localPoint.x > texture.drawingDimensions.z)isOutsideBounds = true;
		if(localPoint.y > texture.drawingDimensions.w)isOutsideBounds = true;

		if (isOutsideBounds)return false;
		
		Texture2D tex = texture.mainTexture as Texture2D;
		
		int iWidth = tex.width;
		int iHeight = tex.height;
		
		float uiWidth = (texture.drawingDimensions.z-texture.drawingDimensions.x);
		float uiHeight = (texture.drawingDimensions.w-texture.drawingDimensions.y);
		float textureUIWidthRatio = (float)iWidth/uiWidth;
		float textureUIHeightRatio = (float)iHeight/uiHeight;
		float tempX = localPoint.x+(uiWidth*0.5f);
		float tempY = localPoint.y+(uiHeight*0.5f);
		int pX =(int) Mathf.Round(tempX*textureUIWidthRatio);
		int pY =(int) Mathf.Round(tempY*textureUIHeightRatio);
		
		Color pixel = tex.GetPixel(pX,pY);
		if(pixel.a==0)return false;
		return true;
	}

}
