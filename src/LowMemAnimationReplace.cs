/*
 * On Awake, picks one of two sets of textures and objects according to ResolutionManager's
 * low-memory check, enabling that set and disabling the other.
 */
using UnityEngine;

public class LowMemAnimationReplace : MonoBehaviour {

	public UITexture[] lowMemTextures;
    public GameObject[] lowMemObjects;
    public UITexture[] highMemTextures;
    public GameObject[] highMemObjects;

    void Awake()
    {
        Set(ResolutionManager.isCurrentlyLowMemoryDevice());
    }

    /// <summary>
    /// The chosen set is enabled before the other set is disabled, so an entry listed in both ends
    /// up disabled; each array must be non-null, though an empty one simply skips its loop.
    /// </summary>
    void Set(bool isLowMem)
    {
        UITexture[] toUseTextures;
        GameObject[] toUseObjects;
        UITexture[] toRemoveTextures;
        GameObject[] toRemoveObjects;

       

        if (isLowMem)
        {
            toUseTextures = lowMemTextures;
            toUseObjects = lowMemObjects;
            toRemoveTextures = highMemTextures;
            toRemoveObjects = highMemObjects;
        }
        else
        {
            toRemoveTextures = lowMemTextures;
            toRemoveObjects = lowMemObjects;
            toUseTextures = highMemTextures;
            toUseObjects = highMemObjects;
        }
        
        for (int i = 0; i < toUseTextures.Length; i++)
        {
            // Switches only the UITexture component on, and leaves its GameObject's active state
            // unchanged.
            toUseTextures[i].enabled = true;
        }

        for (int i = 0; i < toUseObjects.Length; i++)
        {
            toUseObjects[i].SetActive(true);
        }

        for (int i = 0; i < toRemoveTextures.Length; i++)
        {
            toRemoveTextures[i].enabled = false;
        }

        for (int i = 0; i < toRemoveObjects.Length; i++)
        {
            toRemoveObjects[i].SetActive(false);
        }
    }
    
}
