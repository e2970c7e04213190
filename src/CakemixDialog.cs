using UnityEngine;

/// <summary>
/// Pop-up grid of every prefab under Resources/Prefabs/PastryChef/cakemixes. Tapping one stores its
/// name in LastSel and hides the dialog.
/// </summary>
public class CakemixDialog : BaseDialog, InputListener
{
    public UIScrollView scrollView = null;

	GameObject[] mixes;	
	
	public int Item_Dim = 100;
    public int Item_Sp = 10;

    void Start()
    {
        // Runs first so the dialog starts collapsed even if item setup stops early below.
        base.Start();

        if (scrollView == null)
        {
            Debug.LogError("A scroll view is needed to display items");
            return;
        }

        GameObject[] prefabs = Resources.LoadAll<GameObject>("Prefabs/PastryChef/cakemixes");

        if (prefabs.Length == 0)
        {
            Debug.LogError("Cake mix prefabs not found");
            return;
        }

        mixes = new GameObject[prefabs.Length];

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
            // Each prefab needs a UIWidget and an InputHandler; without them these calls throw.
            handler.Draggable = false;
            handler.Listener = this;

            //creates a UIDragScrollView on the item so the user can still scroll while having their finger ontop of item
            clone.AddComponent<UIDragScrollView>();

            //Position the item
            Vector3 pos = clone.transform.localPosition;
            // Two columns: even indices sit left of centre by Item_Dim/2 + Item_Sp, odd ones right
            // by the same; defaults give x = -60 or +60.
            pos.x -= ((i % 2) == 0 ? ((Item_Dim * 0.5f) + Item_Sp) : -(Item_Sp + (Item_Dim * 0.5f)));
            // Rows step down by Item_Dim + Item_Sp: defaults put items 0 and 1 at y 130 and items
            // 2 and 3 at y 20.
            pos.y = startY - ((i / 2) * (Item_Dim + Item_Sp)) - (Item_Dim * 0.5f);
            clone.transform.localPosition = pos;

            //Cache a reference to the item
            mixes[i++] = clone;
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
        // The name is the clone's, which Unity suffixes with "(Clone)".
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
