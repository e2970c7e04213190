/*
 * On Start, logs a header and dumps the cupcake groups, which also builds the accessory catalog on
 * first use.
 */
using UnityEngine;

public class CatalogLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Debug.Log("Requesting elements in CatalogGroupList...");
        AccessoryGroupCatalog.Instance.printCupcakeContent();
	}

}
