/*
 * Runs the decorating phase for a cake or cupcake, from fondant and frosting choice through
 * spreading and, for cupcakes, a dip. InitiateSequence subscribes to tool picks, sets the tier
 * count from the product type, and starts either the fondant dialog for cakes or the frosting
 * picker for cupcakes. FondantDialogueShow names DisplayFrostingSelection as the fondant
 * selector's end message. SelectFrosting and UserSelectedToolsHandler then show the frosting and
 * tool for the current tier, and FrostingLayerSpread moves currentCakeTier on until it passes
 * cakeTiers and the phase ends. Cupcakes make one pass and then go to the dip picker, where
 * SelectDip ends the phase. The Set...Texture methods map the session's ingredient choices onto
 * bundle asset names.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The tier lists are indexed by currentCakeTier - 1, so each needs at least cakeTiers entries;
/// cakefrostings also needs two entries for the 4:3 adjustment in InitiateSequence.
/// </summary>
public class FrostingSequence : CSMonoBehaviour
{
    //Game Objects
    public GameObject background;
    /// <summary>
    /// The first SelectFrosting call sets this. While it is false, SelectFrosting asks for a tool
    /// instead of showing the frosting directly.
    /// </summary>
    public bool frostingToolSelected;
    public GameObject cakestand;
    public GameObject cupcakestand;
    public List<GameObject> caketierObjects;
    public GameObject cupcake;
    public GameObject cupcakeFrosting;
    public GameObject cupcakeLinerFront;
    public GameObject cupcakeLinerBack;
    public GameObject cupcakeDip;
    /// <summary>
    /// One draggable object is the spatula for cupcakes and for every cake tier. It also becomes
    /// the frosting bag once its texture is swapped to frostingBag.
    /// </summary>
    public GameObject cupcakeSpatula;
    public Texture frostingBag;
    public Vector3 cupcakeSpatulaStartPosition;
    public GameObject cupcakefrostingPaintings;

    public List<GameObject> cakefondantObjects;

    public List<GameObject> cakefrostingPainters;
    public List<GameObject> cakefrostingSpatulas;
    public List<GameObject> cakefrostings;

    public UIPanel screenGrabPanel;
    public UIPanel defaultPanel;

    //Private bools
    private bool hasCreatedList = false;

    public GameObject scroll;
    public SideSelectionDialogCakeFondant_v2 scrollSelect;

    //Integers
    public int cakeTiers = 1;
    /// <summary>
    /// One-based index of the tier being decorated; list lookups subtract one. FrostingLayerSpread
    /// increments it. Once it exceeds cakeTiers, FondantDialogueShow ends the phase and
    /// DisplayFrostingSelection does nothing.
    /// </summary>
    public int currentCakeTier = 1;

    void Start()
    {
        Debug.Log("FrostingSequence started");
    }

	public void InitAndSetReferences() {
        // Finds the menu by tag and takes the fondant selector from its UIController.
        // FondantDialogueShow uses scrollSelect only when scroll was found, so this must run first
        // for the fondant dialog to appear.
        scroll = GameObject.FindGameObjectWithTag("UIPanelMenu");
        scrollSelect = scroll.GetComponent<UIController>().fondantSelector.GetComponent<SideSelectionDialogCakeFondant_v2>();
    }
	
	public void InitiateSequence()
	{
        // Tool picks posted as UserSelectedTool events reach UserSelectedToolsHandler once this
        // subscription is made.
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.UserSelectedTool, this, UserSelectedToolsHandler);

        // Only the exact strings "cake1" to "cake3" choose a tier count. Cupcake types and any
        // other value fall to the default of one tier.
        switch (GameSessionManager.Instance.currentProduct.Type)
        {
            case("cake1"):
            {
                cakeTiers = 1;
                break;
            }
            case("cake2"):
            {
                cakeTiers = 2;
                break;
            }
            case("cake3"):
            {
                cakeTiers = 3;
                break;
            }
            default:
            {
                cakeTiers = 1;
                break;
            }
        }

        ResolutionManager.CSAspectRatio ar = ResolutionManager.CurrentAspectRatio();

        // On 4:3 screens the first frosting layer moves to y = -43.29 and the second to x = 5.31,
        // y = 41.36; their other coordinates are kept.
        if (ar == ResolutionManager.CSAspectRatio.FourByThree)
        {
            cakefrostings[0].transform.localPosition = new Vector3(cakefrostings[0].transform.localPosition.x,
                                                                   -43.29f,
                                                                   cakefrostings[0].transform.localPosition.z);

            cakefrostings[1].transform.localPosition = new Vector3(5.31f,
                                                                   41.36f,
                                                                   cakefrostings[1].transform.localPosition.z);
        }

        background = GameObject.Find("backgroundBack");
        // The resolution type appears twice, as folder and as suffix: for a type R the path is
        // Textures/PastryChef/backgrounds/R/Kitchen_Background_Decorate_R.
        background.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/PastryChef/backgrounds/" + 
                                                                                            ResolutionManager.CurrentResolutionType().ToString() + 
                                                                                            "/Kitchen_Background_Decorate_" + 
                                                                                            ResolutionManager.CurrentResolutionType().ToString());

        // Fades the decorate background to full alpha over one second while the alternate
        // background fades to zero, cross-fading the two.
        TweenAlpha.Begin(background, 1f, 1f);
        TweenAlpha.Begin(GameObject.Find("backgroundBackAlternate"), 1f, 0f);
        // Any type containing "cupcake" goes straight to the frosting picker; every other type
        // starts with the fondant dialog for tier one.
        if (GameSessionManager.Instance.currentProduct.Type.Contains("cupcake"))
        {
            cupcakestand.SetActive(true);
            cupcake.SetActive(true);
            cupcakeLinerFront.SetActive(true);
            cupcakeLinerBack.SetActive(true);
            DisplayFrostingSelection();
        }
        else
        {
            cakestand.SetActive(true);
            FondantDialogueShow();    
        }
	}
    
    /// <summary>
    /// Copies the spatula's current local position into cupcakeSpatulaStartPosition.
    /// </summary>
    void FindSpatulaPosition()
    {
        cupcakeSpatulaStartPosition = cupcakeSpatula.transform.localPosition;
    }

    /// <summary>
    /// The "tool" entry, cast to PastryTools, chooses spatula or frosting bag. Either way, the
    /// frosting for the cupcake or the current cake tier is shown along with the draggable tool.
    /// SelectToolsCompleted is posted at the end even when the dictionary has no tool key.
    /// </summary>
    void UserSelectedToolsHandler(Dictionary<string, object> parms)
    {
        if (parms.ContainsKey("tool"))
        {
            if ((PastryTools)parms["tool"] == PastryTools.Spatula)
            {
                if (GameSessionManager.Instance.currentProduct.Type.Contains("cupcake"))
                {
                    cupcakefrostingPaintings.SetActive(true);
                    cupcakeSpatula.SetActive(true);
                    // The spatula is set 256 wide and unrotated, mirrored horizontally against
                    // this object's x scale, and placed at y = -130. That spot is then stored as
                    // the drag object's startPosition.
                    cupcakeSpatula.GetComponent<UITexture>().width = 256;
                    cupcakeSpatula.transform.eulerAngles = Vector3.zero;
                    cupcakeSpatula.transform.localScale = new Vector3(this.transform.localScale.x * -1f, this.transform.localScale.y, this.transform.localScale.z);;
                    cupcakeSpatula.transform.localPosition = new Vector3(cupcakeSpatula.transform.localPosition.x, -130.0f, cupcakeSpatula.transform.localPosition.z); 
                    cupcakeSpatula.GetComponent<SnappableDragObject>().startPosition = cupcakeSpatula.transform.localPosition;
                    // Moves the tool's first child to x = 100 inside the tool, keeping its y and
                    // z.
                    cupcakeSpatula.transform.GetChild(0).transform.localPosition = new Vector3(100.0f, cupcakeSpatula.transform.GetChild(0).transform.localPosition.y, cupcakeSpatula.transform.GetChild(0).transform.localPosition.z);
                    cupcakeSpatula.GetComponent<SnappableDragObject>().StartCoroutine("Show");
                    cupcakeFrosting.SetActive(true);
                    SetCupcakeFrostingTexture(cupcakeFrosting);
                }
                else
                {
                    // In the cake branch, only the current tier's painter and frosting layer are
                    // enabled; for example, tier 2 uses index 1.
                    cakefrostingPainters[currentCakeTier - 1].SetActive(true);
                    SetFrostingTexture(cakefrostings[currentCakeTier - 1]);
                    cakefrostings[currentCakeTier - 1].SetActive(true);
                    cupcakeSpatula.SetActive(true);
                    cupcakeSpatula.GetComponent<SnappableDragObject>().StartCoroutine("Show");
                }
            }
            else if ((PastryTools)parms["tool"] == PastryTools.FrostingBag)
            {
                // The bag reuses the spatula object: its texture is swapped, its width is halved
                // to 128, and its box collider is set to follow the texture size.
                cupcakeSpatula.GetComponent<UITexture>().mainTexture = frostingBag;
                cupcakeSpatula.GetComponent<UITexture>().width = 128;
                cupcakeSpatula.transform.eulerAngles = Vector3.zero;
                cupcakeSpatula.transform.localScale = new Vector3(this.transform.localScale.x * -1f, this.transform.localScale.y, this.transform.localScale.z);;
                cupcakeSpatula.transform.localPosition = new Vector3(cupcakeSpatula.transform.localPosition.x, -130.0f, cupcakeSpatula.transform.localPosition.z); 
                cupcakeSpatula.GetComponent<SnappableDragObject>().startPosition = cupcakeSpatula.transform.localPosition;
                cupcakeSpatula.transform.GetChild(0).transform.localPosition = new Vector3(100.0f, cupcakeSpatula.transform.GetChild(0).transform.localPosition.y, cupcakeSpatula.transform.GetChild(0).transform.localPosition.z);
                cupcakeSpatula.GetComponent<UITexture>().autoResizeBoxCollider = true;
                
                // Each pass through this branch doubles every cake painter's brush size and the
                // cupcake painter's too. Two bag picks therefore leave a brush four times its
                // starting size.
                foreach (GameObject painter in cakefrostingPainters)
                    painter.GetComponent<FrostingSpreader>().brushSize *= 2;

                cupcakefrostingPaintings.GetComponent<FrostingSpreader>().brushSize *= 2;

                // After the brush change, the same show steps as the spatula branch run for the
                // cupcake or the current cake tier.
                if (GameSessionManager.Instance.currentProduct.Type.Contains("cupcake"))
                {
                    cupcakefrostingPaintings.SetActive(true);
                    cupcakeSpatula.SetActive(true);
                    cupcakeSpatula.GetComponent<SnappableDragObject>().StartCoroutine("Show");
                    cupcakeFrosting.SetActive(true);
                    SetCupcakeFrostingTexture(cupcakeFrosting);
                }
                else
                {
                    cakefrostingPainters[currentCakeTier - 1].SetActive(true);
                    SetFrostingTexture(cakefrostings[currentCakeTier - 1]);
                    cakefrostings[currentCakeTier - 1].SetActive(true);
                    cupcakeSpatula.SetActive(true);
                    cupcakeSpatula.GetComponent<SnappableDragObject>().StartCoroutine("Show");
                }
            }
        }

        NotificationCenter.Instance.PostEvent(NotificationNames.SelectToolsCompleted, this, null);
    }
	
	public void DisplayFrostingSelection()
	{
        // Does nothing once currentCakeTier passes cakeTiers, for example a one-tier cake at tier
        // 2.
        if (currentCakeTier <= cakeTiers)
        {
            GameObject uiPanel = GameObject.Find("UIPanel");

            if (uiPanel != null)
            {
                uiPanel.GetComponent<UIController>().scrollableSelector.SetActive(true);
                RecipeDisplayCheck.CheckRecipe(GameSessionManager.Instance.currentProduct, IngredientCatalog.IngredientType.FROSTING);

                UIController uiCon = uiPanel.GetComponent<UIController>();
                GenericScrollableSelector scrollableSelectorGrid = uiCon.scrollableSelector.GetComponent<GenericScrollableSelector>();

                if (GameSessionManager.Instance.currentProduct.Type.Contains("cupcake"))
                {
                    uiCon.gridCupCakeFrosting.SetActive(true);
                    uiCon.gridCakeFrosting.SetActive(false);
                    if (!hasCreatedList)
                    {
                        // Cupcake frostings are the FROSTING ingredients whose id contains "Cup",
                        // and the cake branch takes the rest, so each ingredient lands in exactly
                        // one grid. The list is passed through SortByUnlocked before the grid is
                        // built.
                        List<Ingredient> cupFrostings = IngredientCatalog.Instance.FindAll(x => x.Id.Contains("Cup"), IngredientCatalog.IngredientType.FROSTING);
                        
                        cupFrostings = IngredientLockController.SortByUnlocked(cupFrostings);
                        scrollableSelectorGrid.InitGrid(cupFrostings, uiCon.gridCupCakeFrosting.GetComponent<UIGrid>());
                        hasCreatedList = true;
                    }
                    scrollableSelectorGrid.Show();
                }
                else
                {
                    uiCon.gridCakeFrosting.SetActive(true);
                    uiCon.gridCupCakeFrosting.SetActive(false);

                    if (!hasCreatedList)
                    {
                        List<Ingredient> cakeFrostings = IngredientCatalog.Instance.FindAll(x => !x.Id.Contains("Cup"), IngredientCatalog.IngredientType.FROSTING);
                        cakeFrostings = IngredientLockController.SortByUnlocked(cakeFrostings);
                        scrollableSelectorGrid.InitGrid(cakeFrostings, uiCon.gridCakeFrosting.GetComponent<UIGrid>());
                        hasCreatedList = true;
                    }
                    scrollableSelectorGrid.Show();
                }
            }
        }
	}
	
	/// <summary>
	/// Builds the dip picker. Each dip, after SortByUnlocked, gets a template child in the dip grid
	/// with its texture, name and lock state. The grid is then repositioned and the selector shown.
	/// Each call adds a new set of children.
	/// </summary>
	public void DisplayDipSelection()
	{
		
		GameObject uiPanel = GameObject.Find("UIPanel");

        if (uiPanel != null)
        {
            RecipeDisplayCheck.CheckRecipe(GameSessionManager.Instance.currentProduct, IngredientCatalog.IngredientType.DIP);
            
            uiPanel.GetComponent<UIController>().scrollableSelector.SetActive(true);
            GameObject cupcakeDipPrefab = (GameObject) Resources.Load("Prefabs/PastryChef/pastryChef_dipTemplate");

            uiPanel.GetComponent<UIController>().gridCupCakeFrosting.SetActive(false);
            uiPanel.GetComponent<UIController>().gridCupCakeDip.SetActive(true);
            List<Ingredient> allDips = IngredientCatalog.Instance.GetAllIngredientsOfType(IngredientCatalog.IngredientType.DIP);

                allDips = IngredientLockController.SortByUnlocked(allDips);
            foreach (Ingredient dip in allDips)
            {
                string itemId = dip.Iap;

                GameObject newDip = NGUITools.AddChild(uiPanel.GetComponent<UIController>().gridCupCakeDip, cupcakeDipPrefab);

                // The thumbnail path is DipDir + file name + "_" + resolution type, the same
                // suffix scheme as the other texture lookups.
                string filePath = IngredientTextureLoader.DipDir + 
                                    dip.FileName +
                                    "_" + ResolutionManager.CurrentResolutionType().ToString();

                newDip.GetComponent<UITexture>().mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle(filePath);
                newDip.GetComponent<DipSelection>().itemName = dip.ReferenceName;

                // CheckLock receives the selector's scroll view together with the ingredient and
                // its new child.
                UIScrollView scrollableSelectorScrollView = uiPanel.GetComponent<UIController>().scrollableSelector.GetComponent<GenericScrollableSelector>().scrollView;

                newDip.GetComponent<IngredientLockController>().CheckLock(dip, newDip, scrollableSelectorScrollView);
            }

            // Lays out the children that were just added before the selector is shown.
            uiPanel.GetComponent<UIController>().gridCupCakeDip.GetComponent<UIGrid>().Reposition();
            uiPanel.GetComponent<UIController>().scrollableSelector.GetComponent<GenericScrollableSelector>().Show();            
        }
	}
	
	public void PopulateDipSelection()
	{
	}
	
	/// <summary>
	/// Coroutine that shows the frosting for the current tier. It clears the alternate background
	/// texture, waits 3.9 s while the tutorial fireworks show, and sets the tool's after-release
	/// callback name to ReActivateObject. The first call only posts SelectTools with Type
	/// "frosting" and marks the tool as chosen. Later calls show the painter, frosting and tool
	/// directly.
	/// </summary>
	public IEnumerator SelectFrosting()
	{
        background.transform.parent.FindChild("backgroundBackAlternate").gameObject.GetComponent<UITexture>().mainTexture = null;
        GameObject tut = GameObject.Find("TutorialManager");

        // The wait applies only when a TutorialManager exists and its fireworks object is active.
        if (tut != null && tut.GetComponent<TutorialManager>().fireWorksObject.activeSelf)
        {
            yield return new WaitForSeconds(3.9f);
        }

        cupcakeSpatula.GetComponent<SnappableDragObject>().functionToCallAfter = "ReActivateObject";
		if (GameSessionManager.Instance.currentProduct.Type.Contains("cupcake"))
        {
            if (!frostingToolSelected)
            {
                frostingToolSelected = true;

                Dictionary<string, object> parms = new Dictionary<string, object>() { { "Type", "frosting" } };
                NotificationCenter.Instance.PostEvent(NotificationNames.SelectTools, this, parms);
            }
            else
            {
                cupcakefrostingPaintings.SetActive(true);

                // The one-second pause falls after the painting layer is enabled and before the
                // spatula appears.
                yield return new WaitForSeconds(1f);

                cupcakeSpatula.SetActive(true);
                cupcakeSpatula.GetComponent<SnappableDragObject>().StartCoroutine("Show");
                cupcakeFrosting.SetActive(true);
                SetCupcakeFrostingTexture(cupcakeFrosting);
            }
		}
		else
        {
            if (!frostingToolSelected)
            {
                frostingToolSelected = true;

                Dictionary<string, object> parms = new Dictionary<string, object>() { { "Type", "frosting" } };
                NotificationCenter.Instance.PostEvent(NotificationNames.SelectTools, this, parms);
            }
            else
            {
                // For a cake, the painter and frosting texture are set up first; the frosting
                // layer and tool appear after the one-second wait.
                cakefrostingPainters[currentCakeTier - 1].SetActive(true);
                SetFrostingTexture(cakefrostings[currentCakeTier - 1]);

                yield return new WaitForSeconds(1f);
                
                cakefrostings[currentCakeTier - 1].SetActive(true);
                cupcakeSpatula.SetActive(true);
                cupcakeSpatula.GetComponent<SnappableDragObject>().StartCoroutine("Show");
            }
		}
		
	}
	
	/// <summary>
	/// Applies the chosen dip texture, shows the dip and ends the phase, which closes the cupcake
	/// path.
	/// </summary>
	public void SelectDip()
	{
        SetCupcakeDipTexture(cupcakeDip);
        cupcakeDip.SetActive(true);
		GameSessionManager.Instance.EndPhase();
		
	}

    /// <summary>
    /// Picks the last choice containing "Flavor" and the last containing "CakePan" and maps them to
    /// asset name parts. For Flavor_Lemon with CakePan_Round, the asset is CakeFlavorDir +
    /// "LemonRoundCake_" + resolution type.
    /// </summary>
    public void SetCakeTexture(GameObject cakeTierObject)
    {
        string flavorString = string.Empty;
        string cakePanString = string.Empty;

        foreach (string item in GameSessionManager.Instance.currentProductItemChoices)
        {
            if (item.Contains("Flavor"))
                flavorString = item;

            if (item.Contains("CakePan"))
                cakePanString = item;
        }

        // When a choice is missing, a default (chocolate flavor, heart pan) is added through
        // AddKeyIngredient and the method starts over, so the lookup reruns on the updated
        // choices.
        if (flavorString == string.Empty)
        {
            GameSessionManager.Instance.AddKeyIngredient("Flavor_Chocolate");
            SetCakeTexture(cakeTierObject);
            return;
        }

        if (cakePanString == string.Empty)
        {
            GameSessionManager.Instance.AddKeyIngredient("CakePan_Heart");
            SetCakeTexture(cakeTierObject);
            return;
        }

        // Only exact matches are renamed; a flavor or pan outside these lists keeps its full
        // choice string in the asset name.
        if (flavorString == "Flavor_Blueberry")
        {
            flavorString = "BlueBerry";
        }
        else if (flavorString == "Flavor_Chocolate")
        {
            flavorString = "Chocolate";
        }
        else if (flavorString == "Flavor_Lemon")
        {
            flavorString = "Lemon";
        }
        else if (flavorString == "Flavor_Orange")
        {
            flavorString = "Orange";
        }
        else if (flavorString == "Flavor_Strawberry")
        {
            flavorString = "Strawberry";
        }
        else if (flavorString == "Flavor_Vanilla")
        {
            flavorString = "Vanilla";
        }

        if (cakePanString == "CakePan_Heart")
        {
            cakePanString = "HeartCake";
        }
        else if (cakePanString == "CakePan_Round")
        {
            cakePanString = "RoundCake";
        }
        else if (cakePanString == "CakePan_Square")
        {
            cakePanString = "SquareCake";
        }

        // String concatenation formats the resolution enum the same way the explicit ToString
        // calls do elsewhere.
        cakeTierObject.GetComponent<UITexture>().mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle(
            IngredientTextureLoader.CakeFlavorDir +
            flavorString + cakePanString + "_" +
            ResolutionManager.CurrentResolutionType());
    }
    
    /// <summary>
    /// Uses the same scheme for a tier's frosting, reading choices containing "CakeFrosting" and
    /// "CakePan" and defaulting to blueberry frosting and a heart pan. Pans map to bare shape names
    /// here, so white frosting on a square pan gives CakeFrostingDir + "FrostingVanillaSquare_" +
    /// resolution type.
    /// </summary>
    public void SetFrostingTexture(GameObject frostingTierObject)
    {
        string frostingString = string.Empty;
        string cakePanString = string.Empty;
        
        foreach (string item in GameSessionManager.Instance.currentProductItemChoices)
        {
            if (item.Contains("CakeFrosting"))
                frostingString = item;
            
            if (item.Contains("CakePan"))
                cakePanString = item;
        }
        
        if (frostingString == string.Empty)
        {
            GameSessionManager.Instance.AddKeyIngredient(PastryChefStrings.CakeFrosting_Blueberry);
            SetFrostingTexture(frostingTierObject);
            return;
        }

        if (cakePanString == string.Empty)
        {
            GameSessionManager.Instance.AddKeyIngredient("CakePan_Heart");
            SetFrostingTexture(frostingTierObject);
            return;
        }
        
        // CakeFrosting_White maps to the vanilla asset name, and the doily frostings drop the
        // "Frosting" prefix.
        if (frostingString == PastryChefStrings.CakeFrosting_Blueberry)
        {
            frostingString = "FrostingBlueberry";
        }
        else if (frostingString == PastryChefStrings.CakeFrosting_Chocolate)
        {
            frostingString = "FrostingChocolate";
        }
        else if (frostingString == PastryChefStrings.CakeFrosting_Doilie)
        {
            frostingString = "Doilie";
        }
        else if (frostingString == PastryChefStrings.CakeFrosting_DoiliePink)
        {
            frostingString = "DoiliePink";
        }
        else if (frostingString == PastryChefStrings.CakeFrosting_Pink)
        {
            frostingString = "FrostingPink";
        }
        else if (frostingString == PastryChefStrings.CakeFrosting_White)
        {
            frostingString = "FrostingVanilla";
        }
        else if (frostingString == PastryChefStrings.CakeFrosting_Snow)
        {
            frostingString = "FrostingSnow";
        }
        
        if (cakePanString == "CakePan_Heart")
        {
            cakePanString = "Heart";
        }
        else if (cakePanString == "CakePan_Round")
        {
            cakePanString = "Round";
        }
        else if (cakePanString == "CakePan_Square")
        {
            cakePanString = "Square";
        }
        
        frostingTierObject.GetComponent<UITexture>().mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle(
            IngredientTextureLoader.CakeFrostingDir +
            frostingString + cakePanString + "_" +
            ResolutionManager.CurrentResolutionType());
    }
    
    /// <summary>
    /// Cupcake frosting needs only the frosting choice and defaults to buttercream. The name has no
    /// pan part, for example CupCakeFrostingDir + "FrostingLemon_" + resolution type.
    /// </summary>
    public void SetCupcakeFrostingTexture(GameObject frostingObject)
    {
        string frostingString = string.Empty;
        
        foreach (string item in GameSessionManager.Instance.currentProductItemChoices)
        {
            if (item.Contains("CupcakeFrosting"))
                frostingString = item;
        }
        
        if (frostingString == string.Empty)
        {
            GameSessionManager.Instance.AddKeyIngredient(PastryChefStrings.CupcakeFrosting_Buttercream);
            SetCupcakeFrostingTexture(frostingObject);
            return;
        }
        if (frostingString == PastryChefStrings.CupcakeFrosting_Blueberry)
        {
            frostingString = "FrostingBlueberry";
        }
        else if (frostingString == PastryChefStrings.CupcakeFrosting_Buttercream)
        {
            frostingString = "FrostingButtercream";
        }
        else if (frostingString == PastryChefStrings.CupcakeFrosting_Chocolate)
        {
            frostingString = "FrostingChocolate";
        }
        else if (frostingString == PastryChefStrings.CupcakeFrosting_Lemon)
        {
            frostingString = "FrostingLemon";
        }
        else if (frostingString == PastryChefStrings.CupcakeFrosting_Orange)
        {
            frostingString = "FrostingOrange";
        }
        else if (frostingString == PastryChefStrings.CupcakeFrosting_Strawberry)
        {
            frostingString = "FrostingStrawberry";
        }
        else if (frostingString == PastryChefStrings.CupcakeFrosting_Vanilla)
        {
            frostingString = "FrostingVanilla";
        }
        else if (frostingString == PastryChefStrings.CupcakeFrosting_DualFlavors)
        {
            frostingString = "FrostingDualFlavors";
        }
        
        frostingObject.GetComponent<UITexture>().mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle(
            IngredientTextureLoader.CupCakeFrostingDir +
            frostingString + "_" +
            ResolutionManager.CurrentResolutionType());
    }
    
    /// <summary>
    /// Reads the last choice containing "CupcakeDips" and defaults to caramel. Berry becomes
    /// "BerryDipped", giving DipDir + "BerryDipped_" + resolution type.
    /// </summary>
    public void SetCupcakeDipTexture(GameObject dipObject)
    {
        string dipString = string.Empty;

        foreach (string item in GameSessionManager.Instance.currentProductItemChoices)
        {
            if (item.Contains("CupcakeDips"))
                dipString = item;
        }

        if (dipString == string.Empty)
        {
            GameSessionManager.Instance.AddKeyIngredient(PastryChefStrings.CupcakeDips_Caramel);
            SetCupcakeDipTexture(dipObject);
            return;
        }

        if (dipString == PastryChefStrings.CupcakeDips_Berry)
        {
            dipString = "BerryDipped";
        }
        else if (dipString == PastryChefStrings.CupcakeDips_Caramel)
        {
            dipString = "CaramelDipped";
        }
        else if (dipString == PastryChefStrings.CupcakeDips_Chocolate)
        {
            dipString = "ChocolateDipped";
        }
        else if (dipString == PastryChefStrings.CupcakeDips_Lemon)
        {
            dipString = "LemonDipped";
        }
        else if (dipString == PastryChefStrings.CupcakeDips_Orange)
        {
            dipString = "OrangeDipped";
        }
        else if (dipString == PastryChefStrings.CupcakeDips_Strawberry)
        {
            dipString = "StrawberryDipped";
        }

        dipObject.GetComponent<UITexture>().mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle(
            IngredientTextureLoader.DipDir + dipString + "_" + 
            ResolutionManager.CurrentResolutionType());
    }

    
    /// <summary>
    /// Finishes the current layer. The tool's callback name becomes DeActivateObject, replacing the
    /// ReActivateObject set by SelectFrosting, and the tool is force-released. The painter is
    /// disabled and the tier advances. Cupcakes then open the dip picker; cakes go back to
    /// FondantDialogueShow for the next tier or the end of the phase.
    /// </summary>
    public void FrostingLayerSpread()
    {
        if (GameSessionManager.Instance.currentProduct.Type.Contains("cupcake"))
        {
            cupcakeSpatula.GetComponent<SnappableDragObject>().functionToCallAfter = "DeActivateObject";
            cupcakeSpatula.GetComponent<SnappableDragObject>().ForcedRelease();    
            cupcakefrostingPaintings.SetActive(false);
            // A cupcake has one tier, so this moves currentCakeTier to 2 and later
            // DisplayFrostingSelection calls show nothing.
            currentCakeTier += 1;
            DisplayDipSelection();
        }
        else
        {
            cupcakeSpatula.GetComponent<SnappableDragObject>().functionToCallAfter = "DeActivateObject";
            cupcakeSpatula.GetComponent<SnappableDragObject>().ForcedRelease();
            cakefrostingPainters[currentCakeTier - 1].SetActive(false);
            currentCakeTier += 1;
            FondantDialogueShow();
        }

        GameSessionManager.Instance.skipFireworks = false;
    }

    /// <summary>
    /// For a tier still to decorate, this sets and shows the tier's cake texture and fondant and
    /// opens the fondant selector, with DisplayFrostingSelection and this object named as its end
    /// message. Once every tier is done, it ends the phase instead.
    /// </summary>
    public void FondantDialogueShow()
    {
        if (currentCakeTier <= cakeTiers)
        {
            SetCakeTexture(caketierObjects[currentCakeTier - 1]);
            caketierObjects[currentCakeTier - 1].SetActive(true);
            
    		// If InitAndSetReferences did not find the menu, the selector step is skipped, but the
    		// fondant object is still shown.
    		if (scroll != null)
    		{
    			scrollSelect.AwardAtEnd = "DisplayFrostingSelection";
    			scrollSelect.objectToMessage = this.gameObject;
    			scrollSelect.gameObject.SetActive(true);
    			scrollSelect.fondantObj = cakefondantObjects[currentCakeTier - 1];
    			scrollSelect.Show();
    		}
            cakefondantObjects[currentCakeTier - 1].SetActive(true);
        }
        else
        {
            GameSessionManager.Instance.EndPhase();
        }
    }
}
