using UnityEngine;

/// <summary>
/// Pop-up grid of every prefab under Resources/Prefabs/PastryChef/cookiecutters. Tapping one stores
/// its name in LastSel and hides the dialog.
/// </summary>
public class CookieCutterDialog : BaseDialog, InputListener
{
	GameObject[] cutters;	
    public UIScrollView scrollView = null;
	
	public int Item_Dim = 100;
    public int Item_Sp = 10;

    void Start()
    {
        // Collapses the dialog before any early return, so a failed setup still leaves it hidden.
        base.Start();

        if (scrollView == null)
        {
            Debug.LogError("A scroll view is needed to display items");
            return;
        }

        GameObject[] prefabs = Resources.LoadAll<GameObject>("Prefabs/PastryChef/cookiecutters");

        if (prefabs.Length == 0)
        {
            Debug.LogError("Cake mix prefabs not found");
            return;
        }

        cutters = new GameObject[prefabs.Length];

        int i = 0;
        float startY = 180;

        foreach (GameObject obj in prefabs)
        {
            GameObject clone = GameObject.Instantiate(obj);
            clone.transform.parent = scrollView.transform;

            //Position it properly
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;

            //Need to scale the image so that it stays within the cell
            int size = (int)(Item_Dim * 0.85f);

            UIWidget widget = clone.GetComponent<UIWidget>();
            widget.SetDimensions(size, size);

            //Setup the double action groups
            InputHandler handler = clone.GetComponent<InputHandler>();
            // Every prefab must carry a UIWidget and an InputHandler, or these lines throw.
            handler.Draggable = false;
            handler.Listener = this;

            //creates a UIDragScrollView on the item so the user can still scroll while having their finger ontop of item
            clone.AddComponent<UIDragScrollView>();

            //Position the item
            Vector3 pos = clone.transform.localPosition;
            // Even indices go to the left column and odd to the right, each Item_Dim/2 + Item_Sp
            // from centre; defaults give x = -60 or +60.
            pos.x -= ((i % 2) == 0 ? ((Item_Dim * 0.5f) + Item_Sp) : -(Item_Sp + (Item_Dim * 0.5f)));
            // Each pair drops one row of Item_Dim + Item_Sp: with defaults, y is 130, then 20,
            // then -90.
            pos.y = startY - ((i / 2) * (Item_Dim + Item_Sp)) - (Item_Dim * 0.5f);
            clone.transform.localPosition = pos;

            //Cache a reference to the item
            cutters[i++] = clone;
        }
    }

    #region InputListener Members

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
        // Stores the clone's name, which carries Unity's "(Clone)" suffix.
        lastSel = obj.name;
        this.Hide();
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
