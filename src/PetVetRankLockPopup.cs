/*
 * A popup for an item locked by rank. Init fills the label from a localized template: [TITLE]
 * becomes the localized rank title and [BUNDLE] the localized bundle name. OpenStore opens the
 * magical tools store and then closes the popup.
 */
using I2.Loc;
using UnityEngine;

public class PetVetRankLockPopup : MonoBehaviour
{
    public UILabel label;
    private PetVetCareerSettings.ePetVetTitle rank;

    public void Init(PetVetCareerSettings.ePetVetTitle title)
    {
        rank = title;
        DetermineText();
    }

    void DetermineText()
    {
        string text = ScriptLocalization.Get("LOC_KEY_Rank_Popup");
        string bundle = ScriptLocalization.Get("LOC_KEY_IAP_Tools_PV");
        text = text.Replace("[TITLE]", ScriptLocalization.Get(PetVetCareerSettings.GetStringForTitle(rank)));
        text = text.Replace("[BUNDLE]", bundle);
        this.label.text = text;
    }

    public void Close()
    {
        Destroy(this.gameObject);
    }
    public void OpenStore()
    {
        Singleton<GameSessionManager>.Instance.OpenIAPStore(BundleNames.MagicalTools, true);
        Close();
    }
}
