/*
 * Replaces NGUI reference atlases with atlases read from asset bundles whenever a career scene
 * loads. One persistent instance subscribes to sceneLoaded. For the baking scenes and the pet
 * scenes, it loads a CareerAtlases resource that lists reference atlases. For each listed atlas,
 * it fetches a prefab and its material through AssetManager and sets the reference atlas's
 * replacement. LoadAtlas is a second path that reads one bundle per atlas from basePath.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasManager : MonoBehaviour {


	public static AtlasManager instance;

	string basePath;
	string currentCareerAtlasPath;

	public List<UIAtlas> AtlasList;
    public UIAtlas referenceAtlas_SDHD;
    public UIAtlas referenceAtlas_SD;

    CareerAtlases currentCareerAtlases;




    void Awake()
	{
		// The first instance is kept across scene loads. Any later copy removes only this
		// component, not its GameObject, and returns before further setup.
		if(instance == null){
			//First Instance
			instance = this;
            DontDestroyOnLoad (instance);
			    
		
		}else{
			//If there is already an instance, destroy the other ones that are created.
            DestroyImmediate(this);
			return;
		}


		
	}
	// Use this for initialization
	void Start () 
	{
		AssetBundlesConfig config = AssetBundlesConfig.Instance;
		// basePath is set in Start, so LoadAtlas gives correct paths only after Start has run.
		basePath = config.LocalBundlesDirectory + "/atlases/";
	}

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled manager from receiving
        // scene callbacks.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneLoaded;
    }

    void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= SceneLoaded;
    }


    void UnloadAtlases()
	{
		// Clears the list held by the CareerAtlases object that Resources.Load returned.
		if(currentCareerAtlases != null)
			currentCareerAtlases.atlases.Clear();
	}

	void SceneLoaded( UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
	{
		string currentLevel = scene.name;


        // currentCareerAtlasPath has to be set before loadNewAtlases, because
        // LoadAtlasFromCareerAtlases builds its bundle paths from it. Other scenes leave the
        // previous path and atlases in place.
        if (currentLevel == SceneNames.BakingScene || currentLevel == SceneNames.BakingJobSelect)
        {
            currentCareerAtlasPath = "Atlases/PastryChefAtlases/";
   
            currentCareerAtlases = Resources.Load<CareerAtlases>("AtlasesData/PastryChefAtlases");
            loadNewAtlases(currentCareerAtlases);
        }
        else if (currentLevel == SceneNames.PetExamRoom || currentLevel == SceneNames.PetSelection)
        {
            currentCareerAtlasPath = "Atlases/PetVetAtlases/";
			
            currentCareerAtlases = Resources.Load<CareerAtlases>("AtlasesData/PetVetAtlases");
            loadNewAtlases(currentCareerAtlases);
        }
        else if (currentLevel == SceneNames.TownScene)
        {


         
        }

    }

    void loadNewAtlases(CareerAtlases currentAtlases)
    {
        foreach (UIAtlas currAtlas in currentAtlases.atlases)
        {
            LoadAtlasFromCareerAtlases(currAtlas);
        }
    }

  

    void LoadAtlasFromCareerAtlases(UIAtlas currentAtlas)
    {
        // For an atlas named Foo in the baking scenes, the path
        // "Atlases/PastryChefAtlases/Foo.prefab" is read from bundle "atlases/pastrychefatlases"
        // as asset "Foo.prefab".
        GameObject atlasObj = (GameObject)AssetManager.Instance.GetAssetFromBundle(currentCareerAtlasPath + currentAtlas.name + ".prefab");
        if (atlasObj == null)
            return;
        // The material is read from the same bundle, named after the loaded prefab, with a ".mat"
        // extension.
        atlasObj.GetComponent<UIAtlas>().spriteMaterial = (Material)AssetManager.Instance.GetAssetFromBundle(currentCareerAtlasPath + atlasObj.name + ".mat");


        // Setting replacement sends NGUI widgets that use the reference atlas to the loaded atlas.
        currentAtlas.replacement = atlasObj.GetComponent<UIAtlas>();

        if(currentAtlas != null)
            Debug.Log("-------Pet mania atlas = " + currentAtlas.name);
        
        if(currentAtlas.spriteMaterial != null)
            Debug.Log("-------  material = " + currentAtlas.spriteMaterial.name);

    }

    /// <summary>
    /// The bundle file is basePath plus the lowercased replacement name or atlas name plus
    /// ".unity3d". The asset is then loaded by that name without lowercasing. If the bundle cannot
    /// be opened, the atlas is left unchanged.
    /// </summary>
    void LoadAtlas(UIAtlas atlas, string replacmentName = null)
	{

      
		
		string localAssetPath;
        if (replacmentName != null)
        {
            localAssetPath = this.basePath + replacmentName.ToLower();
        }
        else
        {

            localAssetPath = this.basePath + atlas.name.ToLower();
        }
		localAssetPath += ".unity3d";
	
		AssetBundle myLoadedAssetBundle = SimpleAssetBundleManager.getAssetBundle(localAssetPath);

		if (myLoadedAssetBundle == null)
		{
			myLoadedAssetBundle = AssetBundle.LoadFromFile(localAssetPath);
			if (myLoadedAssetBundle == null)
			{
				return;
			}
			else
			{
				SimpleAssetBundleManager.RegisterBundle( myLoadedAssetBundle, localAssetPath );
			}

			Debug.Log( " Asset bundle loaded "  + localAssetPath);
		}
		


        if (replacmentName != null)
        {
            GameObject gO = myLoadedAssetBundle.LoadAsset<GameObject>(replacmentName);
            if (gO != null)
            {
                gO.GetComponent<UIAtlas>().spriteMaterial = myLoadedAssetBundle.LoadAsset<Material>(replacmentName + ".mat");
                atlas.replacement = gO.GetComponent<UIAtlas>();
            }
        }
        else
        {
            GameObject gO = myLoadedAssetBundle.LoadAsset<GameObject>(atlas.name);
            if (gO != null)
            {
                gO.GetComponent<UIAtlas>().spriteMaterial = myLoadedAssetBundle.LoadAsset<Material>(atlas.name + ".mat");
                atlas.replacement = gO.GetComponent<UIAtlas>();
            }
        }
    
	}

	
}
