/*
 * A static stack of open pet vet menus. LoadMenu instantiates a prefab from Resources under the
 * popup panel and pushes it, and the Remove methods destroy and drop entries. currentMenuIndex
 * points to the last entry and previousMenuIndex to the one before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetVetMenuLoader
{
    static string basePath = "Prefabs/PetVet/Menus/";
    public static List<GameObject> menusLoaded = new List<GameObject>();
    public static int currentMenuIndex = 0;
    public static int previousMenuIndex = 0;

    public static GameObject LoadMenu(string path, float scale = 1.0f)
    {
        GameObject prefab = (GameObject)Resources.Load(basePath + path);
        GameObject go = InGameManager.Instance().GameInstantiate(prefab);
        go.transform.parent = GameObject.FindGameObjectWithTag("PopupMenuPanel").transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        menusLoaded.Add(go);
        // For example, after a third load current is 2 and previous is 1. With a single menu,
        // previous is -1.
        currentMenuIndex = (menusLoaded.Count - 1);
        previousMenuIndex = (menusLoaded.Count - 2);

        // Scale changes
        if (scale != 1.0f)
        {
            // Applied after the reset to one, so only a non-default scale replaces it.
            go.transform.localScale = new Vector3(scale, scale, scale);
        }
        return go;
    }

    public static GameObject GetMenu(string path)
    {
        for (int i = 0; i < menusLoaded.Count; i++)
        {
            // Unity names copies as the prefab name plus "(Clone)". Destroyed entries compare
            // equal to null and are skipped.
            if (menusLoaded[i] != null && menusLoaded[i].name.Equals(path + "(Clone)"))
            {
                return menusLoaded[i];
            }
        }
        return null;
    }

    public static void RemoveCurrentMenu()
    {
        InGameManager.Instance().GameDestroy(menusLoaded[currentMenuIndex]);
        menusLoaded.RemoveAt(currentMenuIndex);
        currentMenuIndex = (menusLoaded.Count - 1);
        previousMenuIndex = (menusLoaded.Count - 2);
    }

    /// <summary>
    /// Both indices are left unchanged here.
    /// </summary>
    public static void RemovePreviousMenu()
    {
        InGameManager.Instance().GameDestroy(menusLoaded[previousMenuIndex]);
        menusLoaded.RemoveAt(previousMenuIndex);
    }

    public static void Back()
    {
    }

    public static void ClearAllMenus()
    {
        foreach (GameObject go in menusLoaded)
        {
            InGameManager.Instance().GameDestroy(go);
        }
        menusLoaded.Clear();
    }
}
