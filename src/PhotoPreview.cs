using UnityEngine;

public class PhotoPreview : MonoBehaviour
{
    public UITexture photoHolder;
    public UITexture photoFrame;

    /// <summary>
    /// Assigns the captured texture and shows the preview 800 units below the world origin; the
    /// holder and frame children are switched back on in case close hid them.
    /// </summary>
    public void ShowPhoto(Texture2D texture)
    {
        photoHolder.mainTexture = texture;
        transform.position = Vector3.down * 800;
        photoHolder.gameObject.SetActive(true);
        photoFrame.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides only the photo and frame children, so the preview object itself stays active and a
    /// later ShowPhoto must not rely on the children being on.
    /// </summary>
    public void close()
    {
        photoHolder.gameObject.SetActive(false);
        photoFrame.gameObject.SetActive(false);
    }
}
