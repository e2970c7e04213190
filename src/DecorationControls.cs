/*
 * Makes decoration items draggable, with a looping wiggle that stops when a drag begins. Start
 * looks up the item's z-depth from the open decoration selector and stores it. On release, that
 * depth is written back to the texture.
 */
using UnityEngine;

public class DecorationControls : UIDragDropItem {
	private int myDepth;
	public bool stopOnDragStart = true;

	protected override void Start() {
        GameObject decorationDialogPage = GameObject.Find("ScrollableSelector_master(Clone)");
        if (decorationDialogPage == null)
        {
            decorationDialogPage = GameObject.Find("ScrollableSelector_master(Clone)");
        }

        if (decorationDialogPage != null)
        {
            // The item is matched by its FileName plus "_SD" against the texture name. Its depth
            // is ZDepth × 10, so for example ZDepth 3 gives depth 30.
            myDepth = decorationDialogPage.GetComponent<SideSelectionDialogDecoration>().items.Find(x => x.FileName + "_SD" == base.gameObject.GetComponent<UITexture>().mainTexture.name).ZDepth * 10;
            iTween.RotateTo(gameObject, iTween.Hash("name", "danceInPlace", "z", 20f, "time", 1f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutElastic));
        }
        base.Start();
	}

	public override void OnDragDropStart() {
		if(stopOnDragStart){
			// Starting a drag rotates the item back to 0°, which ends the wiggle.
			iTween.RotateTo(gameObject, iTween.Hash("name", "backToZero", "z", 0f, "time", .5f, "islocal", true, "looptype", iTween.LoopType.none));
		}
		base.OnDragDropStart();
	}

	// called when release
	protected override void OnDragDropRelease(GameObject surface) {
		// The stored depth is restored before the base release logic runs.
		gameObject.GetComponent<UITexture>().depth = myDepth;
		base.OnDragDropRelease (surface);
	}
}
