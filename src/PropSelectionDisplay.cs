/*
 * Decoration picker. When it slides in, it fills a grid with one category's props, free or owned
 * ones first and locked ones after, and each tap on a tile spawns a copy that flies onto the pet's
 * decoration panel. Spawned decorations are kept in placement order in decorations. That list
 * drives their draw depths and the undo button's visibility, and on Hide it supplies the props
 * recorded in the game manager's SelectedDecoration. Hide records those props and marks the
 * requirements met before sliding down. OnHideFinish then advances the game state, hides the
 * sequence's request button and deactivates the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PropSelectionDisplay : MonoBehaviour, InputListener
{
	/// <summary>
	/// Spawned decorations, oldest first. The last entry is both the one Undo removes and the one
	/// drawn on top.
	/// </summary>
	public List<GameObject> decorations = new List<GameObject>();
	public Collider decorationPetCollider;

	public bool decorationDisplay;

	public UIGrid gridToPopulate;
	public GameObject undoButton;
	public UIScrollView scrollView;
	public Transform decoHolding;
	public Transform decoEntry;

	public List<UIBasicSprite> Tabs = new List<UIBasicSprite>();
	/// <summary>
	/// Colour for tabs that are not selected; the selected tab is set to white.
	/// </summary>
	Color tabInactiveColor = new Color32(200, 200, 200, 255);
	
	List<PetPropSelectionObject> currentProps = new List<PetPropSelectionObject>();

	string prefabPath = "Prefabs/PetVet/petVetDecorationTemplate";
	string tapPrefab = "Prefabs/PetVet/petVetDecorationTemplateChild";

	/// <summary>
	/// Category currently shown in the grid. It starts empty, so the first PopulateList call always
	/// builds the list.
	/// </summary>
	string currentCategory = string.Empty;

	void Start()
	{
		// While there is nothing to undo, the undo button is hidden by scaling it to zero and
		// disabling its collider.
		if(decorations.Count < 1)
		{
			undoButton.transform.localScale = Vector3.zero;
			undoButton.GetComponent<Collider>().enabled = false;
		}
	}

	public void AddToDecorations(GameObject obj)
	{
		decorations.Add(obj);
		// Always true right after an Add, so every new decoration shows the undo button.
		if(decorations.Count > 0)
		{
			undoButton.transform.localScale = Vector3.one;
			undoButton.GetComponent<Collider>().enabled = true;
		}
		AdjustDepths();
	}

	void AdjustDepths()
	{
		// Depths run from 45 upward in list order, so the third decoration gets 47 and later
		// decorations draw above earlier ones.
		int baseDepth = 45;
		for(int i = 0, count = decorations.Count; i < count; i++)
		{
			decorations[i].GetComponent<UITexture>().depth = baseDepth + i;
		}
	}

	#region Primary 
	void Init()
	{
	}

	public void Show()
	{
		StartCoroutine(ShowRoutine());
	}
	#endregion

	#region Pop Up List
	void ClearScrollView()
	{
		currentProps.Clear();
		// Only the grid's own children are destroyed, and Destroy takes effect at the end of the
		// frame.
		BetterList<Transform> childList = gridToPopulate.GetChildList();
		foreach(Transform child in childList)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	IEnumerator ShowRoutine()
	{
		Init();
		yield return new WaitForEndOfFrame();
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", 0, "time", .75f, "easetype", "easeInOutQuad"));
		// With decorationDisplay on, the Hat category is shown and the tab whose parent object is
		// named Hat is highlighted, so Tabs must contain such a tab.
		if(decorationDisplay)
		{

			PopulateList("Hat");
			GameObject firstTab = Tabs.Find(x => x.parent.name == "Hat").gameObject;
			TabSelected(firstTab);
		}
		UIRect[] panels = GetComponentsInChildren<UIRect>();
		foreach(UIRect panel in panels)
		{
			panel.leftAnchor.target = null;
			panel.rightAnchor.target = null;
			panel.topAnchor.target = null;
			panel.bottomAnchor.target = null;
		}
	}

	public void PopulateList(string category)
	{
		// Choosing the category already shown does nothing, so a panel shown again keeps its
		// current list.
		if(! currentCategory.Equals(category))
		{
			List<PetProp> allProps = PetPropCatalog.GetAllOfCategory(category);

			List<PetProp> filterList = new List<PetProp>();
			List<PetProp> lockedList = new List<PetProp>();

			foreach(PetProp prop in allProps)
			{
				// A prop counts as unlocked when its IAP is "Free" or the user owns that IAP.
				if(prop.IAP == "Free" || User.Instance.HasIAP(prop.IAP))
				{
					filterList.Add(prop);
				}
				else
				{
					lockedList.Add(prop);
				}
			}

			// Locked props are sorted by coin cost, highest first, so costs 50, 200, 100 become
			// 200, 100, 50. They are then appended after the unlocked ones, which keep catalogue
			// order.
			lockedList.Sort((PetProp x, PetProp y) => { return -1 * x.coinCost.CompareTo(y.coinCost); });
			filterList.AddRange(lockedList);
			ClearScrollView();
			StartCoroutine(CreateDecorations(filterList));
			currentCategory = category;
		}
	}

	public void TabSelected(GameObject obj)
	{
		// Greys every tab, then whitens the tapped one; obj must carry a UISprite.
		UISprite uisprite = obj.GetComponent<UISprite>();

		foreach(UIBasicSprite sprite in Tabs)
		{
			sprite.color = tabInactiveColor;
		}

		uisprite.color = Color.white;
	}

	IEnumerator CreateDecorations(List<PetProp> items)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabPath);

		int count = items.Count;
		int i = 0;
		Debug.Log("prop count = " +count);
		while(i < count)
		{
			GameObject temp = NGUITools.AddChild(gridToPopulate.gameObject, prefab);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<UIDragPanelContents>().draggablePanel = scrollView;

			PropDragAndDrop dragAndDrop = temp.GetComponent<PropDragAndDrop>();
			dragAndDrop.propSelectionScript = this;

			// Hat tiles give their drag-spawned props a scale of 1.5, the same scale CreateDeco
			// uses for tapped Hat props.
			if(items[i].Category.Equals("Hat"))
			{
				dragAndDrop.spawnScale = new Vector3(1.5f, 1.5f, 1.5f);
			}
			else
			{
				dragAndDrop.spawnScale = Vector3.one;
			}

			if(temp.GetComponent<InputHandler>() != null)
			{
				InputHandler handler = temp.GetComponent<InputHandler>();
				handler.Draggable = false;
				handler.Listener = this;
			}
			
			string path = items[i].GetTexturePath();
			UITexture thisTexture = temp.GetComponent<UITexture>();
			if(thisTexture != null)
			{
				Texture tex = Singleton<AssetManager>.Instance.GetAssetFromBundle(path) as Texture;
				
				// A texture missing from the bundle falls back to the placeholder in Resources.
				if(tex == null)
					tex = Resources.Load<Texture>("PetVet (To be Bundled)/New Decorations/placeHolder");

				if(tex != null)
				{
					thisTexture.mainTexture = tex;
					PetPropSelectionObject selectionObject = temp.GetComponent<PetPropSelectionObject>();
					if(selectionObject != null)
					{
						selectionObject.Init(items[i]);
						temp.GetComponentInChildren<AdCoinLockControls>(true).Init();
					}

					// selectionObject is added even when it is null, so currentProps can hold null entries.
					currentProps.Add(selectionObject);
				}
			}
			i++;
		}
		//If we don't wait a frame for the place we can get WONKY re-juggling
		yield return null;
		gridToPopulate.Reposition();
		scrollView.ResetPosition();
		// animateSmoothly is switched off, so later repositions of this grid snap into place.
		gridToPopulate.animateSmoothly = false;
	}

	#endregion

	#region Adding Decorations
	/// <summary>
	/// Every tap on a tile spawns a decoration; the drag callbacks below do nothing.
	/// </summary>
	public void OnTap(GameObject obj)
	{
		CreateDeco(obj);
	}

	void CreateDeco(GameObject obj)
	{
		// At most 40 decorations can exist, and taps beyond that are ignored.
		if(decorations.Count < 40)
		{
			Singleton<SoundManager>.Instance.PlayFX(SFXNames.AddDecoration, false);

			GameObject prefab = Resources.Load<GameObject>(tapPrefab);

			// Spawned at decoHolding's world position. Assigning transform.parent keeps that world
			// position under the object tagged DecorPanel.
			GameObject temp = GameObject.Instantiate(prefab, decoHolding.position, Quaternion.identity) as GameObject;
			temp.transform.parent = GameObject.FindGameObjectWithTag("DecorPanel").transform;

            // Scale follows the category shown in the grid, 1.5 for Hat, not the category of the
            // tapped prop.
            if (currentCategory.Equals("Hat")) {
				temp.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			}
			else { 
				temp.transform.localScale = Vector3.one;
			}

			temp.GetComponent<UITexture>().mainTexture = obj.GetComponent<UITexture>().mainTexture;
			// obj must carry a PetPropSelectionObject, and its prop is what CheckDecoItemRequest
			// later records.
			temp.GetComponent<PropPlacement>().petProp = obj.GetComponent<PetPropSelectionObject>().petProp;
			temp.GetComponent<PropPlacement>().propSelection = this;
			SetLayer(temp);
			// Flies to decoEntry's world position over one second, after which iTween calls
			// SetLayer on this object with the decoration as its parameter.
			iTween.MoveTo(temp, iTween.Hash("position", decoEntry, "time", 1f, 
			                                "islocal", false, 
			                                "oncompletetarget", gameObject, 
			                                "oncomplete", "SetLayer",
			                                "oncompleteparams", temp));


			// Added at once rather than when the move ends, so depth and undo state update
			// immediately.
			AddToDecorations(temp);


            PetData petData = PetVetGameManager.Instance.currentPet;
            string speciesType = petData.isFantasy ? "Fantasy Pets" : "Normal Pets";
            string levelMode = (!PetVetGameManager.Instance.isPetManiaTask) ? "Regular" : "Free Play";
            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_content_clicked(petData.petName, levelMode, "PetVet",
                SceneNames.PetExamRoom, temp.GetComponent<PropPlacement>().petProp.FileName, speciesType);
        }
	}
		
	void SetLayer(GameObject obj)
	{
	}

	public void Undo()
	{
		// Destroys the newest decoration and hides the decoration hint. Once none remain, the undo
		// button is hidden again.
		if(decorations.Count > 0)
		{
			Destroy (decorations[decorations.Count-1]);
			decorations.RemoveAt(decorations.Count-1);
			PetVetGameManager.Instance.tutorialManager.ShowHint(PetVetTutorialManager.eStep.DECORATION, false);
		}
		if(decorations.Count < 1)
		{
			undoButton.transform.localScale = Vector3.zero;
			undoButton.GetComponent<Collider>().enabled = false;
		}
	}
	#endregion

	#region Hide
	public void Hide()
	{
		// Props are recorded before the slide starts, not when it finishes.
		CheckDecoItemRequest();
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", -400, "time", .75f, 
											  "easeType", "easeInOutQuad", "onComplete", "OnHideFinish"));
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.ScreenSlideIn2, false);
		PetVetGameManager.Instance.tutorialManager.ShowHint(PetVetTutorialManager.eStep.DECORATION, false);
	}

	/// <summary>
	/// Runs from the Hide tween's onComplete. A DecorationSequence must exist on this object or one
	/// of its parents.
	/// </summary>
	public void OnHideFinish()
	{

		PetVetGameManager.Instance.StepGameState();
		GetComponentInParent<DecorationSequence>().HideReqButton();
		gameObject.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Appends each placed decoration's prop to SelectedDecoration in placement order, skipping
	/// decorations without a prop, and never clears the list. SetRequirementsMet is then called
	/// whether or not any prop was added.
	/// </summary>
	public void CheckDecoItemRequest()
	{
		foreach(GameObject temp in decorations)
		{
			if (temp.GetComponent<PropPlacement>().petProp != null) {
				Debug.Log(temp.GetComponent<PropPlacement>().petProp.FileName);
				PetVetGameManager.Instance.SelectedDecoration.Add (temp.GetComponent<PropPlacement>().petProp);
			}
		}
        PetVetGameManager.Instance.SetRequirementsMet();
	}

	#region Input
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
	#endregion
}
