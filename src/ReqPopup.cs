/*
 * A requirement popup that reloads both requirement textures from the asset bundle each time it is
 * enabled, and slides in or out by tweening its local y position.
 */
using UnityEngine;

public class ReqPopup: MonoBehaviour
{
    public UIBasicSprite Requirement0;
    public UIBasicSprite Requirement1;

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        string newTexturePath = PetVetGameManager.Instance.req1.GetTexturePath();
        Requirement0.mainTexture = Singleton<AssetManager>.Instance.GetAssetFromBundle(newTexturePath) as Texture;

        newTexturePath = PetVetGameManager.Instance.req2.GetTexturePath();
        Requirement1.mainTexture = Singleton<AssetManager>.Instance.GetAssetFromBundle(newTexturePath) as Texture;
    }

    public void Open()
    {
        // Activating first triggers OnEnable and thus Init, so the textures are current before the
        // slide to y 0 starts.
        gameObject.SetActive(true);
        iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", 0, "time", 0.75f, "easeType", iTween.EaseType.easeOutBack));
    }
    public void Close()
    {
        iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", -800, "time", 0.75f, "easeType", iTween.EaseType.easeOutBack));
    }
    void CloseComplete()
    {
        gameObject.SetActive(false);
    }
}
