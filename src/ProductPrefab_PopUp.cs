/*
 * Fills the recipe popup for one product: a request line with the customer's name and sprite, a
 * grid of required-ingredient icons, a product preview and an optional bake button.
 * InitializeRandom serves free-play products and Initialize regular ones; both share
 * hasInitialized, so only the first call on a popup instance fills it. PressedTheButton starts the
 * baking session for the stored product, sends analytics events and loads the baking scene, while
 * OnClick closes the popup when it is shown only for viewing, without a bake button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ProductPrefab_PopUp : MonoBehaviour
{
    public UILabel Label;
    public GameObject cakeItems;
    public GameObject cupcakeItems;
    public GameObject bakeButton;

    public UIGrid requirementGrid;

    public GameObject ingredientTemplate;
    public GameObject heroPreview;

    GameObject[] requirements;

    string basePath = "Textures/PastryChef/CupCakeItems/CupCakeFinal/SD/CupcakeFinal";

    Product product;
    public ProductView pview;
    public UISprite customerViewSprite;

    UITexture[] textures;

    List<Ingredient> requiredItem;

    void Start()
    {
    }

    /// <summary>
    /// Set by the first initializer call; later calls to either initializer on the same instance
    /// return without changing anything.
    /// </summary>
    bool hasInitialized = false;
    public void InitializeRandom(Product p, ProductView view, bool showBakeButton = true)
    {
        if (hasInitialized)
        {
            return;
        }
        bakeButton.SetActive(showBakeButton);

        hasInitialized = true;

        product = p;

        // An empty customer leaves the label and customer sprite as they were.
        if (p.Customer != string.Empty)
        {
            Label.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_ProductList_Request").Replace("[NAME]", p.Customer);
            
            //Check for correct customer sprite
            SetCustomerSprite(p.Customer);
        }

        Singleton<SoundManager>.Instance.PlayVO(VONames.ToFulfill);
        

        //begin initializing requirements
        requiredItem = new List<Ingredient>();

        // Required items follow the order of ItemsList here; an Id listed twice in Required adds
        // the item twice.
        for (int i = 0; i < p.ItemsList.Count; i++)
        {
            foreach (string key in p.Required)        
            {
                if (key == p.ItemsList[i].Id)           
                {
                    requiredItem.Add(p.ItemsList[i]);
                    Debug.Log(p.ItemsList[i].Id);
                }
            }
        }

        // One grid child per required item, named Requirement 0, Requirement 1 and so on.
        requirements = new GameObject[requiredItem.Count];

        for (int i = 0; i < requiredItem.Count; i++)
        {
            string type = p.Type == "cupcake" ? p.Type : "cake";

            string path = "Textures/PastryChef/PreviewIcons/" + type + "/" + requiredItem[i].Category + "/sd/";

            if (type != "cupcake")
            {
                path += p.ItemsList[3].Id;
                path += "/";
            }


            path += requiredItem[i].IconName;

            if (type != "cupcake")
            {
                path += "_SD";
            }

            requirements[i] = NGUITools.AddChild(requirementGrid.gameObject, ingredientTemplate);

            requirements[i].name = "Requirement " + i;


            UITexture texture = requirements[i].GetComponent<UITexture>();
            // The texture comes from IngredientTextureLoader, with non-cupcake products flagged
            // and the Id of ItemsList[3] passed, so ItemsList must hold at least four entries.
            texture.mainTexture = IngredientTextureLoader.GetItemTexture(requiredItem[i], true, p.Type != "cupcake", p.ItemsList[3].Id);
            requirements[i].GetComponent<IngredientPreviewScript>().Init(p, i);
        }

        // Reposition lays the newly added children out in the grid.
        requirementGrid.Reposition();

        // The popup's own pview shows the product, and the large hero preview is hidden.
        pview.Init(product, true, 1.25f);
        heroPreview.SetActive(false);
    }

    public void Initialize(Product p, ProductView view)
    {
        if (hasInitialized)
        {
            return;
        }

        hasInitialized = true;

        product = p;

        if (p.Customer != string.Empty)
        {
            Label.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_ProductList_Request").Replace("[NAME]", p.Customer);
            
            //Check for correct customer sprite
            SetCustomerSprite(p.Customer);
        }

        //begin initializing requirements
        requiredItem = new List<Ingredient>();

        // Unlike InitializeRandom, this walks Required first, so the icons follow the order of
        // Required.
        for (int i = 0; i < p.Required.Count; i++)
        {
            for (int j = 0; j < p.ItemsList.Count; j++)
            {
                if (p.Required[i].Equals(p.ItemsList[j].Id))
                {
                    requiredItem.Add(p.ItemsList[j]);
                }
            }
        }

        requirements = new GameObject[requiredItem.Count];

        // Collects the choice state each IngredientPreviewScript reports, checked below to decide
        // on the voice line.
        IngredientPreviewScript.ChoiceState[] cs = new IngredientPreviewScript.ChoiceState[requiredItem.Count];

        for (int i = 0; i < requiredItem.Count; i++)
        {
            string type = p.Type == "cupcake" ? p.Type : "cake";

            string path = "Textures/PastryChef/PreviewIcons/" + type + "/" + requiredItem[i].Category + "/sd/";

            if (type != "cupcake")
            {
                path += p.ItemsList[3].Id;
                path += "/";
            }


            path += requiredItem[i].IconName;

            if (type != "cupcake")
            {
                path += "_SD";
            }

            requirements[i] = NGUITools.AddChild(requirementGrid.gameObject, ingredientTemplate);

            requirements[i].name = "Requirement " + i;


            UITexture texture = requirements[i].GetComponent<UITexture>();
            texture.mainTexture = IngredientTextureLoader.GetItemTexture(requiredItem[i], true, p.Type != "cupcake", p.ItemsList[3].Id);

            cs[i] = requirements[i].GetComponent<IngredientPreviewScript>().Init(p, i);
        }

        requirementGrid.Reposition();

        // A completed product's popup has its collider disabled, so OnClick no longer fires for
        // it.
        if (product.Completed)
            GetComponent<Collider>().enabled = false;

        string path2 = "Textures/PastryChef/";

        if (p.Type == "cupcake")
        {
            path2 += "CupCakeItems/FinalCupCakes/";
        }
        else
        {
            path2 += "Cake_Items/FinalCakes/";
        }

        // For a cake this gives Textures/PastryChef/Cake_Items/FinalCakes/ followed by the display
        // name.
        path2 += product.DisplayName;

        heroPreview.GetComponent<UITexture>().mainTexture = (Texture)Singleton<AssetManager>.Instance.GetAssetFromBundle(path2);

        // ToFulfill plays only when at least one ingredient is still in the NONE state; with all
        // chosen the popup stays silent.
        bool anyIngredientUnchosen = false;
        for (int i = 0; i < cs.Length; i++)
        {
            if (cs[i] == IngredientPreviewScript.ChoiceState.NONE)
            {
                anyIngredientUnchosen = true;
            }
        }

        if (anyIngredientUnchosen)
        {
            Singleton<SoundManager>.Instance.PlayVO(VONames.ToFulfill);
        }
    }

    /// <summary>
    /// Initializes the popup's own child ProductView, then the shared Initialize; the bake button
    /// is set on every call, even when the guard makes Initialize return early.
    /// </summary>
    public void Initialize(Product p, bool showBakeButton=true)
    {
        bakeButton.SetActive(showBakeButton);
        ProductView  view = GetComponentInChildren<ProductView>();
        view.Init(p, false, 0.6f);
        Initialize(p, view);
    }

    public void PressedTheButton(GameObject obj)
    {
        Singleton<GameSessionManager>.Instance.StartSession(product);
        Singleton<SoundManager>.Instance.StopAudio();
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.GeneralCompletionFX);

        // FirstRun equal to 1 tags the play as first-time; any other value, including the 0
        // PlayerPrefs returns for a missing key, counts as regular.
        if (PlayerPrefs.GetInt("FirstRun") == 1)
        {
            Analytics.KontagentDictionaryTracker("Funnel", "play", null, "First_time_play");
        }
        else
        {
            Analytics.KontagentDictionaryTracker("Funnel", "play", null, "Regular_play");
        }

        // Tutorial products send an extra start_ funnel event carrying the tutorial label.
        if (product.DisplayName.Contains("TutorialCake") || product.DisplayName.Contains("TutorialCupcake"))
        {
            if (PlayerPrefs.GetInt("FirstRun") == 1)
            {
                Analytics.KontagentDictionaryTracker("Funnel", "start_" + product.DisplayName, null, "First_time_play", "tutorial");
            }
            else
            {
                Analytics.KontagentDictionaryTracker("Funnel", "start_" + product.DisplayName, null, "Regular_play", "tutorial");
            }
        }

        PastryCareerPageTransition pastry = GameObject.FindObjectOfType<PastryCareerPageTransition>();

        // Free play reports the PastryMania scene and the time since timeSceneStarted; otherwise
        // the job select scene and the SceneTimer value.
        if (pastry.isFreePlay)
        {
            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_level_started(product.DisplayName, "Free Play", "PastryChef", product.Type);

            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_enter(SceneNames.BakingScene, SceneNames.PastryMania);

            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_exit(SceneNames.BakingScene, SceneNames.PastryMania, Time.time - pastry.timeSceneStarted);
        }
        else
        {
            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_level_started(product.DisplayName, "Regular", "PastryChef", product.Type);

            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_enter(SceneNames.BakingScene, SceneNames.BakingJobSelect);

            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_exit(SceneNames.BakingScene, SceneNames.BakingJobSelect, SceneTimer.instance.GetTimer());
        }
        
        BufferSceneController.Instance().LoadSceneWithBuffer(SceneNames.BakingScene);

        // Disabling the clicked collider stops the same button from starting a second session
        // while the scene loads.
        obj.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Destroys the GameObject of each non-null entry in textures, then drops the array.
    /// </summary>
    void OnDestroy()
    {
        if (textures == null)
            return;

        for (int i = 0; i < textures.Length; i++)
        {
            if (textures[i] == null)
                continue;
            Destroy(textures[i].gameObject);
            textures[i] = null;
        }
        textures = null;
    }

    private void SetCustomerSprite(string custName)
    {
        if (customerViewSprite != null)
        {
            string textureName = string.Empty;
            // The last atlas sprite whose name contains custName wins; if none does, spriteName is
            // set to an empty string.
            List<UISpriteData> spriteNames = customerViewSprite.atlas.spriteList;
            for (int i = 0; i < spriteNames.Count; i++)
            {
                if (spriteNames[i].name.Contains(custName))
                {
                    textureName = spriteNames[i].name;
                }
            }
            customerViewSprite.spriteName = textureName;
        }
    }

    void OnClick()
    {
        // When the popup is only a recipe view with no bake button, a click on it goes to the
        // menu's cancel button.
        if (!bakeButton.activeSelf)
        {
            MenuController mc = GetComponent<MenuController>();
            mc.ButtonPressed("CancelMenuButton");
        }
    }
}
