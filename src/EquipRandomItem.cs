using UnityEngine;

/// <summary>
/// Example script showing how to equip a random item from the first item database on click.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Draws only from the first database.
		var bi = InvDatabase.list[0].items;
		if (bi.Count == 0) return;

		int matCount = 12;
		// The integer Random.Range excludes its upper bound, so the index is always valid.
		int matIndex = Random.Range(0, bi.Count);
		InvBaseItem baseItem = bi[matIndex];

		// The list index is used as the item ID.
		InvGameItem item = new InvGameItem(matIndex, baseItem);
		// Quality falls in 0 to 11.
		item.quality = (InvGameItem.Quality)Random.Range(0, matCount);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
