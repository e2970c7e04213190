/*
 * Loads assets from Unity asset bundles stored under the local bundle directory. It reuses bundles
 * already registered with SimpleAssetBundleManager and registers any bundle it opens itself.
 * GetAssetFromBundle splits a slash-separated item path into a bundle path and an asset name, then
 * hands both to GetAsset. GetAllAsset and GetAllAudioAsset return every asset, or every AudioClip,
 * in one bundle. Each method builds the bundle file path from AssetBundlesConfig's
 * LocalBundlesDirectory and BundleFileExtension, with the bundle part lowercased, and returns null
 * when the bundle or asset cannot be loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetManager : Singleton<AssetManager>
{
    string rootBundlePath;
    string platform = "/Android";

    void Awake()
    {
        SetUniqueAndIndestructible();
    }

    public Object GetAssetFromBundle(string itemPath)
    {
        // A leading slash is stripped so that, for example, "/chapter4/x/cake.prefab" becomes
        // "chapter4/x/cake.prefab" before it is split. The path must still contain a slash,
        // because GetPath cuts at the last one.
        if (itemPath.StartsWith("/"))
            itemPath = itemPath.Remove(0,1);

        // get path
        string path = GetPath(itemPath);
        path = path.ToLower();
        // get name of asset
        int index = itemPath.LastIndexOf("/");
        // Keeps the text after the last slash, for example "cake.prefab". The extension stays part
        // of the asset name passed to LoadAsset.
        string assetName = itemPath.Substring(index+1, itemPath.Length - (index+1) );
        Object go = GetAsset(assetName, path);
        if (go != null)
        {
            return go;
        }
        return null;
    }

    /*
        does not include asset name
        "/chapter4/prep_01/assets/recipes/orangescone/orangescone.prefab" =>  
        returns "/chapter4/prep_01/assets/recipes/orangescone"
    */
    string GetPath(string itemPath)
    {
     
        int index = itemPath.LastIndexOf("/");

        string path = itemPath.Substring(0, index);

        return path;
        
    }

    /// <summary>
    /// Resolves bundlePath to a file under the configured directory, opening and registering the
    /// bundle if it is not already cached, and then loads the named asset from it. Returns null if
    /// the bundle cannot be opened or the asset is not found.
    /// </summary>
    public Object GetAsset(string assetName, string bundlePath)
    {
        Debug.Log(" trying to load Asset bundle  " + assetName + "  " + bundlePath);
        bundlePath = bundlePath.ToLower();

       
        AssetBundlesConfig config = AssetBundlesConfig.Instance;

        string path = config.LocalBundlesDirectory + "/" + bundlePath + config.BundleFileExtension;

        // The cache is checked first because Unity does not load a bundle file a second time while
        // it is already loaded.
        AssetBundle myLoadedAssetBundle = SimpleAssetBundleManager.getAssetBundle(path);

        if (myLoadedAssetBundle == null)
        {
            // try to load and register it
            try
            {
                // An exception here is only logged, so the bundle stays null and the method
                // returns null below.
                myLoadedAssetBundle = AssetBundle.LoadFromFile(path);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
            if (myLoadedAssetBundle != null)
            {


                // Registering under the full path lets later calls with the same path find the
                // bundle in the cache.
                SimpleAssetBundleManager.RegisterBundle(myLoadedAssetBundle, path);
            }
            else
            {
                return null;
            }
        }

        if (myLoadedAssetBundle != null)
        {
            var asset = myLoadedAssetBundle.LoadAsset<Object>(assetName);

            if (asset == null)
            {
                Debug.Log(" Could not load asset " + assetName + "  from " + path);
                return null;
            }
            else
            {

                return asset;
            }
        }

        return null;
    }

    /// <summary>
    /// Follows the same lookup, load and register steps as GetAsset, but returns all assets of the
    /// bundle. A failing LoadFromFile is not caught here.
    /// </summary>
    public Object[] GetAllAsset(string bundlePath)
    {
        bundlePath = bundlePath.ToLower();
       
        AssetBundlesConfig config = AssetBundlesConfig.Instance;

        string path = config.LocalBundlesDirectory + "/" + bundlePath + config.BundleFileExtension;

        AssetBundle myLoadedAssetBundle = SimpleAssetBundleManager.getAssetBundle(path);

        if (myLoadedAssetBundle == null)
        {
            myLoadedAssetBundle = AssetBundle.LoadFromFile(path);
            if (myLoadedAssetBundle != null)
            {

                SimpleAssetBundleManager.RegisterBundle(myLoadedAssetBundle, path);
            }
            else
            {
                return null;
            }
        }

        if (myLoadedAssetBundle != null)
        {
            Object[] asset = myLoadedAssetBundle.LoadAllAssets<Object>();

            if (asset == null)
            {
                Debug.Log(" Could not load asset from " + path);
                return null;
            }
            else
            {
                return asset;
            }
        }

        return null;
    }

    public AudioClip[] GetAllAudioAsset(string bundlePath)
    {
        bundlePath = bundlePath.ToLower();
        
        AssetBundlesConfig config = AssetBundlesConfig.Instance;

        string path = config.LocalBundlesDirectory + "/" + bundlePath + config.BundleFileExtension;

        AssetBundle myLoadedAssetBundle = SimpleAssetBundleManager.getAssetBundle(path);

        if (myLoadedAssetBundle == null)
        {
            myLoadedAssetBundle = AssetBundle.LoadFromFile(path);
            if (myLoadedAssetBundle != null)
            {
                SimpleAssetBundleManager.RegisterBundle(myLoadedAssetBundle, path);
            }
            else
            {
                return null;
            }
        }

        if (myLoadedAssetBundle != null)
        {
            // LoadAllAssets<AudioClip> returns only the AudioClip assets, so other asset types in
            // the bundle are left out.
            AudioClip[] asset = myLoadedAssetBundle.LoadAllAssets<AudioClip>();

            if (asset == null)
            {
                Debug.Log(" Could not load asset from " + path);
                return null;
            }
            else
            {
                return asset;
            }
        }

        return null;
    }
}
