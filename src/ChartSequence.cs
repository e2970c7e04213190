/*
 * Runs the chart step of the vet game. On Init it places a chart prefab under the manager's UI
 * root, may spawn one extra prefab and play an extra sound, then hands itself to the chart and
 * schedules the chart's Init after a delay. OnStepComplete destroys everything spawned and the
 * chart, then advances the game state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChartSequence :  PetVetGameStepBase
{
    public GameObject ChartPrefab;

    GameObject _chartInstance;
    Chart _chart;

    [Space(20)]
    public float stepDelayTimeIn;

    public string additionalSFX;

    public List<GameObject> additionalSpawns = new List<GameObject>();
    public List<GameObject> SpawnedItems = new List<GameObject>();

    public override void Init()
    {
        base.Init();

        // load in the chart prefab as a child to the canvas
        _chartInstance = Instantiate(ChartPrefab, PetVetGameManager.Instance.UIRoot.transform);
        _chartInstance.transform.localPosition = new Vector3(0, -1000, 0);
        _chartInstance.transform.localScale = ChartPrefab.transform.localScale;

        //spawn the chart bucket or another spawnable
        if(additionalSpawns.Count > 0)
        {
            // Only the first entry of additionalSpawns is instantiated, and any later entries are
            // ignored; it is tracked in SpawnedItems so OnStepComplete can destroy it.
            var chartBucket = Instantiate(additionalSpawns[0], PetVetGameManager.Instance.UIRoot.transform);
            chartBucket.transform.localScale = Vector3.one;
            chartBucket.transform.localPosition = Vector3.zero;
            chartBucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
            SpawnedItems.Add(chartBucket);
        }

        // An empty string skips the extra sound.
        if(additionalSFX.Length > 0)
        {
            SoundManager.Instance.PlayFX(additionalSFX, false);
        }
        
        _chart = _chartInstance.GetComponentInChildren<Chart>();

        _chart.Sequence = this;
        // Invoke calls the chart's Init by name after stepDelayTimeIn seconds, so Sequence must be
        // assigned before that call runs.
        _chart.Invoke("Init", stepDelayTimeIn);
    }

    public override void OnStepComplete()
    {
        base.OnStepComplete();
        foreach(GameObject item in SpawnedItems)
        {
            Destroy(item);
        }

        Destroy(_chartInstance);
        _chart = null;
        PetVetGameManager.Instance.StepGameState();
    }
}
