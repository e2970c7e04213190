/*
 * Base for scene-wide managers. Instance returns the cached component if there is one; otherwise
 * it returns the first one found in the scene, or adds the component to a new GameObject named
 * after the type. NewSoundManager and Reward call SetUniqueAndIndestructible from Awake to remove
 * extra copies.
 */
using UnityEngine;

/// <summary>
/// Example: Inherit from it and implement. 
/// 
/// public class RewardController : Singleton{RewardController} {}
/// 
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class Singleton<T> : MonoBehaviour, IUnique where T : MonoBehaviour
{
    protected static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();

                if (instance == null)
                {
                    GameObject obj = new GameObject(typeof(T).ToString());
                    instance = obj.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    public void SetUniqueAndIndestructible()
    {
        //check if instance exists
        T[] instances;

        instances = (T[])FindObjectsOfType(typeof(T));
        // This object is destroyed when any other instance of T is found; DontDestroyOnLoad then
        // keeps the object across scene loads.
        for (int i = 0; i < instances.Length; i++)
        {
            if (instances[i] != this)
            {
                Destroy(gameObject);
            }
        }
        DontDestroyOnLoad(gameObject);
    }
}
