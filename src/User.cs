/*
 * Keeps the player's saved progress as a lazily created singleton, stored as JSON in
 * savedData.json under persistentDataPath. On first access, the constructor loads that file. If it
 * cannot be read, it writes a file built from defaults and reads it back. It then copies every
 * known key into the fields. Purchases, completions and progression change the in-memory state.
 * Only some of those methods call SaveUserData, which rebuilds and overwrites the whole file.
 * HasIAP is the single check that purchase gating relies on.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class User {
	private int stars;
	private int starsEarnedLastRound;
	private PastryTitle title;
	private int currProductListId;
    private List<string> tutorialComplete;

    /// <summary>
    /// completedProducts and completedScores are parallel lists. The score at index i belongs to
    /// the product ID at index i.
    /// </summary>
    private List<int>  completedProducts;
	private List<int>  completedScores;
	public int completedProductCounter;
	public int playedProductCounter; 

	private List<string> iapItems;
    /// <summary>
    /// Two counters. In this file, index 0 is bumped for cake and used for cupcake products, and
    /// index 1 is used for everything else. Both are capped at 4 and indexed into
    /// BundleNames.AllBundles.
    /// </summary>
    private int[] progressionScore;
    private List<bool> finishedProducts;
    private List<bool> finishedFreeplayProducts;
    private List<string> finishedSeasonal;

    protected static User instance;

    private User() 
    {
        stars = 0;
        starsEarnedLastRound = 0;
        currProductListId = 0;
        completedProductCounter = 0;
        playedProductCounter = 0;
        title = PastryTitle.BEGINNER;
        tutorialComplete = new List<string>();
        completedProducts = new List<int>();
		completedScores = new List<int>();
		iapItems = new List<string>();
        finishedProducts = new List<bool>();
        finishedFreeplayProducts = new List<bool>();
        finishedSeasonal = new List<string>();
		

        progressionScore = new int[2];

        string userFile = "savedData.json";
        JsonData savedData = LoadSavedData(userFile);
        // A missing or unreadable file makes LoadSavedData return null. In that case a fresh file
        // is written and read back. If that also fails, the fields keep the defaults set above.
        if (savedData == null)
        {
            savedData = LoadNewUserData();
        }

        if (savedData != null)
        {
            InitUserFromJson(savedData);
        }
    }

    public int Stars
    {
        get {
            // Stars are not read from the saved count. They are recomputed: finished products that
            // are true plus all seasonal entries, clamped to the allowed maximum. Example: 3 true
            // products and 2 seasonal entries with a maximum of 4 gives 4.
            int numStars = 0;
            for (int i = 0; i < FinishedProducts.Count; i++)
            {
                if (FinishedProducts[i]) {
                    numStars ++;
                }
            }

            numStars+=FinishedSeasonal.Count;
            numStars = Mathf.Clamp(numStars, 0, PastryCareerSettings.Instance.GetMaxAllowedStars());
            return numStars; 
        }
    }
	
	public int StarsEarnedLastRound {
		get{
			return starsEarnedLastRound;
		}
		set{
			starsEarnedLastRound = value;
		}
	}

    public PastryTitle Title {
		get {
			return title;
		}
		set {
			title = value;
		}
	}

	public int CurrProductListId {
		get {
			return currProductListId;
		}
		set {
			currProductListId = value;
		}
	}
	
	public List<int> CompletedProducts {
		get {
			return completedProducts;
		}
	}
	
	public List<int> CompletedScores {
		get {
			return completedScores;
		}
	}
	
	public List<string> IapItems {
		get {
			return iapItems;

		}
	}

	public int[] ProgressionScore
    {
        get {
            return progressionScore;
        }
        set {
            progressionScore = value;
        }
    }

    public List<bool> FinishedProducts
    {
		get 
        {
            return finishedProducts;
        }
		set 
        {
            finishedProducts = value;
        }
	}

	public List<bool> FinishedFreeplayProducts
    {
		get 
        {
            return finishedFreeplayProducts;
        }
		set 
        {
            finishedFreeplayProducts = value;
        }
	}

    public List<string> FinishedSeasonal
    {
        get
        {
            return finishedSeasonal;
        }
        set
        {
            finishedSeasonal = value;
        }
    }


    public static User Instance
    {
        get
        {
            // The first access builds the user, which reads or creates the save file.
            if (instance == null)
            {
                instance = new User();
            }

            return instance;
        }
    }

	public void AddIAP(string itemStr)
    {
		if(iapItems.Contains(itemStr))
        {
			Debug.Log ("Already Own Item " + itemStr);
		}
        else //if we don't have the item
        {
            // The everything pack first adds each bundle in AllBundles through this method, and
            // each of those saves. Then the pack name itself is added and saved.
            if (itemStr == "PastryChef_Everything_Pack")
            {
                foreach (string bundleName in BundleNames.AllBundles)
                {
                    AddIAP(bundleName);
                }
            }

            iapItems.Add(itemStr);

            SaveUserData();
        }
	}

   

    public void RemoveIAP(string IAPName)
    {
        if (iapItems.Contains(IAPName))
        {
            // List.Remove drops only the first matching entry. Nothing is saved here.
            for (int i = 0; i < iapItems.Count; i++)
            {
                if (iapItems[i] == IAPName)
                {
                    IapItems.Remove(IAPName);
                    Debug.Log(String.Format("IAP {0} removed from User", IAPName));
                    break;
                }
            }
        }
        else
        {
            Debug.Log("User doesn't have that IAP!");
        }
    }

	int localStarCount;
	/// <summary>
	/// Returns true once per change in Stars and caches the new value. InitUserFromJson seeds the
	/// cache, so loading alone does not report progress.
	/// </summary>
	public bool ShouldShowProgress(){
		if(Stars != localStarCount){
			localStarCount = Stars;
			return true;
		}
		return false;
	}


	public bool HasAllPetVet()
    {
       if ( HasIAP(BundleNames.AllPetVetBundle) || HasIAP(BundleNames.MegaBundle))
        {
            return true;
        }

        return false;
	}

	public bool HasAllPastryChef()
    {
        if (HasIAP(BundleNames.PastryChefEverything) || HasIAP(BundleNames.MegaBundle))
        {
            return true;
        }

        return false;
	}

    //USE TO CHECK IF USING
    public bool HasIAP(string itemStr)
    {
		// An item counts as owned if it was bought, on Amazon Kids builds, when its name is
		// "Free", or when the mega bundle is owned and lists the item in its content.
		if(iapItems.Contains(itemStr) || AmazonKids.isAmazonKids
		||itemStr == "Free"
        ||
            //Mega Bundle Check
            (iapItems.Contains(BundleNames.MegaBundle) && BundleNames.MegaBundleContent.Contains(itemStr)))
        {
           return true; 
        }

        return false;
	}

	public string GetCurrentProgressionBundle(Product product){ 
		// Products of type "cupcake" read ProgressionScore[0]. All other types read
		// ProgressionScore[1].
		if(product.Type == "cupcake")
        {
			return BundleNames.AllBundles[ProgressionScore[0]];
		}else{
			return BundleNames.AllBundles[ProgressionScore[1]];
		}
	}

    public void IncreaseProgressionScore(int cakeOrCupcake)
    {
        if (cakeOrCupcake == 0)
        {
            progressionScore[0]++; // cake
            // The cap of 4 keeps the index within range. Example: [4, 2] with argument 0 stays [4,
            // 2].
            if (progressionScore[0] > 4)
            {
                progressionScore[0] = 4;
            }
        }
        else {
            progressionScore[1]++; // cupcake
            if (progressionScore[1] > 4)
            {
                progressionScore[1] = 4;
            }
        }
    }

    JsonData LoadSavedData(string filename)
    {
        // Any failure, whether a missing file or JSON that cannot be parsed, returns null and lets
        // the constructor create a new user.
        string userInfoPath = Application.persistentDataPath + "/" + filename;
        try
        {
			string json = System.IO.File.ReadAllText(userInfoPath);
			return JsonMapper.ToObject(json);
		}catch{
            Debug.Log("USER: No saved data, loading new User");
            return null;
		}
    }

    JsonData LoadNewUserData() {

        // Writes the current default fields to disk, records a new-install event, then parses the
        // file just written.
        createNewUserFile();
        MyTreasureDataPlugin.Instance.TD_Event_new_install();
        string userInfoPath = Application.persistentDataPath + "/savedData.json";
        try
        {
            string json = System.IO.File.ReadAllText(userInfoPath);
            return JsonMapper.ToObject(json);
        }
        catch (Exception exception)
        {
            Debug.Log(exception);

            return null;
        }
    }

    void InitUserFromJson(JsonData json) {
        try
        {
            // Each key sits in its own try block, so a missing key only skips that field. Only
            // KeyNotFoundException is caught, so a value of the wrong type still throws.
            this.stars = (int)json["pastryChef_Stars"];
        }
        catch (KeyNotFoundException)
        {
        }

        try
        {
            this.starsEarnedLastRound = (int)json["pastryChef_StarsLastRound"];
        }
        catch (KeyNotFoundException)
        {
        }

        try
        {
            this.completedProductCounter = (int)json["pastryChef_completedProductCounter"];
        }
        catch (KeyNotFoundException)
        {
        }
        try
        {
            this.playedProductCounter = (int)json["pastryChef_playedProductCounter"];
        }
        catch (KeyNotFoundException)
        {
        }
        string titleString = string.Empty;
        try
        {
            titleString = (string)json["title"];
        }
        catch (KeyNotFoundException)
        {
        }
        // An empty or missing title keeps BEGINNER. A name that is not a PastryTitle member makes
        // Enum.Parse throw, and that is not caught here.
        if (titleString != string.Empty)
        {
            this.title = (PastryTitle)Enum.Parse(typeof(PastryTitle), titleString);
        }

        try
        {
            this.currProductListId = (int)json["currProductListId"];
        }
        catch (KeyNotFoundException)
        {
        }

        try
        {
            JsonData progressionScoreJson = json["progressionScore"];
            progressionScoreJson.SetJsonType(JsonType.Array);
            for (int i = 0; i < progressionScoreJson.Count; i++)
            {
                // Values are written in place into the existing two-element array.
                this.progressionScore[i] = (int)progressionScoreJson[i];
            }
        }
        catch (KeyNotFoundException)
        {
        }

        // Each list is cleared before filling, so a missing key leaves it empty, not holding stale
        // entries.
        this.completedProducts.Clear();
        try
        {
            JsonData completedProducts = json["completedProducts"];
            completedProducts.SetJsonType(JsonType.Array);
            for (int i = 0; i < completedProducts.Count; i++)
            {
                this.completedProducts.Add((int)completedProducts[i]);
            }
        }
        catch (KeyNotFoundException)
        {
        }

        this.completedScores.Clear();
        try
        {
            JsonData completedScores = json["completedScores"];
            completedScores.SetJsonType(JsonType.Array);
            for (int i = 0; i < completedScores.Count; i++)
            {
                this.completedScores.Add((int)completedScores[i]);
            }
        }
        catch (KeyNotFoundException)
        {

        }
        this.tutorialComplete.Clear();
        try
        {
            JsonData tutorialCompleted = json["tutorialCompleted"];
            tutorialCompleted.SetJsonType(JsonType.Array);
            for (int i = 0; i < tutorialCompleted.Count; i++)
            {
                this.tutorialComplete.Add((string)tutorialCompleted[i]);
            }
        }
        catch (KeyNotFoundException)
        {
        }
        this.iapItems.Clear();
        try
        {
            JsonData iapItems = json["iapItems"];
            iapItems.SetJsonType(JsonType.Array);
            for (int i = 0; i < iapItems.Count; i++)
            {
                this.iapItems.Add((string)iapItems[i]);
            }
        }
        catch (KeyNotFoundException) { }

        finishedSeasonal.Clear();
        try
        {
            JsonData finishedSeasonals = json["finishedSeasonals"];
            finishedSeasonals.SetJsonType(JsonType.Array);
            for (int i = 0; i < finishedSeasonals.Count; i++)
            {
                FinishedSeasonal.Add((string)finishedSeasonals[i]);
            }
        }
        catch (KeyNotFoundException)
        {
        }
        this.FinishedProducts.Clear();
        try
        {
            JsonData finishedProducts = json["finishedProducts"];
            finishedProducts.SetJsonType(JsonType.Array);
            for (int i = 0; i < finishedProducts.Count; i++)
            {
                this.FinishedProducts.Add((bool)finishedProducts[i]);
            }
        }
        catch (KeyNotFoundException) { }

        this.finishedFreeplayProducts.Clear();
        try
        {
            JsonData finishedFreeplayProducts = json["finishedFreeplay"];
            finishedFreeplayProducts.SetJsonType(JsonType.Array);

            for (int i = 0; i < finishedFreeplayProducts.Count; i++)
            {
                this.finishedFreeplayProducts.Add((bool)finishedFreeplayProducts[i]);
            }
        }
        catch (KeyNotFoundException)
        { }
		// Seeds the cache used by ShouldShowProgress with the loaded star total.
		localStarCount = Stars;
    }
		

    public void createNewUserFile() {

        // Errors from the save are only logged, so creating a user never throws from here.
        try
        {
            SaveUserData();
        }
        catch (Exception exception)
        {
            Debug.Log(exception);
        }
    }

    public void SaveUserData() 
    {
        // Builds the complete document from scratch, so every save overwrites the whole file.
        var root = new JsonData();
        root["pastryChef_Stars"] = (long)this.stars;
        root["pastryChef_StarsLastRound"] = (long)this.starsEarnedLastRound;
        root["pastryChef_completedProductCounter"] = (long)this.completedProductCounter;
        root["pastryChef_playedProductCounter"] = (long)this.playedProductCounter;
        root["title"] = this.title.ToString();
        root["currProductListId"] = (long)this.currProductListId;

        JsonData progressionScore = new JsonData();
        progressionScore.SetJsonType(JsonType.Array);
        for (int i = 0; i < ProgressionScore.Length; ++i)
        {
            // Negative progression values are written as 0. The in-memory value is left unchanged.
            if (ProgressionScore[i] < 0)
            { //Don't allow negative numbers, reset to 0
                progressionScore.Add(0);
            }else {
                progressionScore.Add(ProgressionScore[i]);
            }
        }
        root["progressionScore"] = progressionScore;

        JsonData finishedProductsArray = new JsonData();
        finishedProductsArray.SetJsonType(JsonType.Array);

		//Redundancy check to confirm number match;
		if(FinishedProducts.Count != PastryProgressionController.Instance.GetAllProductsAmount())
        {
			// Pads the live FinishedProducts list with false up to the total product count. A list
			// that is already longer is not trimmed.
			for(int i = FinishedProducts.Count; i < PastryProgressionController.Instance.GetAllProductsAmount(); ++i){
				FinishedProducts.Add(false);
			}
		}

        for (int i = 0; i < FinishedProducts.Count; ++i)
        {
            if (FinishedProducts[i])
            {
                finishedProductsArray.Add(FinishedProducts[i]);
            }
            else {
                finishedProductsArray.Add(false);
            }
        }
        root["finishedProducts"] = finishedProductsArray;

        JsonData finishedFreeplay = new JsonData();
        finishedFreeplay.SetJsonType(JsonType.Array);
        // An empty freeplay list writes no "finishedFreeplay" key. Loading then leaves that list
        // empty.
        if (this.finishedFreeplayProducts != null && this.finishedFreeplayProducts.Count > 0)
        {
            for (int i = 0; i < finishedFreeplayProducts.Count; ++i)
            {
                finishedFreeplay.Add(finishedFreeplayProducts[i]);
            }
            root["finishedFreeplay"] = finishedFreeplay;
        }

        JsonData completedProducts = new JsonData();
        completedProducts.SetJsonType(JsonType.Array);
        for (int i = 0; i < this.completedProducts.Count; ++i)
        {
            completedProducts.Add(this.completedProducts[i]);
        }
        root["completedProducts"] = completedProducts;

        JsonData completedScoreArray = new JsonData();
        completedScoreArray.SetJsonType(JsonType.Array);
        for (int i = 0; i < completedScores.Count; ++i)
        {
            completedScoreArray.Add(completedScores[i]);
        }
        root["completedScores"] = completedScoreArray;

        JsonData tutorialCompletedArray = new JsonData();
        tutorialCompletedArray.SetJsonType(JsonType.Array);
        for (int i = 0; i < tutorialComplete.Count; ++i)
        {
            tutorialCompletedArray.Add(tutorialComplete[i]);
        }
        root["tutorialCompleted"] = tutorialCompletedArray;

        JsonData iapArray = new JsonData();
        iapArray.SetJsonType(JsonType.Array);
        if (iapItems.Count == 0) //If theres no iap items, add the free case tier so 1 week clock readds itself incase they restore with no iaps in the past
        {
            // This name is only added to the file. The in-memory list stays empty until the next
            // load.
            iapArray.Add("Fantastic_Fruit_Pack");
        }
        for (int i = 0; i < iapItems.Count; ++i)
        {
            iapArray.Add(iapItems[i]);
        }
        root["iapItems"] = iapArray;

        JsonData finishedSeasonalsArray = new JsonData();
        finishedSeasonalsArray.SetJsonType(JsonType.Array);
        for (int i=0; i < FinishedSeasonal.Count; i++)
        {
            finishedSeasonalsArray.Add(FinishedSeasonal[i]);
        }
        root["finishedSeasonals"] = finishedSeasonalsArray;
        try
        {
            // A failed write is only logged, and the in-memory state stays as it was.
            System.IO.File.WriteAllText((Application.persistentDataPath + "/savedData.json"), root.ToJson());
        }
        catch (Exception exception)
        {
            Debug.Log(exception);
        }
    }

	public bool IsProductCompleted(int id)
    {
		bool bComplete = false;

		// Linear search of the completed IDs. An ID that was never completed returns false.
		for (int i = 0; i < completedProducts.Count; i++)
        {
			if(completedProducts[i] == id)
            {
				bComplete = true;
				break;
			}
		}
		return bComplete;
	}

	public int GetProductScore(int id)
    {
		int pScore = 0;

		// Stops at the shorter of the two parallel lists. It returns the score of the first
		// matching ID, or 0 if there is none.
		for (int i = 0; i < completedProducts.Count && i < completedScores.Count; i++)
        {
			if (completedProducts[i] == id)
            {
				pScore = completedScores[i];
				break;
			}
		}
		return pScore;
	}

	public bool IsTutorialCompleted(string tut)
    {
        bool isTutorialCompleted = false;
        // The answer depends only on Stars, not on the tutorial name: two or more stars count as
        // completed.
        if (Stars >= 2)
        {
            isTutorialCompleted = true;
        }
        return isTutorialCompleted;

    }

	public void SetCompleteTutorial(string tut)
    {
        // Skips names already recorded so no duplicates are added. Nothing is saved here.
        foreach (string s in tutorialComplete)
        {
            if (s == tut)
                return;
        }
        tutorialComplete.Add(tut);
    }

    public void ResetTutorials()
    {
        // Removes one "cake" entry and one "cupcake" entry, then saves.
        tutorialComplete.Remove("cake");
        tutorialComplete.Remove("cupcake");
        SaveUserData();
    }


}
