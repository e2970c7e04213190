/*
 * Each frame, checks whether every watched object is null or inactive. Once that holds, the plate
 * slides 1050 units right and deactivates itself. The complete flag and nulling the list make the
 * slide start only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButterPlate : MonoBehaviour {

	public List<GameObject> itemsToWatch;


	bool complete;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{


        if (itemsToWatch!=null)
        {
            foreach(GameObject g in itemsToWatch)
            {
                if(g!=null)
                {
                    if(g.activeSelf)
                    {
                        // Any active watched item ends this frame's check early.
                        return;
                    }
                }
            }
        }

        if (complete == false)
        {
            complete = true;
            itemsToWatch = null;
            iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(this.gameObject.transform.localPosition.x + 1050, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z), "time", 1.65f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", this.gameObject, "oncomplete", "DisableItem"));
        }
		

	}

    void DisableItem()
    {
        this.gameObject.SetActive(false);
    }
}
