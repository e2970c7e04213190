/*
 * A game step that shows the two current requirement textures in a popup and slides it into view
 * on Init. On Close it slides the popup away and then advances the game state.
 */
using UnityEngine;

public class PopupSequence : PetVetGameStepBase {
    public UIBasicSprite Requirement0;
    public UIBasicSprite Requirement1;
    public GameObject popup;

    // Use this for initialization
    void Start () {
    }

    public override void Init()
    {

        base.Init();

        string newTexturePath = PetVetGameManager.Instance.req1.GetTexturePath();
        Requirement0.mainTexture = Singleton<AssetManager>.Instance.GetAssetFromBundle(newTexturePath) as Texture;

        newTexturePath = PetVetGameManager.Instance.req2.GetTexturePath();
        Requirement1.mainTexture = Singleton<AssetManager>.Instance.GetAssetFromBundle(newTexturePath) as Texture;

        intro(0f);
    }

    private void intro(float delay)
    {
        popup.SetActive(true);
        iTween.MoveTo(popup, iTween.Hash("islocal", true, "y", 0, "time", 0.75f, "delay", delay, "easeType", "easeInOutQuad"));
    }

    public void Close()
    {
        // When the tween ends, iTween calls StepComplete by name on this object, which hides the
        // popup and steps the game manager; renaming that method breaks this chain.
        iTween.MoveTo(popup, iTween.Hash("islocal", true, "y", -1000, "time", 0.75f, "easeType", "easeInOutQuad", "oncompletetarget", gameObject, "onComplete", "StepComplete"));
    }

    private void StepComplete()
    {
        popup.SetActive(false);
        PetVetGameManager.Instance.StepGameState();
    }
}
