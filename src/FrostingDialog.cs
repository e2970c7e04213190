/*
 * Fills a scroll view with one instance of each frosting prefab found under Resources, laid out in
 * two columns. When an item is tapped, the dialog records that item's name and closes.
 */
using UnityEngine;

public class FrostingDialog : BaseDialog, InputListener
{
    public UIScrollView scrollView;

    GameObject[] frostings;
    public int Item_Dim = 100;
    public int Item_Sp = 10;

    void Start()
    {
        base.Start();

        if (scrollView == null)
        {
            Debug.LogError("A scroll view is needed to display items");
            return;
        }

        GameObject[] pfrostings = Resources.LoadAll<GameObject>("Prefabs/PastryChef/cakefrostings");
        // With no scroll view or no prefabs, the dialog logs an error and stays empty.
        if (pfrostings.Length == 0)
        {
            Debug.LogError("Cake mix prefabs not found");
            return;
        }

        frostings = new GameObject[pfrostings.Length];

        int loop = 0;
        float startY = 180f;
        foreach (GameObject pfrosting in pfrostings)
        {
            GameObject obj = Instantiate(pfrosting);
            obj.transform.parent = scrollView.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            int dim = (int)(Item_Dim * 0.85f);
            UIWidget w = obj.GetComponent<UIWidget>();
            w.SetDimensions(dim, dim);

            // Configure scroll related components
            InputHandler handler = obj.GetComponent<InputHandler>();
            // The items do not drag themselves: UIDragScrollView passes drags to the scroll view,
            // and taps come back to OnTap through the listener.
            handler.Draggable = false;
            handler.Listener = this;
            obj.AddComponent<UIDragScrollView>();

            // Position it
            Vector3 v = obj.transform.localPosition;
            // Even indices go left of centre and odd ones right. With the defaults 100 and 10,
            // item 0 sits at (-60, 130), item 1 at (60, 130) and item 2 at (-60, 20).
            v.x -= loop % 2 == 0 ? Item_Dim * 0.5f + Item_Sp : -(Item_Sp + Item_Dim * 0.5f);
            v.y = startY - (loop / 2) * (Item_Dim + Item_Sp) - Item_Dim * 0.5f;
            obj.transform.localPosition = v;

            // Update loop var
            frostings[loop++] = obj;
        }
    }

    #region IInputListener implementation

    public void OnDragStart(GameObject obj) { }
    public void OnDragUpdate(GameObject obj) { }
    public void OnDragComplete(GameObject obj) { }
    public void OnTap(GameObject obj)
    {
        // The tapped object's name becomes the selection before the dialog hides.
        lastSel = obj.name;

        Hide();
    }
    public void OnDragRotationComplete(GameObject obj) { }
    public void OnCycleComplete(GameObject obj) { }
    public void OnNothing(GameObject obj) { }

    #endregion IInputListener implementation
}
