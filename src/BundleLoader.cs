/*
 * Lists the bundle names recorded in the loaded-bundles manifest as selectable UI entries, then
 * loads or unloads the bundle named by selectedBundleName. Loading reads the bundle file from the
 * local bundles directory and records it in a BundleTracker created on demand from a Resources
 * prefab. It then instantiates the asset of the same name under the tracker and rebinds material
 * shaders by name. Unloading delegates to the tracker and destroys the tracker object once it
 * holds no bundles.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using LitJson;
using static RuntimeTools;

public class BundleLoader : MonoBehaviour {

    public string selectedBundleName;
    BundleTracker tracker;

    void Start()
    {
        AssetBundlesConfig configurations = AssetBundlesConfig.Instance;
        // The manifest is read synchronously at start; the file must exist and hold an array under
        // the configured LoadedBundles key, and each entry is cast to a string.
        string jsonContent = File.ReadAllText(configurations.LoadedBundlesManifestPath);
        JsonData dataList = JsonMapper.ToObject(jsonContent);
        JsonData loadedBundles = dataList[configurations.LoadedBundleManifestJSONDataKey];

		GameObject SelectionContent = GameObject.FindGameObjectWithTag("LoaderSelection");
		if(SelectionContent == null)
		{
			RDebug.LogError(this.GetType().Name, "No GameObject found with the tag LoaderSelection");
			return;
		}

		Transform selectionContentParent = SelectionContent.transform;

		// The first child of the tagged object serves as the template for every entry, and clones
		// are parented to the tagged object.
		Transform selectionContent = selectionContentParent.GetChild(0);
		if(selectionContent == null)
		{
			RDebug.LogError(this.GetType().Name, "SelectionContent doesn't have any children.");
			return;
		}
		GameObject DragObject = selectionContent.gameObject;

        for(int i = 0; i < loadedBundles.Count; i++)
        {
            string bundleName = (string)loadedBundles[i];

            // A child named "Template" is renamed and reused for the first package; renamed, it no
            // longer matches, so the rest are clones. Any other first child is cloned once per
            // package.
            if (selectionContent.name == "Template")
            {
                DragObject.name = "Selection "+i;               
                DragObject.GetComponentInChildren<Text>().text = bundleName;
            }
            else
            {
                GameObject nextSelection = Instantiate(DragObject);
                nextSelection.name = "Selection "+i;
                nextSelection.transform.SetParent(selectionContentParent);
                // SetParent keeps world scale by default, so local scale is reset to one to match
                // the template's size under the new parent.
                nextSelection.transform.localScale = Vector3.one;
                nextSelection.GetComponentInChildren<Text>().text = bundleName;
            }           
        }
    }

    public void LoadBundle()
    {
        if(string.IsNullOrEmpty(selectedBundleName))
        {
            RDebug.Log(this.GetType().Name, "LoadBundle aborted.  Please select a bundle to load...");
            return ;
        }

        AssetBundlesConfig bConfigs = AssetBundlesConfig.Instance;

        // Example: selected name Farm with the defaults gives
        // <persistentDataPath>/AssetBundles/LoadedBundles/Farm.unity3d.
        string assetBundlePath = bConfigs.LocalBundlesDirectory + "/" + selectedBundleName + bConfigs.BundleFileExtension;

        if(!File.Exists(assetBundlePath))
        {
            RDebug.Log(this.GetType().Name, "LoadBundle aborted. " + assetBundlePath + " doesn't exist...");
            return ;
        }

        AssetBundle bundle = null;
        bundle = AssetBundle.LoadFromFile(assetBundlePath);

        // LoadFromFile returns null when the bundle cannot be loaded, such as when a bundle with
        // the same content is already loaded.
        if(bundle == null)
        {
            RDebug.LogError(this.GetType().Name, "LoadBundle aborted. Verify if a bundle with the same data is currently loaded OR bundle is compressed...");
            return ;
        }

        if(tracker == null)
        {
            // The tracker is created once and reused, so later loads add to the same tracker while
            // it exists.
            GameObject BTrackerObj = Instantiate(Resources.Load("BundleTracker")) as GameObject;
            BTrackerObj.name = "BundleTracker(DO_NOT_DELETE)";
            tracker = BTrackerObj.GetComponent<BundleTracker>();
        }

        tracker.LoadedAB.Add(new BundleTracker.Bundle(bundle, selectedBundleName));

        UnityEngine.Object asset = null;
        // The asset inside the bundle must share the bundle's name, since the selected name is
        // used both to find the file and to find the asset.
        asset = bundle.LoadAsset(selectedBundleName, typeof(UnityEngine.Object));
       
        if(asset)
        {
            GameObject loadedSceneFromBundle = Instantiate(asset) as GameObject;
            loadedSceneFromBundle.name = selectedBundleName; 
            // Parenting under the tracker ties the instance's lifetime to the tracker object that
            // UnloadBundle destroys.
            loadedSceneFromBundle.transform.parent = tracker.transform;
            Component[] renderers = loadedSceneFromBundle.GetComponentsInChildren(typeof(Renderer), true);

            for(int i = 0; i < renderers.Length; i++)
            {
                foreach(Material material in ((Renderer)renderers[i]).GetComponent<Renderer>().materials)
                {
                    Shader oldShader = material.shader;

                    // Each material's shader is replaced by the one with the same name found at
                    // runtime, so materials use shaders present in the running build; Shader.Find
                    // returns null when none matches, and that case is logged.
                    material.shader = Shader.Find(oldShader.name);

                    if(material.shader == null)
                    {
                        RDebug.LogError(this.GetType().Name, "Shader with the name " + oldShader.name + " not found. Check if shader exists in the project...");
                    }
                }
                
            }

            RDebug.Log(this.GetType().Name, "Loaded Bundle ~> " + assetBundlePath);
        }
        else
        {
            Debug.LogError("Failed to load Bundle ~> " + selectedBundleName + ". Check bundle for correct name reference...");
        }
    }

    public void UnloadBundle()
    {
        if(tracker != null)
        {
            tracker.UnloadAB(selectedBundleName);

            if(tracker.LoadedAB.Count == 0)
            {
                // After destruction, Unity's null comparison treats tracker as null, so the next
                // LoadBundle creates a fresh tracker.
                DestroyImmediate(tracker.gameObject);
                RDebug.Log(this.GetType().Name, "All loaded AssetBundle Has been unloaded...");
            }
        }
        else
        {
			RDebug.LogError(this.GetType().Name, "UnloadAllAssetBundles Aborted. No bundle loaded in scene...");
        }
    }
}
