using UnityEngine;

/// <summary>
/// Paints white marks into a 64 by 32 texture that is bound as the material's _SliceGuide.
/// </summary>
public class texturePainter : MonoBehaviour {

    public Texture2D        texture;
    public Camera           cameraToUse;
	// Use this for initialization
	void Start () {
	    
        // create a new blank image
        texture = new Texture2D(64, 32);

        // Assign the new texture to the material
        this.GetComponent<Renderer>().material.SetTexture("_SliceGuide", texture);

        // Fills the texture with black so that only painted pixels show as white.
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                texture.SetPixel(x, y, Color.black);
            }
        }
        texture.Apply();
	}
	
	// Update is called once per frame
	void Update () {
        // Paints only while the left mouse button or a touch is held.
        if (!Input.GetMouseButton(0))
            return;

        RaycastHit hit = new RaycastHit();
        
        // Cast a ray from the camera, through the touch/mouse position,
        // into the screen
        Ray screenRay = cameraToUse.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(screenRay, out hit))
        {
            // Get the renderer component from the hit object
            Renderer rend = hit.collider.GetComponent<Renderer>();
            MeshCollider meshCollider = hit.collider as MeshCollider;
            
            // If there was no renderer, no material on the renderer,
            // no texture on the material, or no mesh collider, we are done
            if (rend == null || rend != this.GetComponent<Renderer>() || rend.sharedMaterial == null || texture == null || meshCollider == null)
                return;
            
            // Update the pixels in the texture
            Texture2D tex = texture;
            // Converts UV to pixel coordinates. For example, UV (0.5, 0.25) becomes pixel (32, 8).
            Vector2 pixelUV = hit.textureCoord;
            pixelUV.x *= tex.width;
            pixelUV.y *= tex.height;
            // Stamps a roughly round brush about five pixels across: a 3 by 3 square plus the four
            // points two pixels out. Out-of-range coordinates follow the texture's wrap mode.
            tex.SetPixel((int)pixelUV.x, (int)pixelUV.y, Color.white);
            tex.SetPixel((int)pixelUV.x-1, (int)pixelUV.y, Color.white);
            tex.SetPixel((int)pixelUV.x+1, (int)pixelUV.y, Color.white);
            tex.SetPixel((int)pixelUV.x, (int)pixelUV.y-1, Color.white);
            tex.SetPixel((int)pixelUV.x, (int)pixelUV.y+1, Color.white);
            tex.SetPixel((int)pixelUV.x-1, (int)pixelUV.y-1, Color.white);
            tex.SetPixel((int)pixelUV.x-1, (int)pixelUV.y+1, Color.white);
            tex.SetPixel((int)pixelUV.x+1, (int)pixelUV.y-1, Color.white);
            tex.SetPixel((int)pixelUV.x+1, (int)pixelUV.y+1, Color.white);
            
            tex.SetPixel((int)pixelUV.x-2, (int)pixelUV.y, Color.white);
            tex.SetPixel((int)pixelUV.x+2, (int)pixelUV.y, Color.white);
            tex.SetPixel((int)pixelUV.x, (int)pixelUV.y-2, Color.white);
            tex.SetPixel((int)pixelUV.x, (int)pixelUV.y+2, Color.white);
            // Apply uploads the changed pixels to the GPU. Without it the edits do not show.
            tex.Apply();
        }
	}
}
