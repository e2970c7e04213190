/*
 * Lazily created singleton that loads the cake and cupcake decoration groups from two JSON text
 * resources into two lists, then answers count, lookup-by-file-name and random-pick queries over
 * them. On first read of Instance, the constructor loads each resource and, if parsing succeeded,
 * walks its group array to build one AccessoryGroupItem per entry. Each decoration name is
 * resolved through IngredientCatalog.Instance at that moment, so that catalog must be usable
 * before this one is first touched. Decorations and Amount in each group are filled side by side,
 * so the same index in both lists describes one decoration and its count.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class AccessoryGroupCatalog
{
	/// <summary>
	/// Holds the single catalog; it stays null until Instance is first read.
	/// </summary>
	protected static AccessoryGroupCatalog instance;

	private List<AccessoryGroupItem> cakeGroupCatalog;
	private List<AccessoryGroupItem> cupcakeGroupCatalog;

	/// <summary>
	/// Private so Instance is the only way to get a catalog; a resource that fails to load leaves
	/// its list empty, not null.
	/// </summary>
	private AccessoryGroupCatalog ()
	{
		cakeGroupCatalog = new List<AccessoryGroupItem> ();
		cupcakeGroupCatalog = new List<AccessoryGroupItem> ();

		string jsonfileCakeGroups = "Data/PastryChef/Catalog/Used/PastryChef_CakeDecorationGroups";
		string jsonfileCupcakeGroups = "Data/PastryChef/Catalog/Used/PastryChef_CupcakeDecorationGroups";

		// LoadFromJson returns null on any failure, and the matching init step is then skipped.
		JsonData jsonCakeGroups = LoadFromJson (jsonfileCakeGroups);
		if (jsonCakeGroups != null) {
			InitCakeCatalogFromJson (jsonCakeGroups);
		}

		JsonData jsonCupcakeGroups = LoadFromJson (jsonfileCupcakeGroups);
		if (jsonCupcakeGroups != null) {
			InitCupcakeCatalogFromJson (jsonCupcakeGroups);
		}
	}

	public List<AccessoryGroupItem> CakeGroupCatalog {
		get { return cakeGroupCatalog; }
		set { cakeGroupCatalog = value; }
	}

	public List<AccessoryGroupItem> CupcakeGroupCatalog {
		get { return cupcakeGroupCatalog; }
		set { cupcakeGroupCatalog = value; }
	}

	//
	// Static Singleton Property
	//
	public static AccessoryGroupCatalog Instance {
		get {
			// If the instance is null then create one
			if (instance == null) {
				instance = new AccessoryGroupCatalog ();
			}
			return instance;
		}
	}

	/// <summary>
	/// A missing resource makes Resources.Load return null, so reading .text throws; malformed JSON
	/// throws from the parser. Both land in the catch, log the same message and give null.
	/// </summary>
	private JsonData LoadFromJson ( string path)
	{
		try {
			TextAsset textAsset = Resources.Load<TextAsset> (path);
			JsonData itemData = JsonMapper.ToObject (textAsset.text);

			return itemData;
		} catch {
			Debug.LogError ("ITEM-CATALOG: No data to read from.");
		}

		return null;
	}

	private void InitCakeCatalogFromJson (JsonData json)
	{
		try {
			JsonData groupList = json ["Cake_Decoration_Groups"];
			// A missing "Cake_Decoration_Groups" key throws KeyNotFoundException from the indexer,
			// caught at the end. A missing key inside entry 3 of 5 keeps entries 0 to 2 and drops
			// entry 3 and everything after it.
			groupList.SetJsonType (JsonType.Array);

			for (int i = 0; i < groupList.Count; i++) {
				AccessoryGroupItem group = new AccessoryGroupItem ();
				group.FileName = (string)groupList [i] ["fileName"];
				group.StarReq = (int)groupList [i] ["starReq"];
				group.Shape = (string)groupList [i] ["shape"];
				group.Position = (string)groupList [i] ["position"];

				JsonData jsonDecorArray = groupList [i] ["decorations"];
				jsonDecorArray.SetJsonType (JsonType.Array);
				group.Decorations = new List<Ingredient> ();
				group.Amount = new List<int> ();

				for (int j = 0; j < jsonDecorArray.Count; j++) {
					// Decorations and Amount grow together, so Decorations[j] is used Amount[j]
					// times. For example, {"name": "x", "amount": 2} adds the ingredient named "x"
					// and the count 2 at the same index.
					group.Decorations.Add (IngredientCatalog.Instance.Find (x => x.Name == (string)jsonDecorArray [j] ["name"]));
					group.Amount.Add ((int)jsonDecorArray [j] ["amount"]);
				}
				// A group is added only after all its fields and decorations have been read, so a
				// group that fails partway is never stored half-built.
				CakeGroupCatalog.Add (group);
			}
		} catch (System.Collections.Generic.KeyNotFoundException e) {
			Debug.Log (e);
		}
	}

	/// <summary>
	/// Same steps as the cake loader, reading the "Cupcake_Decoration_Groups" key into the cupcake
	/// list.
	/// </summary>
	private void InitCupcakeCatalogFromJson (JsonData json)
	{
		try {
			JsonData groupList = json ["Cupcake_Decoration_Groups"];
			groupList.SetJsonType (JsonType.Array);

			for (int i = 0; i < groupList.Count; i++) {
				AccessoryGroupItem group = new AccessoryGroupItem ();
				group.FileName = (string)groupList [i] ["fileName"];
				group.StarReq = (int)groupList [i] ["starReq"];
				group.Shape = (string)groupList [i] ["shape"];
				group.Position = (string)groupList [i] ["position"];

				JsonData jsonDecorArray = groupList [i] ["decorations"];
				jsonDecorArray.SetJsonType (JsonType.Array);
				group.Decorations = new List<Ingredient> ();
				group.Amount = new List<int> ();

				for (int j = 0; j < jsonDecorArray.Count; j++) {
					group.Decorations.Add (IngredientCatalog.Instance.Find (x => x.Name == (string)jsonDecorArray [j] ["name"]));
					group.Amount.Add ((int)jsonDecorArray [j] ["amount"]);
				}
				CupcakeGroupCatalog.Add (group);
			}
		} catch (System.Collections.Generic.KeyNotFoundException e) {
			Debug.Log (e);
		}
	}

	/// <summary>
	/// Only the exact string "cupcake" selects cupcakes; any other value, including null or
	/// "Cupcake", counts cake groups.
	/// </summary>
	public int GetItemCount (string category)
	{
		return category == "cupcake" ? cupcakeGroupCatalog.Count : cakeGroupCatalog.Count;
	}

	/// <summary>
	/// Matches Id against FileName, which serves as the group key; List.Find returns the first
	/// match, or null when none matches.
	/// </summary>
	public AccessoryGroupItem FindCupcake (string Id)
	{
		return cupcakeGroupCatalog.Find(delegate(AccessoryGroupItem obj) {return obj.FileName == Id;});
	}

	public AccessoryGroupItem FindCake(string Id)
	{
		return cakeGroupCatalog.Find(delegate(AccessoryGroupItem obj) {return obj.FileName == Id;});
	}

	/// <summary>
	/// Random.Range with int arguments excludes its maximum, so 3 matches give index 0, 1 or 2 with
	/// equal chance. No match returns null.
	/// </summary>
	public AccessoryGroupItem RandomCupcakeAccForPosition(string pos){
		if (cupcakeGroupCatalog == null)
			return null;

		List<AccessoryGroupItem> tempList = cupcakeGroupCatalog.FindAll(delegate(AccessoryGroupItem obj) { return obj.Position == pos;});
		if (tempList == null || tempList.Count <= 0)
			return null;
		
		return tempList [Random.Range (0, tempList.Count)];
	}

	/// <summary>
	/// Both position and shape must match exactly; otherwise this picks the same way as the cupcake
	/// version.
	/// </summary>
	public AccessoryGroupItem RandomCakeAccForPositionAndShape(string pos, string shape){
		if (cakeGroupCatalog == null)
			return null;
		
		List<AccessoryGroupItem> tempList = cakeGroupCatalog.FindAll(delegate(AccessoryGroupItem obj) { return obj.Position == pos && obj.Shape == shape; });
		if (tempList == null || tempList.Count <= 0)
			return null;
		
		return tempList [Random.Range (0, tempList.Count)];
	}

	/// <summary>
	/// Logs each cake group, then one "amount x name" line per decoration. This needs Amount to be
	/// at least as long as Decorations and each ingredient to be non-null.
	/// </summary>
	public void printCakeContent(){

		Debug.Log ("Printing Accessory Cake Group...");
		for (int i = 0; i < CakeGroupCatalog.Count; i++) {
			Debug.Log ("Name: " + CakeGroupCatalog [i].FileName);
			Debug.Log ("StarReq: " + CakeGroupCatalog [i].StarReq);
			Debug.Log ("Shape: " + CakeGroupCatalog [i].Shape);
			Debug.Log ("Position: " + CakeGroupCatalog [i].Position);
			Debug.Log ("Decorations include: ");
			for (int j = 0; j < CakeGroupCatalog [i].Decorations.Count; j++) {
				Debug.Log (CakeGroupCatalog [i].Amount [j] + "x " + CakeGroupCatalog [i].Decorations [j].Name);
			}
			Debug.Log (string.Empty);
		}
	}

	/// <summary>
	/// Cupcake counterpart of the cake dump, with the same expectations on the two lists.
	/// </summary>
	public void printCupcakeContent(){
		
		Debug.Log ("Printing Accessory Cupcake Group...");
		for (int i = 0; i < CupcakeGroupCatalog.Count; i++) {
			Debug.Log ("Name: " + CupcakeGroupCatalog [i].FileName);
			Debug.Log ("StarReq: " + CupcakeGroupCatalog [i].StarReq);
			Debug.Log ("Shape: " + CupcakeGroupCatalog [i].Shape);
			Debug.Log ("Position: " + CupcakeGroupCatalog [i].Position);
			Debug.Log ("Decorations include: ");
			for (int j = 0; j < CupcakeGroupCatalog [i].Decorations.Count; j++) {
				Debug.Log (CupcakeGroupCatalog [i].Amount [j] + "x " + CupcakeGroupCatalog [i].Decorations [j].Name);
			}
			Debug.Log (string.Empty);
		}
	}

}
