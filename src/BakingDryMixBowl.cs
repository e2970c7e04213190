using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bowl for the dry phase that counts drops, grows its fill widget and drives the dry mix; a later
/// wet pass ends in the pan or liner selector instead of the phase end.
/// </summary>
public class BakingDryMixBowl : CSMonoBehaviour
{
    // This class coongtroles the MEE (very complex) mixing bowl

    public GameControllerV2 gameController;

    // Fill Size Object that changes with what it collects
    public GameObject dryFillobj;

    // Initial Color Objects
    public GameObject wetFillobj;
    public GameObject wetFillFlavorobj;

    // checks to see if its done Mixing
    public GameObject dryFillMixCoverobj;

    // Mixing spoon objects
    public GameObject mixingSpoon;
    public GameObject wetMixingSpoon;

    // Dry Mixing Effects
    public GameObject dryMixEffect;


    // Wet particle liquid batter
    public GameObject bluebatterpour;
    public GameObject brownbatterpour;
    public GameObject lemonbatterpour;
    public GameObject orangebatterpour;
    public GameObject redvelbatterpour;
    public GameObject pinkbatterpour;
    public GameObject normalbatterpour;
    

    // Counters at minimum 


    // Flour Count
    public int flourCount = 0;

    // Sugar Count
    public int sugarCount = 0;

    // Salt Count
    public int saltCount = 0;

    // Baking Soda Count
    public int dalviBexCount = 0;

    // to not allow repeat drops
    public bool isMixed;

    // to show we have some secret magic going on
    private bool isWetMixing = false;

    public GyroTilt pourGyro;

    public bool watchGyroDone = false;

    private bool mixingDoneEffect = false;

    // normal size
    private int dryFillMaxSize = 250;

    // empty size
    private int dryFillEmptySize = 105;

    // user select dry items
    public GameObject userSelectItemSpoon;
    public GameObject userSelectItemMixer;
    public GameObject userSelectItemWhisk;

    public bool skipMixing = false;
    
