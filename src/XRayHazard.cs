/*
 * On start, finds the object named XRayPanel and reparents this object under it.
 */
using UnityEngine;

public class XRayHazard : MonoBehaviour {

    public GameObject XRayPanelToAttachTo;

    // Use this for initialization
    void Start () {
        XRayPanelToAttachTo = GameObject.Find("XRayPanel");
        this.transform.parent = XRayPanelToAttachTo.transform;

    }
}
