/*
 * Keeps a static stack of menu instances loaded from Resources under Prefabs/menus, each parented
 * to the PopupMenuPanel-tagged object unless a parent is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuManager
{
	static string basePath = "Prefabs/menus/";
	
	public static List<GameObject> menusLoaded = new List<GameObject>();
	
	public static int currentMenuIndex = 0;
	public static int previousMenuIndex = 0;
	
	public static GameObject LoadMenu(string path, float scale = 1f, Transform parent = null)
	{
		
		GameObject go = (GameObject)Resources.Load(basePath+path);
		
		GameObject tempGO = InGameManager.Instance().GameInstantiate(go);
		if(parent == null)
			tempGO.transform.parent = GameObject.FindGameObjectWithTag("PopupMenuPanel").transform;
		else
			tempGO.transform.parent = parent;
		
		tempGO.transform.localPosition = Vector3.zero;
		tempGO.transform.localScale =  Vector3.one;
		
		menusLoaded.Add(tempGO);

		// The indices point at the last two entries; with one menu loaded, currentMenuIndex is 0
		// and previousMenuIndex is -1.
		currentMenuIndex = menusLoaded.Count-1;
		previousMenuIndex = menusLoaded.Count-2;
		
		// Scale is applied after the reset to one, so only a value other than one changes it.
		if (scale != 1)
			tempGO.transform.localScale = new Vector3(scale,scale,scale);
		
		return tempGO;
	}
	
	public static GameObject GetMenu(string path)
	{
		for(int i=0; i < menusLoaded.Count; i++)
		{
			// Unity names an instantiated copy with a "(Clone)" suffix, so this matches the
			// instance's name; destroyed entries compare equal to null and are skipped.
			if(menusLoaded[i] != null && menusLoaded[i].name.Equals(path+"(Clone)"))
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
		currentMenuIndex = menusLoaded.Count-1;
		previousMenuIndex = menusLoaded.Count-2;
	}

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