    // Use this for initialization
    private void Start()
    {
        // be empty to start
        dryFillobj.GetComponent<UIWidget>().height = dryFillEmptySize;

        // Every tool pick anywhere posts UserSelectedTool, so this handler runs for both dry and
        // wet mixing.
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.UserSelectedTool, this, UserSelectedToolsHandler);
    }


    private void UserSelectedToolsHandler(Dictionary<string, object> parms)
    {
        // A message without "tool" shows no tool but still posts SelectToolsCompleted below.
        if (parms.ContainsKey("tool"))
            if ((PastryTools)parms["tool"] == PastryTools.DrySpoon)
            {
                userSelectItemSpoon.SetActive(true);
                userSelectItemMixer.SetActive(false);
                userSelectItemWhisk.SetActive(false);
            }
            else if ((PastryTools)parms["tool"] == PastryTools.ElectricMixer)
            {
                userSelectItemSpoon.SetActive(false);
                userSelectItemMixer.SetActive(true);
                userSelectItemWhisk.SetActive(false);

                // In the wet pass the mixer takes over the whisk's fade targets and restarts its
                // mix count, so it drives the same wet sequence.
                if (isWetMixing) // Move to whisk only if were wet mixing
                {
                    userSelectItemMixer.GetComponent<InputHandler>().objectToFadeIn = userSelectItemWhisk.GetComponent<InputHandler>().objectToFadeIn;
                    userSelectItemMixer.GetComponent<InputHandler>().objectToFadeOut = userSelectItemWhisk.GetComponent<InputHandler>().objectToFadeOut;
                    userSelectItemMixer.GetComponent<InputHandler>().ResetMixing();
                }
            }
            else if ((PastryTools)parms["tool"] == PastryTools.Whisk)
            {
                userSelectItemSpoon.SetActive(false);
                userSelectItemMixer.SetActive(false);
                userSelectItemWhisk.SetActive(true);
            }

        // Posted for any tool value, including ones matched by no branch.
        NotificationCenter.Instance.PostEvent(NotificationNames.SelectToolsCompleted, this, null);
    }


    private void Update()
    {
        // SetAsideDryItems fires once when the gyro component turns itself off; clearing the flag
        // first keeps later frames from starting the move again.
        if (watchGyroDone && pourGyro.enabled == false)	// wait until we are done the gyroscope action
        {
			watchGyroDone = false;
			SetAsideDryItems();
        }
    }

    // helper functions

    // not used
    private void OnDrop(GameObject go)
    {
        // any object dropped in the center will count for scooping action
        BakingScooper bs = go.GetComponent<BakingScooper>();
        if (bs != null)
        {
        }
    }


    // Add works for both Dry and Wet

    // code for accepting a new dry ingrediant
    public bool AddToBowlAndCheck(string ingrediant)
    {

        // Played for every drop, flavour or dry, before any checks.
        Singleton<SoundManager>.Instance.PlayRandomEncouragement();

        // is this a flavor thats the same for all
        if (ingrediant.Contains("Flavor"))
        { 
            // set uo url for folders / file location
            string folderPath = "Textures/PastryChef/Supplies and Ingredients/" + ResolutionManager.CurrentResolutionType().ToString();

            // make sure we have not completed the ingredients
            // only one kind of flavor is allowed,so once when one flavor is added, then lock it down
            Singleton<GameSessionManager>.Instance.GameStateFlavorLockSelection();

            // The flavour lock runs before the flavour is recorded, so this first flavour is the
            // one that sticks.
            Singleton<GameSessionManager>.Instance.AddKeyIngredient(ingrediant);


            // add flavor ( fill ) to bowl

            if (ingrediant.Contains("Blueberry"))
            {
                // Resources.Load returns null for a missing file rather than throwing, so a wrong
                // name leaves an empty texture and this catch is not reached.
                try
                {
                    wetFillFlavorobj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(folderPath + "/BowlBlueberryBatter" + "_" + ResolutionManager.CurrentResolutionType().ToString());
                }
                catch
                {
                    Debug.LogError("No Flavor Texture FILE Found");
                }
            }
            else if (ingrediant.Contains("Chocolate"))
            {
                try
                {
                    wetFillFlavorobj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(folderPath + "/BowlChocolateBatter" + "_" + ResolutionManager.CurrentResolutionType().ToString());
                }
                catch
                {
                    Debug.LogError("No Flavor Texture FILE Found");
                }
            }
            else if (ingrediant.Contains("Lemon"))
            {
                try
                {
                    wetFillFlavorobj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(folderPath + "/BowlLemonBatter" + "_" + ResolutionManager.CurrentResolutionType().ToString());
                }
                catch
                {
                    Debug.LogError("No Flavor Texture FILE Found");
                }
            }
            else if (ingrediant.Contains("Orange"))
            {
                try
                {
                    wetFillFlavorobj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(folderPath + "/BowlOrangeBatter" + "_" + ResolutionManager.CurrentResolutionType().ToString());
                }
                catch
                {
                    Debug.LogError("No Flavor Texture FILE Found");
                }
            }
            else if (ingrediant.Contains("Strawberry"))
            {
                try
                {
                    wetFillFlavorobj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(folderPath + "/BowlStrawberryBatter" + "_" + ResolutionManager.CurrentResolutionType().ToString());
                }
                catch
                {
                    Debug.LogError("No Flavor Texture FILE Found");
                }
            }
            else if (ingrediant.Contains("Confetti"))
            {
                try
                {
                   wetFillFlavorobj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(folderPath + "/BowlConfettiBatter" + "_" + ResolutionManager.CurrentResolutionType().ToString());
                }
                catch
                {
                    Debug.LogError("No Flavor Texture FILE Found");
                }
            }
            else if (ingrediant.Contains("RedVelvet"))
            {
                try
                {
                   wetFillFlavorobj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(folderPath + "/BowlRedVelvetBatter" + "_" + ResolutionManager.CurrentResolutionType().ToString());
                }
                catch
                {
                    Debug.LogError("No Flavor Texture FILE Found");
                }
            }
            else if (ingrediant.Contains("Vanilla"))
            {
                // standard batter
                try
                {
                   // Vanilla uses the plain batter texture with no flavour word in its name.
                   wetFillFlavorobj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(folderPath + "/BowlBatter" + "_" + ResolutionManager.CurrentResolutionType().ToString());
                }
                catch
                {
                    Debug.LogError("No Flavor Texture FILE Found");
                }
            }
            else
            {
                // An unmatched flavour still returns true below, so the caller treats the drop as
                // done.
                Debug.LogError("No Flavor Texture Condition Found");
            }

            // Flavours end here, so they never grow the dry fill or start mixing.
            return true;
        }

        // True when the session reports this ingredient's required amount as met; the scooper then
        // leaves the screen.
        bool isLast = false;

        // DRY MEE Code
        isLast = Singleton<GameSessionManager>.Instance.AddIngredient(ingrediant.ToLower());

        // The fill grows for every dry drop, including ones past what the recipe needs.
        AddingDryToBowl();

        // skipMixing lets a setup finish the ingredients without starting the dry mix.
        if (Singleton<GameSessionManager>.Instance.IngredientCompleted() && !skipMixing)
        {
            StartMixingMode();
        }

        // Mixing may already have started by now; the caller still needs isLast for its own exit.
        return isLast;
    }

    // Animate and clean
    private void SetAsideDryItems()
    {
        // get localposition
        Vector3 tempPos = transform.parent.localPosition;

        // move the holder for the bowl, over by 1050, because if the width of the dry items bar,which 
        // also holds the bowl
        iTween.MoveTo(transform.parent.gameObject, iTween.Hash(
            "position", new Vector3(-1050f, tempPos.y, tempPos.z),
            "time", 1.25f,
            "delay", 0.55f,
            "islocal", true,
            "easeType", "easeInOutBack",
            "oncompletetarget", gameObject,
            "oncomplete", "CompletePhase"
            ));
    }

    // helper to bypass one sequence
    public void CompleteAndSkip()
    {
        // Skips the mix and goes straight to the exit move that ends the phase.
        SetAsideDryItems();
    }

    /// <summary>
    /// Called by name from the iTween move in SetAsideDryItems.
    /// </summary>
    private void CompletePhase()
    {

        Singleton<SoundManager>.Instance.PlayRandomEncouragement();
        Singleton<GameSessionManager>.Instance.EndPhase();
    }

    // Final Mix Cycle
    // Set up for Dry Mixing or Wet Mixing. Can New Callbacks to both. 
    public void StartMixingMode(bool isWet = false)
    {
        // Wet mixing ends in the pan selector rather than the phase end; isWetMixing picks the
        // branch in DoneMixing and OneMixCycle.
        if (isWet)
        {

            // All three tool previews hide until the player picks again through SelectTools.
            mixingSpoon.SetActive(true);  // show mixing spoon

            userSelectItemSpoon.SetActive(false);
            userSelectItemMixer.SetActive(false);
            userSelectItemWhisk.SetActive(false);

            // get the kind of function we need for a mixer
            Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    {"Type", "mixing" },
                };

            NotificationCenter.Instance.PostEvent(NotificationNames.SelectTools, this, parameters);

            // Set after posting SelectTools; a synchronous UserSelectedTool reply during the post
            // would still see false.
            isWetMixing = true;
        }
        else
        {
            // Both clips are requested one after the other; their overlap depends on the sound
            // manager.
            Singleton<SoundManager>.Instance.PlayVO(VONames.DryMixPhase);
            Singleton<SoundManager>.Instance.PlayVO(VONames.UseTheElectricMixer);
            Debug.Log(".");
			// Need to Determine what type of mixing we need to do

			dryFillMixCoverobj.SetActive (true);
			// start mmixing and kill the dry filler
			mixingSpoon.SetActive (true);  // show mixing spoon

            userSelectItemSpoon.SetActive(false);
            userSelectItemMixer.SetActive(false);
            userSelectItemWhisk.SetActive(false);

            // get the kind of function we need for a mixer
            Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    {"Type", "mixingDry" },
                };

            NotificationCenter.Instance.PostEvent(NotificationNames.SelectTools, this, parameters);
		}
    }

    /// <summary>
    /// Slides the bowl holder 220 right, relative to where it is now, so calling this twice moves
    /// it 440.
    /// </summary>
    private void ShowPanSelector()
    {
        // get localposition
        Vector3 tempPos = transform.parent.localPosition;

        // move the holder for the bowl, over by 220
        iTween.MoveTo(transform.parent.gameObject, iTween.Hash(
            "position", new Vector3(tempPos.x + 220f, tempPos.y, tempPos.z),
            "time", 1.25f,
            "delay", 0.55f,
            "islocal", true,
            "easeType", "easeInOutBack"
        ));


        // show the scrollable bar.
        GameObject uiPanel = GameObject.Find("UIPanel");

        // Without a UIPanel in the scene the bowl still moves but no selector appears.
        if (uiPanel != null)
        {
            RecipeDisplayCheck.CheckRecipe(Singleton<GameSessionManager>.Instance.currentProduct, IngredientCatalog.IngredientType.LINER);
            RecipeDisplayCheck.CheckRecipe(Singleton<GameSessionManager>.Instance.currentProduct, IngredientCatalog.IngredientType.PAN);

            UIController uiController = uiPanel.GetComponent<UIController>();
            uiController.scrollableSelector.SetActive(true);

            // arrange
            GenericScrollableSelector gss = uiController.scrollableSelector.GetComponent<GenericScrollableSelector>();

            // Any product type without "cupcake" gets cake pans; cupcakes get liners.
            if (!Singleton<GameSessionManager>.Instance.currentProduct.Type.Contains("cupcake"))    // is a CakePan
            {
                uiController.gridCake.SetActive(true);
                uiController.gridCupCake.SetActive(false);

                // the blue print bar

                List<Ingredient> ingList = IngredientCatalog.Instance.GetAllIngredientsOfType(IngredientCatalog.IngredientType.PAN);
                // Unlocked entries are sorted before the grid is built so they come first.
                ingList = IngredientLockController.SortByUnlocked(ingList);
                gss.InitGrid(ingList, uiController.gridCake.GetComponent<UIGrid>());
                gss.Show();

                Singleton<SoundManager>.Instance.PlayVO(VONames.CakePanPhase);
            }
            else    // cupcake
            {
                uiController.gridCupCake.SetActive(true);
                uiController.gridCake.SetActive(false);

                List<Ingredient> ingList = IngredientCatalog.Instance.GetAllIngredientsOfType(IngredientCatalog.IngredientType.LINER);
                ingList = IngredientLockController.SortByUnlocked(ingList);
                gss.InitGrid(ingList, uiController.gridCupCake.GetComponent<UIGrid>());
                gss.Show();

                Singleton<SoundManager>.Instance.PlayVO(VONames.CupcakeLinerPhase);
            }

            // The flavour grid is hidden in both branches so only one grid shows.
            uiController.gridFlavors.SetActive(false);
        }
    }

    // Named Callback / called by notifications/ to engage end phase from Animation / both Wet and Dry
    public void DoneMixing()
    {
        // Cleared so the encouragement in CompletedRequiredMixCycles can play again in the next
        // mix.
        mixingDoneEffect = false;

        // isWetMixing is cleared on the wet path so a later call takes the dry path.
        if (!isWetMixing)
        {
            mixingSpoon.SetActive(false);

            dryFillMixCoverobj.SetActive(false);

            // The dry path ends the phase through SetAsideDryItems and CompletePhase.
            SetAsideDryItems();
        }
        else if (isWetMixing)
        {
            mixingSpoon.SetActive(false);

            // come back to easy
            dryFillobj.SetActive(false);

            dryFillMixCoverobj.SetActive(false);

            Debug.Log("Done Wet Mixing");

            isWetMixing = false;
            // The wet path never calls EndPhase here; the pan or liner pick follows.
            ShowPanSelector();
        }
    }

    // Named Callback
    public void CompletedRequiredMixCycles()
    {
        Debug.Log("Completed Needed Mix Cycle");

        // Plays once per mix even if the required count is reported again.
        if (!mixingDoneEffect)
        {
            Singleton<SoundManager>.Instance.PlayRandomEncouragement(true);
            mixingDoneEffect = true;
        }
    }


    // Named Callback
    // One Revolution
    public void OneMixCycle()
    {
        Debug.Log("One Mix Cycle");
        if (!isWetMixing)
        {
            // Each dry revolution restarts the dust particles; wet revolutions show nothing here.
            dryMixEffect.SetActive(true);
            dryMixEffect.GetComponent<ParticleSystem>().Play();
        }
        else if (wetMixingSpoon.activeSelf)
        {
		}
    }

    // private Helpers

    private void AddingDryToBowl()
    {
        // this only matters up to Max - Finite
        if (dryFillMaxSize > dryFillobj.GetComponent<UIWidget>().height)
        {
            // Each drop adds 25: from the empty 105, six drops reach 255, which clamps to 250.
            int newSize = dryFillobj.GetComponent<UIWidget>().height + 25;

            // Only the clamped step chains AddDryFillCover, so the cover shows once the fill first
            // reaches full.
            if (newSize > dryFillMaxSize)
            {
                newSize = dryFillMaxSize;

                iTween.ValueTo(gameObject, iTween.Hash(
                    "from", (float)dryFillobj.GetComponent<UIWidget>().height,
                    "to", (float)newSize,
                    "time", 0.65f,
                    "islocal", true,
                    "easeType", "easeOutBack",
                    "onupdate", "changeFillScale",
                    "oncompletetarget", gameObject,
                    "oncomplete", "AddDryFillCover"
                ));
            }
            else
            {
                iTween.ValueTo(gameObject, iTween.Hash(
                    "from", (float)dryFillobj.GetComponent<UIWidget>().height,
                    "to", (float)newSize,
                    "time", 0.65f,
                    "islocal", true,
                    "easeType", "easeOutBack",
                    "onupdate", "changeFillScale"
                ));
            }
        }
    }

    /// <summary>
    /// Called by name from the iTween tween at full fill.
    /// </summary>
    private void AddDryFillCover()
    {
        dryFillMixCoverobj.SetActive(true);
    }

    /// <summary>
    /// iTween ValueTo callback; the float is cut to whole pixels for the widget height.
    /// </summary>
    private void changeFillScale(float newValue)
    {
        dryFillobj.GetComponent<UIWidget>().height = (int)newValue;
    }
}
