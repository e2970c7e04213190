/*
 * A button that opens a named popup, through MenuManager for pastry or PetVetMenuLoader for vet,
 * with a press sound. It opens the popup only when no loaded menu in either loader already has
 * that name inside its object name. OnClick opens it only if showOnClick is set.
 */
using UnityEngine;

public class ShowPopupButton : MonoBehaviour
{
    public bool showOnClick = false;
    public Constants.eCareer careerType;
    public string popupName;

    void OnClick()
    {
        if (showOnClick)
            ShowPopup();
    }

    public void ShowPopup()
    {
        if (CanShowPopup())
        {
            // Any other career value opens nothing.
            switch (careerType)
            {
                case Constants.eCareer.PASTRY:
                    Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
                    MenuManager.LoadMenu(popupName);
                    break;
                case Constants.eCareer.VET:
                    Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
                    PetVetMenuLoader.LoadMenu(popupName);
                    break;
            }
        }
    }

    bool CanShowPopup()
    {
        foreach (GameObject go in MenuManager.menusLoaded)
        {
            // This is a substring test: for example, "Shop" also matches "ShopItems(Clone)".
            if (go != null && go.name.Contains(popupName))
            {
                return false;
            }
        }
        foreach (GameObject go in PetVetMenuLoader.menusLoaded)
        {
            if (go != null && go.name.Contains(popupName))
            {
                return false;
            }
        }
        return true;
    }
}
