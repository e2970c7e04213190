/*
 * Turns a vertical drag on an ice item in a selection list into a drag of a freshly spawned ice
 * tool. Init must supply the list and the ice sequence before any drag starts. The spawn hides the
 * list, hands the tool to the sequence and moves the current touch over to the tool.
 */
using UnityEngine;

public class IceDragable : DragItem
{
    GenericItemSelectionDisplay itemSec;
    GenericSequence iceSec;
    UITexture uITexture;
    private void Awake()
    {
        uITexture = GetComponent<UITexture>();
    }

    public void Init(GenericItemSelectionDisplay itemSec, GenericSequence iceSec)
    {
        this.itemSec = itemSec;
        this.iceSec = iceSec;
    }
    public virtual void OnDragStart()
    {

        Vector2 delta = UICamera.currentTouch.totalDelta;

        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) return;      //ignore horizontal drag


        itemSec.SilentHide();
        GameObject iceTool = Instantiate(iceSec.ToolPrefabs[0], transform.position, Quaternion.identity, GameObject.Find("ToolHoldingGrid").transform);
        iceTool.transform.localScale = Vector3.one * 0.75f;
        iceSec.ToolDragged(iceTool);

        iceTool.GetComponent<UITexture>().mainTexture=null ;
       iceTool.transform.GetChild(0).GetComponent<UITexture>().mainTexture = uITexture.mainTexture ;
       

        // Reassigning dragged and pressed, then sending OnPress and OnDrag, lets the same touch
        // carry on moving the new tool instead of this item.
        UICamera.currentTouch.dragged = iceTool;
        UICamera.currentTouch.pressed = iceTool;


        iceTool.GetComponent<IceBagSFX>().SendMessage("Start");

        iceTool.GetComponent<UIDragObject>().SendMessage("OnPress", true);
        iceTool.GetComponent<UIDragObject>().SendMessage("OnDrag", Vector2.zero);


    }
}
