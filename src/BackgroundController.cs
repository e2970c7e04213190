/*
 * Picks the office window texture for the current pet, to be called from outside once pet data is
 * ready.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public UIBasicSprite Window;

    private void Start()
    {
    }

    public void SetWindow()
    {
        // The pet passed in through scene transfer data takes precedence, and the game manager's
        // current pet is used only when that is null. If both are null the method returns without
        // touching the texture.
        PetData theCurrentPet = SceneDataTransfer.Instance.petData;
        if (theCurrentPet==null)
        {
            theCurrentPet = PetVetGameManager.Instance.currentPet;
        }

        if (theCurrentPet== null)
        {
            return;
        }

        // A pet whose name matches none of the four checks keeps whatever texture Window already
        // had.
        if (theCurrentPet.name == "Herberto")
        {
            Window.mainTexture = (Texture)Singleton<AssetManager>.Instance.GetAssetFromBundle("petvet/office/Window_Wispy_1");
        }

        if (theCurrentPet.name == "Sunshine")
        {
            Window.mainTexture = (Texture)Singleton<AssetManager>.Instance.GetAssetFromBundle("petvet/office/Window_Wispy_2");
        }

        if (theCurrentPet.name == "Locksley")
        {
            Window.mainTexture = (Texture)Singleton<AssetManager>.Instance.GetAssetFromBundle("petvet/office/Window_Wispy_3");
        }

        if (theCurrentPet.name == "Strawberry")
        {
            Window.mainTexture = (Texture)Singleton<AssetManager>.Instance.GetAssetFromBundle("petvet/office/Window_Sweetville");
        }
    }
}
