/*
 * Runs the X-ray diagnosis step of the vet game. Init subscribes to "MeterDone" and spawns the
 * vet's X-ray tool into the holding grid. DisplayIntro then waits delayBeforeShow seconds, shows
 * the tool selector for "XRay" and subscribes to tool selection. Each time a listening meter
 * reports done, MeterFinished checks every ListeningFillMeter in the scene. Once all of them are
 * finished, it starts the outro, which fades the tool, destroys it and the meter grid, completes
 * the step and advances the game state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DiagnosisSequence : PetVetGameStepBase
{
    public List<GameObject> XRayPrefabs;
    public List<XRayScreen> xRayScreens;
    public UIGrid ToolHoldingGrid;
    public UIGrid ToolEntryPointGrid;


    public float delayBeforeShow = 1.0f;

    private List<ListeningFillMeter> PainPointMeters = new List<ListeningFillMeter>();

    private bool _outroStarted;

    // the vet's xray
    private GameObject _xrayInstance;

    //pet's visible xray
    private GameObject _petXrayInstance;

    public override void OnGameStateChanged(Dictionary<string, object> parms)
    {
        base.OnGameStateChanged(parms);
    }

    public override void Init()
    {
        base.Init();

        // Cleared on every Init so each run of the step can start its outro once.
        _outroStarted = false;

        NotificationCenter.Instance.SubscribeToEvent("MeterDone", this, MeterFinished);

        SpawnTools();
    }

    private void SpawnTools()
    {
        _xrayInstance = GameObject.Instantiate(XRayPrefabs[0], ToolHoldingGrid.transform);
        // Placed at the grid's position with unit scale, whatever the prefab held, before the grid
        // lays it out.
        _xrayInstance.transform.position = _xrayInstance.transform.parent.position;
        _xrayInstance.transform.localScale = Vector3.one;

        ToolHoldingGrid.AddChild(_xrayInstance.transform);
        ToolHoldingGrid.Reposition();

		StartCoroutine(DisplayIntro());
    }

    private void OnToolSelectionHandler(Dictionary<string, object> parms)
    {
	}

    private void MeterFinished(Dictionary<string, object> eventData)
    {
        // MeterDone is also checked for its type; only listening meters count toward this step.
        if (eventData.ContainsKey("MeterType") &&
            (string)eventData["MeterType"] == "ListeningFillMeter")
        {
            // The meters are gathered from the scene each time, and the outro starts only once.
            PainPointMeters.Clear();
            PainPointMeters.AddRange(FindObjectsOfType<ListeningFillMeter>());
            // With three meters and two finished, nothing happens, and the third MeterDone starts
            // the outro; if no meters are found, TrueForAll returns true and the outro starts.
            if (!_outroStarted && PainPointMeters.TrueForAll(meter => meter.IsFinished()))
            {
                _outroStarted = true;
                StartCoroutine(DisplayOutro());
            }
        }
    }

    private IEnumerator DisplayOutro()
    {
        GameObject.Destroy(_petXrayInstance);

        _xrayInstance.GetComponent<TweenAlpha>().enabled = true;

        // Gives the alpha tween a quarter second before the tool is destroyed.
        yield return new WaitForSeconds(0.25f);

        EndSequenceCleanup();

        OnStepComplete();
    }

    private void EndSequenceCleanup()
    {
        GameObject.Destroy(_xrayInstance);

        // Looked up by its instantiated clone name, so only an object spawned from a prefab named
        // MeterGrid is found.
        GameObject meterSpawnPoint = GameObject.Find("MeterGrid(Clone)");

        if (meterSpawnPoint != null)
        {
            GameObject.Destroy(meterSpawnPoint);
        }
    }

    private IEnumerator DisplayIntro()
    {
        yield return new WaitForSeconds(delayBeforeShow);

		PetVetGameManager.Instance.toolSelector.Show("XRay");

		NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.ToolSelected, this, OnToolSelectionHandler);
	}


    public override void OnStepComplete()
    {
		Debug.Log ("sup");
        base.OnStepComplete();
		NotificationCenter.Instance.UnsubscribeFromEvent(this, PetVetNotificationNames.ToolSelected);

        PetVetGameManager.Instance.StepGameState();


    }
}
