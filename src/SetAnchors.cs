/*
 * Anchors a UI rect to the object named UIPanel during Awake, then sets each of its four sides
 * from the Inspector values.
 */
using UnityEngine;

public class SetAnchors : MonoBehaviour
{

    public anchorSideLeftRight leftAnchor;
    public float left;
    public anchorSideLeftRight rightAnchor = anchorSideLeftRight.RIGHT;
    public float right;
    public anchorSideTopBottom bottomAnchor;
    public float bottom;
    public anchorSideTopBottom topAnchor = anchorSideTopBottom.TOP;
    public float top;

    public UIRect UIScript;
    private Transform uiRoot;



    public enum anchorSideTopBottom
    {
        BOTTOM = 0,
        TOP = 1,
    };
    public enum anchorSideLeftRight
    {
        LEFT = 0,
        RIGHT = 1,
    };

    // Use this for initialization
    void Awake()
    {
        if (GameObject.Find("UIPanel"))
            uiRoot = GameObject.Find("UIPanel").transform;
        anchor();
    }

    private void anchor()
    {
        if (uiRoot != null && UIScript != null)
        {
            UIScript.SetAnchor(uiRoot);
        }

        if (UIScript != null)
        {
            // The enum value, 0 or 1, is the relative point on the target's side, and the float is
            // an offset added to it. The defaults therefore stretch the rect to the target's
            // edges.
            UIScript.leftAnchor.Set((int)leftAnchor, left);
            UIScript.rightAnchor.Set((int)rightAnchor, right);
            UIScript.bottomAnchor.Set((int)bottomAnchor, bottom);
            UIScript.topAnchor.Set((int)topAnchor, top);
        }

    }
}
