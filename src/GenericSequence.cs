/*
 * Runs one treatment step of the pet vet game. It shows a tool menu, spawns the chosen tool into a
 * holding grid along with the step's scene objects, attaches fill meters to their tracked overlap
 * zones, and ends the step once every meter reports finished. Init subscribes to tool-selected and
 * "MeterDone" notifications. A selection, arriving by notification or by the menu's onHide
 * callback, runs SpawnTools, SpawnSequenceSpanws and SetupMeters in that order, because
 * SetupMeters reads the list that SpawnSequenceSpanws fills. MeterFinished starts Outro, which
 * unsubscribes, plays a finish sound, waits, calls Cleanup and then advances the game state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PetVetGame = PetVetGameManager.GameSteps;

/// <summary>
/// One object the sequence places in the scene: either a new instance of Prefab under the object
/// named SpawnParentName, or, when alreadyExisting is set, an OverlapZone already in the scene
/// whose name equals Prefab's name.
/// </summary>
[System.Serializable]
public class SequenceSpawn
{
    public GameObject Prefab;
    public string SpawnParentName;
    public bool alreadyExisting=false;
}

public class GenericSequence : PetVetGameStepBase
{
    public GameObject ToolsMenu;
    public List<GameObject> ToolPrefabs;
    public List<SequenceSpawn> SequenceSpawnObjects;
    /// <summary>
    /// Seconds Outro waits after the finish sound before Cleanup runs.
    /// </summary>
    public float MeterDoneDaley;

    /// <summary>
    /// An empty string plays no sound at the end of the step.
    /// </summary>
    public string finishSFX;
    public string finishFantasySFX;

    private GameObject _toolbar = null;
    /// <summary>
    /// Stays null until SpawnSequenceSpanws first runs; SetupMeters and Cleanup both iterate it.
    /// </summary>
    protected List<GameObject> _additionalSpawnedInstances = null;
    /// <summary>
    /// Meters for the current spawns; MeterFinished completes the step only when all of them are
    /// finished, and Cleanup empties the list.
    /// </summary>
    protected List<ListeningFillMeter> meters = new List<ListeningFillMeter>();
    protected UIGrid toolHoldingGrid = null;
    protected UIGrid toolEntryPointGrid = null;
    /// <summary>
    /// On first read, resolves lazily to the game manager's tool selector object, which
    /// TweenToolBar slides in and out.
    /// </summary>
    protected GameObject toolbar
    {
        get
        {
            if (_toolbar == null)
            {
                _toolbar = PetVetGameManager.Instance.toolSelector.gameObject;
            }

            return _toolbar;
        }

        set
        {
            _toolbar = value;
        }
    }

    protected GameObject _toolInstance = null;
    protected GameObject toolInstance
    {
        get
        {
            return _toolInstance;
        }

        set
        {
            _toolInstance = value;
        }
    }

    /// <summary>
    /// Both grids are looked up by exact scene name, and GameObject.Find only returns active
    /// objects, so they must exist and be active when Start runs.
    /// </summary>
    protected virtual void Start()
    {
        toolHoldingGrid = GameObject.Find("ToolHoldingGrid").GetComponent<UIGrid>();
        toolEntryPointGrid = GameObject.Find("ToolEntryPointGrid").GetComponent<UIGrid>();
    }


    /// <summary>
    /// Steps marked Skip subscribe to nothing and show no menu.
    /// </summary>
    public override void Init()
    {
        base.Init();
        if (!Skip)
        {
            NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.ToolSelected, this, OnToolSelected);
            NotificationCenter.Instance.SubscribeToEvent("MeterDone", this, MeterFinished);
            EnableToolChoice();
        }   
    }

    protected virtual void SpawnTools(GameObject tool)
    {       
        _toolInstance = SpawnAtHoldingGrid(tool);
    }

    /// <summary>
    /// Builds a new list on each call, sized to SequenceSpawnObjects, and replaces the previous
    /// reference. Each entry comes from one of three sources: an existing scene zone, the pet's
    /// X-ray asset, or the entry's own prefab.
    /// </summary>
    protected virtual void SpawnSequenceSpanws()
    {
        _additionalSpawnedInstances = new List<GameObject>(SequenceSpawnObjects.Count);
        foreach(SequenceSpawn spawnItem in SequenceSpawnObjects)
        {
            GameObject spawned;
            if (spawnItem.alreadyExisting)
            {              
                // Using exact name of prefab in inspector, find it in the scene
                List<OverlapZone> oz = new List<OverlapZone>(FindObjectsOfType<OverlapZone>());
                // A scene OverlapZone must be named exactly like the prefab, because Find returns
                // null when none matches.
                spawned = oz.Find(x => x.name == spawnItem.Prefab.name).gameObject;
            }
            else if(stepName == PetVetGameManager.GameSteps.XRay)
            {
                Transform t = GameObject.Find(spawnItem.SpawnParentName).transform;
                GameObject prefab = PetVetAssetLoaderUtility.GetPetXRay(PetVetGameManager.Instance.currentPet.petName);
                spawned = GameObject.Instantiate(prefab, t, true) as GameObject;
                spawned.transform.localScale = prefab.transform.localScale;
                spawned.transform.localPosition = prefab.transform.localPosition;
            }
            else
            {
                // Copying the prefab's local scale and position places the instance relative to
                // its new parent, as laid out in the prefab.
                Transform t = GameObject.Find(spawnItem.SpawnParentName).transform;
                spawned = GameObject.Instantiate(spawnItem.Prefab, t);
                spawned.transform.localScale = spawnItem.Prefab.transform.localScale;
                spawned.transform.localPosition = spawnItem.Prefab.transform.localPosition;
            }

            _additionalSpawnedInstances.Add(spawned);
        }
    }

    /// <summary>
    /// Overridable hook; the base version only shows the menu.
    /// </summary>
    protected virtual void EnableToolChoice()
    {
        ShowMenu();
    }

    protected virtual void ShowMenu()
    {
        // When ToolsMenu has a GenericItemSelectionDisplay, that display shows itself and calls
        // OnToolSelected(string) through onHide. Otherwise the menu and its parent are activated
        // and the toolbar slides in.
        GenericItemSelectionDisplay gs = ToolsMenu.GetComponent<GenericItemSelectionDisplay>();
        if (gs != null)
        {
          PetVetGameManager.Instance.PlayPetSound(true);
          gs.Show();
          gs.onHide = this.OnToolSelected;          
        }
        else
        {
            ToolsMenu.transform.parent.gameObject.SetActive(true);
            ToolsMenu.SetActive(true);
            TweenToolBar(true);
        }
    }

    protected virtual void HideMenu()
    {
        TweenToolBar(false);
        ToolsMenu.SetActive(false);
    }

    /// <summary>
    /// Events without a "toolType" key are ignored, and a value that is not a string arrives as
    /// null.
    /// </summary>
    protected virtual void OnToolSelected(Dictionary<string, object> eventParams)
    {
        if ((eventParams.ContainsKey("toolType")))
        {
           OnToolSelected(eventParams["toolType"] as string);  //toolname
        }
    }

    /// <summary>
    /// Only in Ice steps: dragging a tool spawns the sequence objects and meters and adopts the
    /// dragged object as the tool instance, without touching the menu or the grids.
    /// </summary>
    public void ToolDragged(GameObject draggedTool)
    {
        if (stepName == PetVetGameManager.GameSteps.Ice)
        {
            SpawnSequenceSpanws();
            SetupMeters();
            _toolInstance = draggedTool;
        }
    }

    /// <summary>
    /// Ice steps always use the first tool prefab and put a texture loaded by toolName from the Ice
    /// texture folder on its first child. The referenced prefab itself is changed, not an instance,
    /// so the texture carries over to later spawns.
    /// </summary>
    protected virtual void OnToolSelected(string toolName)
    {
        if (stepName == PetVetGameManager.GameSteps.Ice)
        {
            Debug.Log (" tool selected :   " +  toolName );
            GameObject toolPrefab = null;
            toolPrefab = ToolPrefabs[0];

           Texture t = (Texture)  Singleton<AssetManager>.Instance.GetAsset( toolName , "PetVet/Textures/Ice");

            if (t == null)
            {
                Debug.Log("**** tex is null");
            }

            toolPrefab.GetComponent<UITexture>().mainTexture = null;
            toolPrefab.transform.GetChild(0).GetComponent<UITexture>().mainTexture = t;

            SpawnTools(toolPrefab);
            SpawnSequenceSpanws();
            SetupMeters();          
            HideMenu();
            MoveToolToScene();
        }    
        else if (!string.IsNullOrEmpty(toolName))
        {
           
            GameObject toolPrefab = null;
            // A defined color name tints the first prefab with that color. Any other name picks
            // the prefab whose name matches while ignoring case and surrounding spaces, so " gauze
            // " matches "GAUZE". An unknown name leaves toolPrefab null, and nothing happens.
            if (ColorDefinitions.ColorDefined(toolName))
            {
                toolPrefab = ToolPrefabs[0];
                toolPrefab.GetComponent<UITexture>().color = ColorDefinitions.ColorFromString(toolName);
            }
            else
            {
                toolPrefab = ToolPrefabs.Find(tp => tp.name.Trim().ToUpper() == toolName.Trim().ToUpper());
            }

            if (toolPrefab != null)
            {
                SpawnTools(toolPrefab);
                SpawnSequenceSpanws();
                SetupMeters();
                HideMenu();
                MoveToolToScene();
            }
        }
    }


    private void MoveToolToScene()
    {
        MoveToEntryGrid(_toolInstance);
    }

    /// <summary>
    /// Public entry that ends the step by starting Outro.
    /// </summary>
    public virtual void OnToolActionComplete()
    {
        StartCoroutine(Outro());
    }

    /// <summary>
    /// Unsubscribing first stops further selections and meter events from reaching this step while
    /// it winds down. OnStepComplete fires MeterDoneDaley plus 0.1 seconds after the sound, so a
    /// delay of 1.5 gives 1.6 seconds.
    /// </summary>
    private IEnumerator Outro()
    {
        yield return new WaitForEndOfFrame();
        NotificationCenter.Instance.UnsubscribeFromEvent(this, PetVetNotificationNames.ToolSelected);
        NotificationCenter.Instance.UnsubscribeFromEvent(this, "MeterDone");

        if (PetVetGameManager.Instance.currentPet.isFantasy)
        {
            if (finishFantasySFX.Length > 0)
            {
                Singleton<SoundManager>.Instance.PlayFX(finishFantasySFX);
            }
        }
        else
        {
            if (finishSFX.Length > 0)
            {
                Singleton<SoundManager>.Instance.PlayFX(finishSFX);
            }
        }
        
        yield return new WaitForSeconds(MeterDoneDaley);
        
        Cleanup();
        
        yield return new WaitForSeconds(0.1f);
        OnStepComplete();
    }

    /// <summary>
    /// Destroys each spawned object after 0.1 seconds, except those named "HeadPoint", which stay
    /// in the scene. Objects found through alreadyExisting are in the list and are destroyed as
    /// well. The tool is moved back to the holding grid, its TweenAlpha is enabled to fade it, and
    /// it is destroyed after 2 seconds.
    /// </summary>
    protected virtual void Cleanup()
    {
        meters.Clear();
        MeterManager.Instance.ClearMeters();
        foreach(var spawned in _additionalSpawnedInstances)
        {
            if(spawned.name == "HeadPoint")
            {
                continue;    
            }
            else
            {
                GameObject.Destroy(spawned, .1f);
            }
        }

        MoveToHoldingGrid(_toolInstance);

        // If we see a tween on the object, enable it to tween off
        var tween = _toolInstance.GetComponent<TweenAlpha>();
        if(tween != null)
        {
            tween.enabled = true;
        }
        GameObject.Destroy(_toolInstance, 2.0f);
    }

    public override void OnStepComplete()
    {
        base.OnStepComplete();
        // Advances the game manager to its next state after the base completion runs.
        PetVetGameManager.Instance.StepGameState();
    }

    /// <summary>
    /// Adds one meter for each tracked OverlapZone in each spawn. If the shared meters list is
    /// still empty after a spawn's zones, a fallback meter goes on that spawn's first zone, or on
    /// the zone's parent when the spawn has a PetPainPointController. The fallback needs at least
    /// one zone and applies only while no earlier spawn has produced a meter.
    /// </summary>
    protected void SetupMeters()
    {
        foreach (GameObject spawned in _additionalSpawnedInstances)
        {
            List<OverlapZone> zones = new  List<OverlapZone>(spawned.GetComponentsInChildren<OverlapZone>());
                for (int j = 0; j < zones.Count; j++)
                {
                    if (zones[j].isTrackedZone)
                    {
                        meters.Add(MeterManager.Instance.AddBasicFillMeter(zones[j].gameObject));
                    }
                }

                if (meters.Count == 0)
                {
                Debug.Log(spawned.name);

                    if (spawned.GetComponent<PetPainPointController>() != null)
                    {
                        meters.Add(MeterManager.Instance.AddBasicFillMeter(zones[0].transform.parent.gameObject));
                    }
                    else
                    {
                        meters.Add(MeterManager.Instance.AddBasicFillMeter(zones[0].gameObject));
                    }
                }
        }
    }

    /// <summary>
    /// Only ListeningFillMeter events count. TrueForAll is true for an empty list, so with no
    /// meters any such event completes the step.
    /// </summary>
    protected void MeterFinished(Dictionary<string, object> eventData)
    {
        if (eventData.ContainsKey("MeterType") && (string) eventData["MeterType"] == "ListeningFillMeter")
        {
            if (meters.TrueForAll(delegate(ListeningFillMeter meter)
                                             {
                                                 return meter.IsFinished();
                                             }))
            {
                OnToolActionComplete();
            }
        }
    }

    /// <summary>
    /// NGUITools.AddChild parents the instance under the holding grid. It is then snapped to the
    /// grid's position, given the prefab's lossyScale as its local scale, and given the prefab's
    /// rotation.
    /// </summary>
    protected GameObject SpawnAtHoldingGrid(GameObject prefab)
    {
        GameObject nObj = NGUITools.AddChild(toolHoldingGrid.gameObject, prefab);
        nObj.transform.position = nObj.transform.parent.position;
        nObj.transform.localScale = prefab.transform.lossyScale;
        nObj.transform.localRotation = prefab.transform.localRotation;
        return nObj;
    }

    protected void MoveToEntryGrid(GameObject objectToMove)
    {
        MoveToGrid(objectToMove, toolEntryPointGrid, toolHoldingGrid);
    }

    protected void MoveToHoldingGrid(GameObject objectToMove)
    {
        MoveToGrid(objectToMove, toolHoldingGrid, toolEntryPointGrid);
    }

    /// <summary>
    /// Removes the object from the source grid if it is there. Then every UIDragObject under this
    /// step is disabled, not only the one on the moved object. The object is reparented, its
    /// widgets are told about the new parent, and it is added to the target grid, whose Reposition
    /// lays it out.
    /// </summary>
    private void MoveToGrid(GameObject objectToMove, UIGrid toGrid, UIGrid fromGrid)
    {
        Vector3 origScale = objectToMove.transform.localScale;
        //Check to see if the tool is in the source grid and remove if it is
        if (fromGrid.GetChildList().Contains(objectToMove.transform))
        {
            fromGrid.RemoveChild(objectToMove.transform);
            fromGrid.Reposition();
        }

        foreach(UIDragObject drags in this.GetComponentsInChildren<UIDragObject>())
        {
            drags.enabled = false;
        }

        Vector3 origPos = objectToMove.transform.position;
        // Assigning parent directly keeps the world position, so the saved scale and position
        // restore the object exactly before the grid takes over.
        objectToMove.transform.parent = toGrid.transform;

        List<UIWidget> widgets = new List<UIWidget>(objectToMove.GetComponents<UIWidget>());
        foreach (UIWidget widget in widgets)
        {
            widget.ParentHasChanged();
        }

        objectToMove.transform.localScale = origScale;
        objectToMove.transform.position = origPos;
        
        toGrid.AddChild(objectToMove.transform);
        toGrid.Reposition();
    }
    
    /// <summary>
    /// Fades the background together with the toolbar. Showing moves the toolbar to local y 252 and
    /// hiding moves it to y 500, each over 1 second; hiding then calls OnHideFinish on the toolbar.
    /// </summary>
    private void TweenToolBar(bool show)
    {
		PetVetGameManager.Instance.tutorialManager.FadeBackground(show);
        if (show)
        {
            iTween.MoveTo(toolbar, iTween.Hash("position", new Vector3(-1f, 252f, 0), "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutBack));
        }
        else
        {
            iTween.MoveTo(toolbar,
                          iTween.Hash("position", new Vector3(-1f, 500f, 0), "time", 1f, "islocal", true,
                                      "easetype", iTween.EaseType.easeInOutBack,
                                      "oncompletetarget", toolbar, "oncomplete", "OnHideFinish"
                              ));
        }
    }
}
