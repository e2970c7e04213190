/*
 * Keeps a single instance that creates fill meters from a prefab in Resources, lays them out in
 * the scene's MeterGrid and destroys them all on request. A second instance destroys its own
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeterManager : MonoBehaviour {
	
	public static MeterManager Instance;
	
	GameObject _basicFillMeterPrefab;
	Transform _UIRoot;
	
	UIGrid _meterGrid;
	protected UIGrid meterGrid
	{
		get
		{
			if (_meterGrid == null)
			{
				// Found by name on first use, then cached.
				_meterGrid = GameObject.Find("MeterGrid").GetComponent<UIGrid>();
			}
			
			return _meterGrid;
		}
		set
		{
			_meterGrid = value;
		}
	}
	
	List<GameObject> _meterInstances = new List<GameObject>();
	
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			_basicFillMeterPrefab = Resources.Load<GameObject>("PGChanges/BasicFillMeter");
			_UIRoot = PetVetGameManager.Instance.UIRoot.transform;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// watchObject should only be null for testing purposes.
	public ListeningFillMeter AddBasicFillMeter(GameObject watchObject = null)
	{
		ListeningFillMeter meter = _basicFillMeterPrefab.GetComponent<ListeningFillMeter>();
		
		// Set on the prefab itself before cloning, so the clone already carries the watch object
		// when its Awake runs during Instantiate.
		meter.WatchObject = watchObject;
		
		GameObject meterToPlace = Instantiate(_basicFillMeterPrefab, meterGrid.transform);

		meterToPlace.transform.localScale = _basicFillMeterPrefab.transform.localScale;
		
		meterGrid.AddChild(meterToPlace.transform);
		meterGrid.repositionNow = true;
		
		_meterInstances.Add(meterToPlace);
		
		return meterToPlace.GetComponent<ListeningFillMeter>();
	}
	
	public void ClearMeters()
	{
		for (int index = _meterInstances.Count - 1; index >= 0; index--)
		{
			// Each destroy waits 0.1 s. The list is emptied at once, so later calls won't touch
			// these objects again.
			Destroy(_meterInstances[index], .1f);
		}
		
		_meterInstances.Clear();
	}

}
