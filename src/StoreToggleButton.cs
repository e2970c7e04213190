using UnityEngine;

public class StoreToggleButton : MonoBehaviour {

    public Constants.eCareer ButtonStoreFrontCareer;
    public ToggleButton toggleControl;

    /// <summary>
    /// Clicks are dropped while StoreFrontsController reports isSwapping. The scene must contain a
    /// StoreFrontsController or this throws.
    /// </summary>
    private void OnClick() {

        //Check to see if currently swapping; if so don't allow click
        if (FindObjectOfType<StoreFrontsController>().isSwapping)
            return;

        Debug.Log("Button Clicked");

        //----------------------------|
        // Get the correct career     |
        //----------------------------|
        Singleton<IAPManager>.Instance.storeFrontsController.ClearAndDisplayStoreFront(ButtonStoreFrontCareer);

        //----------------------------|
        // Handle the UI for the      |
        // toggle buttons             |
        //----------------------------|
        toggleControl.ButtonClicked(gameObject);
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
    }
}
