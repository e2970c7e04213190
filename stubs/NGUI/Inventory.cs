// Stand-in for NGUI's example inventory (InvBaseItem, InvGameItem, InvDatabase, InvEquipment): item databases found
// in the scene, items looked up by 32-bit id (database id << 16 | item id), and equipment with one item per slot.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

[System.Serializable]
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }

    [SerializeField] int mBaseItemID = 0;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    [System.NonSerialized] InvBaseItem mBaseItem;

    public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }

    public InvBaseItem baseItem { get { if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID); return mBaseItem; } }
}

public class InvDatabase : MonoBehaviour
{
    public int databaseID = 0;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    // Every database in the scene.
    public static InvDatabase[] list => FindObjectsOfType<InvDatabase>();

    public static InvBaseItem FindByID(int id32)
    {
        int dbID = id32 >> 16, itemID = id32 & 0xFFFF;
        foreach (InvDatabase db in list)
            if (db.databaseID == dbID)
                foreach (InvBaseItem item in db.items) if (item.id16 == itemID) return item;
        return null;
    }
}

public class InvEquipment : MonoBehaviour
{
    InvGameItem[] mItems;

    // Puts the item in its base item's slot; returns what was there (or the item itself when it has no slot).
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return item;
        return Replace(item.baseItem.slot, item);
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot) => slot == InvBaseItem.Slot.None || mItems == null ? null : mItems[(int)slot - 1];

    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None) return item;
        int i = (int)slot - 1;
        if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse - 1];
        InvGameItem prev = mItems[i];
        mItems[i] = item;
        return prev;
    }
}
