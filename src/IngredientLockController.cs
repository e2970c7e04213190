using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Locks a selection tile, or a draggable flavour, whose ingredient the player has not unlocked.
/// An ingredient is unlocked when Ingredient.ShouldLock says so (its pack owned, User.HasIAP), or
/// when it belongs to the everything pack and the player has its stars. A locked item gets the lock
/// icon (tapping it opens the store on the ingredient's pack) and its own collider is switched off.
/// A purchase re-checks it.
/// </summary>
public class IngredientLockController : CSMonoBehaviour
{
	public Ingredient ingredientRef;

	GameObject lockedItem;
	GameObject lockIcon;

	static bool IsUnlocked(Ingredient ing)
	{
		if (ing.Iap == BundleNames.PastryChefEverything && User.Instance.Stars >= ing.StarReq)
			return true;
		return !ing.ShouldLock();
	}

	/// <summary>
	/// Unlocked ingredients first, each group in its original order.
	/// </summary>
	public static List<Ingredient> SortByUnlocked(List<Ingredient> list)
	{
		List<Ingredient> sorted = list.FindAll(x => IsUnlocked(x));
		sorted.AddRange(list.FindAll(x => !IsUnlocked(x)));
		return sorted;
	}

	/// <summary>
	/// The lock icon's drag scrolls the list the tile sits in.
	/// </summary>
	public void CheckLock(Ingredient ing, GameObject tile, UIScrollView scrollView)
	{
		ingredientRef = ing;
		if (IsUnlocked(ing)) return;

		Lock(tile);
		if (lockIcon != null)
		{
			UIDragPanelContents drag = lockIcon.GetComponent<UIDragPanelContents>();
			if (drag != null)
				drag.draggablePanel = scrollView;
		}
	}

	/// <summary>
	/// For a flavour on the table: the lock icon is drawn at the given depth, over the flavour.
	/// </summary>
	public void CheckFlavorLock(Ingredient ing, int depth)
	{
		ingredientRef = ing;
		if (IsUnlocked(ing)) return;

		Lock(gameObject);
		if (lockIcon != null)
		{
			UIWidget widget = lockIcon.GetComponent<UIWidget>();
			if (widget != null)
				widget.depth = depth;
		}
	}

	void Lock(GameObject item)
	{
		lockedItem = item;
		Collider itemCollider = item.GetComponent<Collider>();
		if (itemCollider != null)
			itemCollider.enabled = false;

		GameObject prefab = Resources.Load<GameObject>("Prefabs/PastryChef/pastryChef_decorationLock");
		if (prefab != null)
		{
			lockIcon = NGUITools.AddChild(item, prefab);
			lockIcon.transform.localPosition = Vector3.zero;
			LockControls controls = lockIcon.GetComponentInChildren<LockControls>();
			if (controls != null)
			{
				controls.careerType = Constants.eCareer.PASTRY;
				controls.IAPName = ingredientRef.Iap;
			}
		}
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, Recheck);
	}

	void Recheck(Dictionary<string, object> parms)
	{
		if (lockedItem == null || !IsUnlocked(ingredientRef)) return;

		Collider itemCollider = lockedItem.GetComponent<Collider>();
		if (itemCollider != null)
			itemCollider.enabled = true;
		if (lockIcon != null)
			Destroy(lockIcon);
		lockedItem = null;
	}
}
