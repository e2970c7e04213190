/*
 * Each frame copies this object's local position into the tagged X-ray panel's clip offset. Once
 * both tagged objects are found, it reparents the injury object under the panel a single time.
 */
using UnityEngine;

public class XRayPanelFollow : MonoBehaviour {

    public UIPanel XRayPanel;
    public GameObject XRayInjury;
    public Vector2 XRayPanelPosition;


    public bool XRayPanelfound = false;
    public bool XRayInjuryfound = false;
    public bool XRaySystemInitialized = false;

    // Use this for Finding the X-Ray Layer
    void Update()
    {


        // The frame that finds the panel skips the clip update; later frames copy local x and y
        // into clipOffset.
        if (XRayPanelfound == false && XRayPanel == null) {
            XRayPanel = GameObject.FindGameObjectWithTag("XRAY_panel").GetComponent<UIPanel>();
            XRayPanelfound = true;
        } else {
            XRayPanelPosition.x = transform.localPosition.x;
            XRayPanelPosition.y = transform.localPosition.y;
            XRayPanel.clipOffset = XRayPanelPosition;
        }

        if (XRayInjuryfound == false) {
            XRayInjury = GameObject.FindGameObjectWithTag("XRAY_injury");
            XRayInjuryfound = true;
        }

        if (XRaySystemInitialized == false && XRayInjuryfound == true && XRayPanelfound == true) {
            XRayInjury.transform.parent = XRayPanel.transform;
            XRayPanel.gameObject.SetActive(false);
            XRayPanel.gameObject.SetActive(true);
            XRaySystemInitialized = true;
        }
    }
}
