/*
 * Time-based meter value for IMeterable. CurrentValue is accumulated seconds scaled by a
 * multiplier, and MaxValue is TotalTime. Start hands this object to Handler, and a tool selection
 * sets MaxValue to the premium or standard base time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimedMeterData : CSMonoBehaviour, IMeterable
{
    public OverlapEventHandler Handler;

    public bool Filling = false;
    public bool Drains = false;
    public float TotalTime = 0.0f;
    public float targetValue = 0.0f;
    private float _multiplier = 1.0f;

    private float _elapsedTime;

    private float addValue;

    public float CurrentValue {
        get { return _elapsedTime; }
        set { _elapsedTime = value; }
    }

    public float MaxValue
    {      
        get { return TotalTime; }
        set { TotalTime = value; }
          
    }

    private float IncreaseRate
    {
        get
        {
            return Time.deltaTime * _multiplier;
        }
    }

    private void Start()
    {
        NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.ToolSelected, this, this.OnToolSelectionHandler);

        if (Handler != null)
        {
            Handler.Setup(this);
        }
    }

    /// <summary>
    /// Takes the last value in the event's dictionary as the selected PetVetToolItem.
    /// </summary>
    void OnToolSelectionHandler(Dictionary<string,object> tools)
    {
        List<object> eventValues = new List<object>();
        eventValues.AddRange(tools.Values);
        int idx = eventValues.Count - 1;
        MaxValue = (eventValues[idx] as PetVetToolItem).isPremium ? TreatmentConstants.premiumItemBaseTime : TreatmentConstants.standardItemBaseTime;

    }

    void Update()
    {
        // A pending targetValue feeds in at half the rate and is counted down equally. With
        // deltaTime 0.02 and multiplier 1, each frame adds 0.01, so a pending 1.0 takes 100
        // frames. The countdown can end slightly below zero.
        if(targetValue > 0f)
        {
            _elapsedTime += IncreaseRate/2;
            targetValue -= IncreaseRate / 2;
        }

        // Filling takes priority. Draining happens only when not filling, and the clamp keeps the
        // value from going below zero.
        if (Filling)
        {
            _elapsedTime += IncreaseRate;
        }
        else if (Drains && _elapsedTime > 0f)
        {
            _elapsedTime -= Mathf.Clamp(IncreaseRate, 0, _elapsedTime);
        }
    }

    public void StartCounting()
    {
        Filling = true;
    }

    /// <summary>
    /// percentage is a fraction of TotalTime; a TotalTime of 10 with 0.25 queues 2.5 more.
    /// </summary>
    public void CountToAddedPercentage( float percentage ){
        Debug.Log( "CountToAddedPercentage " + percentage + gameObject.name);
        addValue = TotalTime * percentage;
        targetValue += addValue;
    }

    public void StopCounting()
    {
        Filling = false;
    }

    public void SetMultiplier(float multiplier)
    {
        _multiplier = multiplier;
    }
}
