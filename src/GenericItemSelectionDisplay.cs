/*
 * Slides a picker panel up, fills its grid with one tile per catalogue prop of the chosen
 * category, and slides it down again when a tile is tapped. Show runs Init to load the props,
 * tweens the panel to local y 0, clears the grid and builds the tiles in a coroutine, and each
 * tile sends its input back here. OnTap stores the tapped tile's texture and name and calls Hide.
 * The Hide tween ends in OnHideFinish, which passes those two values to the onHide and
 * onHidePassTexture callbacks and deactivates the object. SilentHide slides down the same way but
 * fires no callback and leaves the object active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenericItemSelectionDisplay : MonoBehaviour, InputListener
{
	public string category;
	public UIGrid gridToPopulate;
	public UIScrollView scrollView;
	public List<PetProp> allProps;
	/// <summary>
	/// Called from OnHideFinish with the name of the last tile tapped. It stays null until the
	/// first tap and is never reset afterwards.
	/// </summary>
	public Action<string> onHide;
	public Action<Texture> onHidePassTexture;
	string prefabPath = "Prefabs/PetVet/petVetSelectionTemplate";
	/// <summary>
	/// Holds only tiles whose texture loaded, and OnTap ignores any object not in it.
	/// CreateDecorations builds a new list each time it runs.
	/// </summary>
	List<GameObject> propSelections;

	string selectionName;
	Texture tapSelection;

	public void Show()
	{
		StartCoroutine(ShowRoutine());
	}

	#region Setup

	void Init()
	{
		allProps = PetPropCatalog.GetAllOfCategory(category);
	}

	IEnumerator ShowRoutine()
	{
		Init();
		yield return new WaitForEndOfFrame();
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", 0, "time", .75f, "easetype", "easeInOutQuad"));
		ClearScrollView();
		StartCoroutine(CreateDecorations());
		// Clears the anchor targets of every UIRect under this object, so NGUI anchoring no longer
		// ties their positions to other widgets once the panel is shown.
		UIRect[] panels = GetComponentsInChildren<UIRect>();
		foreach(UIRect panel in panels)
		{
			panel.leftAnchor.target = null;
			panel.rightAnchor.target = null;
			panel.topAnchor.target = null;
			panel.bottomAnchor.target = null;
		}
	}
		
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the old tiles are still grid children until
	/// CreateDecorations yields.
	/// </summary>
	void ClearScrollView()
	{
		foreach(Transform child in gridToPopulate.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	IEnumerator CreateDecorations()
	{
		GameObject prefab = Resources.Load<GameObject>(prefabPath);

		int count = allProps.Count;
		int i = 0;

		propSelections = new List<GameObject>();

		while(i < count)
		{
			GameObject temp = NGUITools.AddChild(gridToPopulate.gameObject, prefab);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<UIDragPanelContents>().draggablePanel = scrollView;
			InputHandler handler = temp.GetComponent<InputHandler>();
			if(handler != null)
			{
				handler.Draggable = false;
				handler.Listener = this;
			}

			string path = allProps[i].GetTexturePath();
			// Every Bandage tile loads the same shared texture, "PetVet/Textures/Bandage/Bandage".
			// The tiles are told apart only by the tint that is set below from each prop's
			// FileName.
			if(category.Equals ("Bandage"))
			{
				path = "PetVet/Textures/" + category + "/" + category;
			}

			// Pill tiles get a MedicationDragable component in addition to the tap handler.
			if(category.Equals("Pill"))
			{
				temp.AddComponent<MedicationDragable>();
			}

			// Ice tiles are bound to the scene object named "GenericSequence - ICE", which must
			// exist when the list is built.
			if(category.Equals("Ice"))
			{
                IceDragable iceDragable = temp.AddComponent<IceDragable>();
                iceDragable.Init(this, GameObject.Find("GenericSequence - ICE").GetComponent<GenericSequence>());
			}

			UITexture thisTexture = temp.GetComponent<UITexture>();
			if(thisTexture != null)
			{
				Texture tex = Singleton<AssetManager>.Instance.GetAssetFromBundle(path) as Texture;

				// A tile whose texture can't be loaded stays in the grid blank, unnamed and
				// uninitialised. It is left out of propSelections, so tapping it does nothing.
				if(tex != null)
				{
					thisTexture.mainTexture = tex;
					if(category.Equals("Bandage"))
					{
						thisTexture.color = ColorDefinitions.ColorFromString(allProps[i].FileName);
					}

					temp.name = allProps[i].FileName;
					PetPropSelectionObject proc = temp.GetComponent<PetPropSelectionObject>();
					if(proc != null)
					{
						proc.Init(allProps[i]);
						temp.GetComponentInChildren<AdCoinLockControls>(true).Init();
					}

					propSelections.Add(temp);
				}
			}
			i++;
		}
		//If we don't wait a frame for the place we can get WONKY re-juggling
		yield return null;
		// animateSmoothly is set only after this Reposition, so this first layout is not affected
		// by it.
		gridToPopulate.Reposition();
		scrollView.ResetPosition();
		gridToPopulate.animateSmoothly = true;
	}
	#endregion

	#region Hide
	public void Hide()
	{
		// When the 0.75 s slide to local y -400 ends, iTween calls OnHideFinish on this object by
		// name.
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", -400, "time", .75f, 
		                                      "easeType", "easeInOutQuad", "onComplete", "OnHideFinish"));
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.ScreenSlideIn2, false);
	}

	/// <summary>
	/// Same slide and sound as Hide, but with no onComplete, so neither callback runs and the
	/// object stays active.
	/// </summary>
	public void SilentHide()
	{
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", -400, "time", .75f, 
		                                      "easeType", "easeInOutQuad"));
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.ScreenSlideIn2, false);
	}

	public void OnHideFinish()
	{
		// Each callback that is set runs with the values OnTap stored, and neither callback is
		// cleared afterwards.
		if(onHide != null)
		{
			onHide(selectionName);
		}
		if(onHidePassTexture != null)
		{
			onHidePassTexture(tapSelection);
		}
		gameObject.SetActive(false);
	}
	#endregion

	#region Input
	/// <summary>
	/// Only tiles built by CreateDecorations count. A tap stores the tile's texture and name, then
	/// starts the hide.
	/// </summary>
	public void OnTap(GameObject obj)
	{
		if(propSelections.Contains (obj))
		{
			UITexture tex = obj.GetComponent<UITexture>();
			tapSelection = tex.mainTexture;
			selectionName = obj.name;
			Hide();
		}
	}

	/// <summary>
	/// The drag and cycle callbacks of InputListener do nothing here; only taps are handled.
	/// </summary>
	public void OnDragStart(GameObject obj)
	{

	}

	public void OnDragUpdate(GameObject obj)
	{

	}
	
	public void OnDragComplete(GameObject objSrc)
	{
		
	}
	
	public void OnDragRotationComplete(GameObject obj)
	{
		
	}
	
	public void OnCycleComplete(GameObject obj)
	{

	}

	public void OnNothing(GameObject obj)
	{
		
	}

	/// <summary>
	/// Matches the colour name after trimming and lower-casing, so " Blue " gives Color.blue. Any
	/// name not listed, such as "red", gives white. Alpha is forced to 1 for every result.
	/// </summary>
	public static Color GetColorByName(string colorName)
	{
		Color ret = Color.white;
		switch(colorName.Trim().ToLower())
		{
			case "blue":
				ret = Color.blue;
				break;
			case "yellow":
				ret = Color.yellow;
				break;
			case "purple":
				ret = new Color(.5019608f, 0, .5019608f);
				break;
			case "green":
				ret = Color.green;
				break;
			case "pink":
				ret = new Color(1, .7529412f, .79607844f);
				break;
		}
		ret.a = 1;
		return ret;
	}
	#endregion
}
