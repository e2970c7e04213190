/*
 * Loads prefabs from Resources by path and instantiates them. The component whose Awake ran most
 * recently is exposed as the static Instance.
 */
using UnityEngine;

/**
 * Creates instances from game object prefabs
 *
 */
public class ObjFactory : MonoBehaviour
{
    static ObjFactory instance = null;
    static public ObjFactory Instance
    {
        get { return instance; }
    }

    void Awake ()
    {
        // Each Awake overwrites the shared instance, so the most recently awakened factory wins.
        instance = this;
    }

    public GameObject LoadPrefab (string path)
    {
        GameObject prefab = (GameObject)Resources.Load (path);
        if (prefab == null)
            Debug.LogWarning ("Prefab not found: " + path);
        return prefab;
    }

    public GameObject CreateInstance (GameObject prefab)
    {
         // A null prefab makes Unity's Instantiate throw, after LoadPrefab has logged its warning.
         return Instantiate (prefab);
    }

    // Create an instance (copy) of the prefab specified
    public GameObject CreateInstance (string path)
    {
        GameObject prefab = LoadPrefab (path);
        return CreateInstance (prefab);
    }
}
