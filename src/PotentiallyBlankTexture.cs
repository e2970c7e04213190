/*
 * Hides this object's UITexture when the name of its main texture matches UITextureToNotShow.
 */
using UnityEngine;

public class PotentiallyBlankTexture : MonoBehaviour {

    public string UITextureToNotShow;

    public void DetermineIfBlank()
    {
        if (gameObject.GetComponent<UITexture>().mainTexture.name == UITextureToNotShow)
        {
            gameObject.GetComponent<UITexture>().enabled = false;
        }
    }
}
