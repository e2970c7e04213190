/*
 * Shows one photo thumbnail in the gallery grid and passes taps on it to PhotoGalleryController.
 * The three-argument Init applies a texture it is given. The two-argument Init starts GetTexture,
 * which waits half a second, loads the texture from the PhotoData and hands it to onTextureLoad,
 * where the controller caches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GalleryObject : MonoBehaviour
{
    public UITexture textureDest;
    public PhotoData photoData;
    public System.Action<PhotoData, Texture> onTextureLoad;
    PhotoGalleryController controller;

    public Coroutine Init(PhotoData data, PhotoGalleryController pgCtrl)
    {
        controller = pgCtrl;
        photoData = data;
        return StartCoroutine(GetTexture());
    }

    public void Init(PhotoData data, PhotoGalleryController pgCtrl, Texture texture)
    {
        controller = pgCtrl;
        photoData = data;
        textureDest.mainTexture = texture;
    }

    IEnumerator GetTexture()
    {
        yield return new WaitForSeconds(0.5f);
        textureDest.mainTexture = GalleryRollController.GetTextureFromData(photoData);
        if (onTextureLoad != null)
        {
            onTextureLoad(photoData, textureDest.mainTexture);
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// NGUI sends OnClick when the tile is tapped. Init must have run first, because controller is
    /// set only there.
    /// </summary>
    void OnClick()
    {
        controller.PreviewClicked(photoData);
    }
}
