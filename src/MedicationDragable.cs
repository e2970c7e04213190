/*
 * A vertical drag on a pill item passes its texture and transform to the MedicationSequence found
 * at Awake, which snaps the bottle under the touch.
 */
using UnityEngine;

public class MedicationDragable :DragItem
{
    MedicationSequence ms ;
    UITexture uITexture;

    void Awake()
    {
        ms = FindObjectOfType<MedicationSequence>();
        uITexture =GetComponent<UITexture>();
    }




    public virtual void OnDragStart()
    {
        Vector2 delta = UICamera.currentTouch.totalDelta;
        
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) return;      //ignore horizontal drag
        
        
        ms.PillDragged(uITexture.mainTexture,transform);
    }
}
