using UnityEngine;
using System.Collections.Generic;

public class DecorationLayeringGroup : CSMonoBehaviour {
	public int minimumDrawLayer;
	public int numberOfObjects;
	
	// Use this for initialization
	void Start(){
		// subscribe to the new clicked event.
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.NewObjectClicked, this, NewObjectClicked);
	}

	/// <summary>
	/// Empty handler, so clicks received through this subscription change nothing.
	/// </summary>
	void NewObjectClicked(Dictionary<string, object> parms){
	}

	// Update is called once per frame
	void Update () {
	
	}
}
