using UnityEngine;

/// <summary>
/// Marks this object as one pet body part. It adds no behaviour.
/// </summary>
public class PetBodyPart : MonoBehaviour {
    public PetController.PetBodyParts bodyPart;
	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
    void Update () {
	
	}

}
