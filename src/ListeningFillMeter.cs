/*
 * Shows a watched meter's fill ratio on a child sprite named Fill and announces once when it is
 * full. Awake finds the watched object, by name if none was assigned, and resets its value to 0.
 * Update writes the ratio each frame. When the ratio reaches 1, LateUpdate posts a MeterDone event
 * and further updates stop.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListeningFillMeter : MonoBehaviour
{
	public GameObject WatchObject;
	public string WatchObjectName;

	private UITexture _meterUITex;
	private GameObject _fill;
	private UIBasicSprite _fillSprite;
	private IMeterable _watchedMeter;
	private bool _finished;
	private bool _justFinished;

	public float _meterPercentFilled
	{
		get
		{
			float filled = 1.0f;

			if (!_finished && !_justFinished)
            {
				// Example: current 3 and max 4 give 0.75. Reading the property at 1 sets
				// _justFinished, which LateUpdate acts on in the same frame.
				filled = Mathf.Clamp(_watchedMeter.CurrentValue / _watchedMeter.MaxValue, 0.0f, 1.0f);

				if (filled >= 1.0f)
					_justFinished = true;
			}

			return filled;
		}
	}

	void Awake()
	{
		if (WatchObject == null && string.IsNullOrEmpty(WatchObjectName) == false)
		{
			WatchObject = GameObject.Find(WatchObjectName);
		}
		if (WatchObject != null)
		{
			_watchedMeter =  WatchObject.GetComponent<IMeterable>();
            Debug.Log("meter current value= "+ _watchedMeter.CurrentValue);
			_watchedMeter.CurrentValue = 0.0f;
		}

		_meterUITex = GetComponent<UITexture>();
		_fill = transform.FindChild("Fill").gameObject;
		_fillSprite = _fill.GetComponent<UIBasicSprite>();
	}

	void Update()
	{
		if (!_finished)
		{
            
			_fillSprite.fillAmount = _meterPercentFilled;
		}
	}

	void LateUpdate()
	{
		if (_justFinished)
		{
			OnFinished();
		}
	}

	void OnFinished()
	{
		_finished = true;
		_justFinished = false;

		Dictionary<string, object> hashedVars = new Dictionary<string, object>();
		hashedVars.Add("MeterType", "ListeningFillMeter");
		hashedVars.Add("MeterObject", this);
		hashedVars.Add("DataObject", WatchObject);

		NotificationCenter.Instance.PostEvent("MeterDone", this, hashedVars);
	}

	public bool IsFinished()
	{
		return _finished;
	}
}
