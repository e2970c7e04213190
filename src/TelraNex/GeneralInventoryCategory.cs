namespace TelraNex
{
	/// <summary>
	/// The store category of an inventory item (InventoryItem.category, GarlarelConfig's
	/// ProductCategoryMap). No value is named anywhere in the code.
	/// </summary>
	public enum GeneralInventoryCategory
	{
	}
}
