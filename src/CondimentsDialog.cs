using UnityEngine;
using TheChef;

/// <summary>
/// This controls the topping dialog for decorating a cake and building a hamburger.
/// It populates a UIGrid with the condiment prefabs and hides itself when one of them is tapped.
/// </summary>
public class CondimentsDialog : BaseDialog, InputListener
{
    public Vector3 startPosition;
    private GameObject[] condiments;

    // Place all the items in here
    public UIGrid gridToPopulate;

    // these can be overridden by the parent to adjust dimensions
    public int Item_Dim = 100;
    public int Item_Sp = 10;

    private void Start()
    {
        populateDialog();
    }
    /// <summary>
    /// If there is a UIGrid assigned, it will fill it with the items.
    /// Take all prefabs in Resources/Prefabs/PastryChef/condiments
    /// </summary>
    public void populateDialog()
    {
        // Runs BaseDialog's setup before filling the grid. Start here only calls this method, so
        // this is where the base setup happens.
        base.Start();
        if (gridToPopulate == null)
        {
            Debug.LogError("A scroll view is needed to display items");
            return;
        }

        // Loads every GameObject in that Resources folder. If the folder is empty, the error is
        // logged and the grid is left unfilled.
        GameObject[] assets = Resources.LoadAll<GameObject>("Prefabs/PastryChef/condiments");
        if (assets.Length == 0)
        {
            Debug.LogError("Cake mix prefabs not found");
            return;
        }
        condiments = new GameObject[assets.Length];
        int index = 0;
        float frostingDimOffset = (4f) * 45f;
        foreach (GameObject asset in assets)
        {
            // Each prefab must carry a UIWidget and an InputHandler, or the calls below fail on a
            // null component.
            GameObject condiment = GameObject.Instantiate(asset);

            condiment.transform.parent = gridToPopulate.transform;
            condiment.transform.localPosition = Vector3.zero;
            condiment.transform.localScale = Vector3.one;
            // Items are drawn at 85% of Item_Dim. With the default of 100, each item is 85 by 85.
            var size = (int)(Item_Dim * 0.85f);

            UIWidget widget = condiment.GetComponent<UIWidget>();
            widget.SetDimensions(size, size);
            InputHandler handler = condiment.GetComponent<InputHandler>();
            // Items are not dragged themselves. The UIDragScrollView added below lets a drag on an
            // item scroll the list instead.
            handler.Draggable = false;
            handler.Listener = this;
    
            condiment.AddComponent<UIDragScrollView>();
        }
        // Called once, after every child is parented, so the UIGrid lays out the full set in one
        // pass.
        gridToPopulate.Reposition();

        gameObject.transform.localPosition = startPosition;
    }

    #region InputListener Methods - Met when a drag or tap is performed

    public void OnDragStart(GameObject obj)
    {
    }

    public void OnDragUpdate(GameObject obj)
    {
    }

    public void OnDragComplete(GameObject obj)
    {
    }

    public void OnTap(GameObject obj)
    {
        mkDebug.LogWarning("Tapped " + obj.name, null, DebugID.WARNING);
        // The tapped item's name is stored before hiding. Unity names an instance after its prefab
        // with "(Clone)" appended.
        lastSel = obj.name;
        Hide();
    }

    public void OnDragRotationComplete(GameObject obj)
    {
    }

    public void OnCycleComplete(GameObject obj)
    {
    }

    public void OnNothing(GameObject obj)
    {
    }
    #endregion

}
