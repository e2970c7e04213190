using UnityEngine;
using System;
using System.Collections.Generic;






namespace TelraNex
{
	/// <summary>
	/// Inventory items stored by string key.
	/// </summary>
	public class Inventory
	{
		private Dictionary<string, InventoryItem> _inventory = new Dictionary<string, InventoryItem>();

		public void Add( string key, InventoryItem item ) {
			// A duplicate or null key makes Dictionary.Add throw. That is caught and only logged,
			// so the existing entry stays and the caller sees no error.
			try {
				_inventory.Add( key,item );
			} catch( Exception e ) {
			
				Debug.Log( e.ToString() );
			}
		}

		public void Remove( string key ) {
			try {
				// A missing key does nothing; a null key throws and is only logged.
				_inventory.Remove( key );
			} catch( Exception e ) {
			
				Debug.Log( e.ToString() );
			}
		}

		/// <summary>
		/// Gets the inventory item associated with the key or the item id.
		/// </summary>
		/// <returns>
		/// The inventory item.
		/// </returns>
		/// <param name='key'>
		/// Key for the value in the products dictionary
		/// </param>
		public InventoryItem Lookup( string key, string itemId = "" )
		{
			// Linear scan matching either the key or the item Id. If several entries match, which
			// one is returned depends on dictionary order, which is not defined.
			foreach(KeyValuePair<string, InventoryItem> kvp in _inventory)
			{

				if(kvp.Key == key || kvp.Value.Id == itemId)
				{
					return kvp.Value;
				}
			}

			return null;
		}

		public int Count() {
			return _inventory.Count;
		}
		
		public Dictionary<string, InventoryItem> AllProducts(){
			// Returns the live dictionary, not a copy.
			return _inventory;
		}
	}

	//HOW TO USE: this class needs to be injected with Metadata. 
	//It can be just a casted object of whatever Unibill is handing over so we never have to change it when we change platforms.
	public class InventoryItem
	{

		public string Id;


		public string title;

		public string description;

		public string price;

		public InventoryItem()
		{

		}


		public object RawProductData
		{
			get; set;
		}

		public GeneralInventoryCategory category
		{
			get; set;
		}

		public object RawMetadata
		{
			get; set;
		}

		public int purchaseableAmount; // how much actual units there are to buy.
		// EX: "gold" "$5" "you will receive 2000 gold"

		public bool MeetsAmountCriteria(int amount)
		{
			
			Debug.Log( "DRR---->" + purchaseableAmount );
			// E.g. 2000 purchaseable meets 500 and 2000, but not 2001.
			if (purchaseableAmount >= amount)
				return true;

			return false;
			
		}
	}
}
