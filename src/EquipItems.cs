/*
 * On start, looks up each configured item ID in the item database and equips a new item on this
 * object's InvEquipment, adding that component if it is missing. Each item gets a random quality
 * and level, and IDs that cannot be found only log a warning.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to equip items on start by item ID.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int matCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(itemID);
				
				if (bi != null)
				{
					InvGameItem item = new InvGameItem(itemID, bi);
					// The integer Random.Range excludes its upper bound, so quality is cast from a
					// value in 0..11.
					item.quality = (InvGameItem.Quality)Random.Range(0, matCount);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// This runs whether or not any IDs were set, so the component does its work once and then
		// removes itself.
		Destroy(this);
	}
}
