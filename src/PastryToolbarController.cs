/*
 * Spawns a pair of PastryToolItem buttons when a SelectTools notification arrives and removes them
 * on SelectToolsCompleted. The pair depends on the "Type" parameter, with the left button at x
 * -120 and the right at x 120. Each spawn dims the background, and completion restores it. The
 * itemsCreated list is the only record of what is on screen, so a new pair can only appear after
 * the previous one is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class PastryToolbarController : CSMonoBehaviour {
	
	public GameObject itemPrefab;
	private List<GameObject> itemsCreated;
	// Use this for initialization
	void Start () {
	
		// The list must exist before either handler runs, so it is created ahead of subscribing.
		itemsCreated = new List<GameObject>();
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.SelectTools, this, SelectToolsHandler);
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.SelectToolsCompleted, this, SelectToolsCompletedHandler);
	}
	
	private void SelectToolsHandler(Dictionary<string,object> parms)
	{
		// Prevents a second pair while one is showing; SelectToolsCompletedHandler empties the
		// list.
		if(itemsCreated.Count>0)
		{
			Debug.LogError("Tools already created");
			return;
		}
		
		try
		{
			// A missing key or an unrecognised value creates nothing and leaves the background
			// undimmed. The values mixing, mixingDry, frosting and baking each create one pair.
			if(parms.ContainsKey("Type"))
			{
				if(parms["Type"].ToString() =="mixing" )
				{
					GameObject item1 = NGUITools.AddChild(gameObject,itemPrefab);
					item1.transform.localPosition = new Vector3(-120,0,0);
					PastryToolItem leftTool = item1.GetComponent<PastryToolItem>();
					// The type is assigned before UpdateGraphic because it chooses the texture and
					// the lock.
					leftTool.toolType = PastryTools.Whisk;
					leftTool.UpdateGraphic();
					
					GameObject item2 = NGUITools.AddChild(gameObject,itemPrefab);
					item2.transform.localPosition = new Vector3(120,0,0);
					PastryToolItem rightTool = item2.GetComponent<PastryToolItem>();
					rightTool.toolType = PastryTools.ElectricMixer;
					rightTool.UpdateGraphic();
					
					itemsCreated.Add(item1);
					itemsCreated.Add(item2);
					
					NotificationCenter.Instance.PostEvent(NotificationNames.DimBackground,this);
				}
				
				if(parms["Type"].ToString() =="mixingDry")
				{
					GameObject item1 = NGUITools.AddChild(gameObject,itemPrefab);
					item1.transform.localPosition = new Vector3(-120,0,0);
					PastryToolItem leftTool = item1.GetComponent<PastryToolItem>();
					leftTool.toolType = PastryTools.DrySpoon;
					leftTool.UpdateGraphic();
					
					GameObject item2 = NGUITools.AddChild(gameObject,itemPrefab);
					item2.transform.localPosition = new Vector3(120,0,0);
					PastryToolItem rightTool = item2.GetComponent<PastryToolItem>();
					rightTool.toolType = PastryTools.ElectricMixer;
					rightTool.UpdateGraphic();
					
					itemsCreated.Add(item1);
					itemsCreated.Add(item2);
					
					NotificationCenter.Instance.PostEvent(NotificationNames.DimBackground,this);
				}
				
				if(parms["Type"].ToString() =="frosting" )
				{
					GameObject item1 = NGUITools.AddChild(gameObject,itemPrefab);
					item1.transform.localPosition = new Vector3(-120,0,0);
					PastryToolItem leftTool = item1.GetComponent<PastryToolItem>();
					leftTool.toolType = PastryTools.Spatula;
					leftTool.UpdateGraphic();
					
					GameObject item2 = NGUITools.AddChild(gameObject,itemPrefab);
					item2.transform.localPosition = new Vector3(120,0,0);
					PastryToolItem rightTool = item2.GetComponent<PastryToolItem>();
					rightTool.toolType = PastryTools.FrostingBag;
					rightTool.UpdateGraphic();
					
					itemsCreated.Add(item1);
					itemsCreated.Add(item2);
					
					// Players without the equipment pack hear a voice line about the special
					// frosting bag.
					if(!User.Instance.HasIAP("Chef_Equipment_Pack"))
					{
						SoundManager.Instance.PlayVO(VONames.UseSpecialFrostingBag);
					}
					
					NotificationCenter.Instance.PostEvent(NotificationNames.DimBackground,this);
				}
				
				if(parms["Type"].ToString() =="baking" )
				{
					GameObject item1 = NGUITools.AddChild(gameObject,itemPrefab);
					item1.transform.localPosition = new Vector3(-120,0,0);
					PastryToolItem leftTool = item1.GetComponent<PastryToolItem>();
					leftTool.toolType = PastryTools.Over;
					leftTool.UpdateGraphic();
					
					GameObject item2 = NGUITools.AddChild(gameObject,itemPrefab);
					item2.transform.localPosition = new Vector3(120,0,0);
					PastryToolItem rightTool = item2.GetComponent<PastryToolItem>();
					rightTool.toolType = PastryTools.SuperOver;
					rightTool.UpdateGraphic();
					
					itemsCreated.Add(item1);
					itemsCreated.Add(item2);
					
					NotificationCenter.Instance.PostEvent(NotificationNames.DimBackground,this);
				}
			}
		}
		catch
		{
			// Any exception while reading the parameters or building buttons ends here, where it
			// is logged and not rethrown.
			Debug.LogError("Couldnt Read SelectTool in PastryToolbarController");
			return;
		}
	}
	
	private void SelectToolsCompletedHandler(Dictionary<string,object> parms)
	{
		foreach(GameObject go in itemsCreated)
		{
			Destroy(go);
		}

		// Emptying the list reopens SelectToolsHandler for the next request, and ReturnBackground
		// pairs with the earlier DimBackground.
		itemsCreated.Clear();
		NotificationCenter.Instance.PostEvent(NotificationNames.ReturnBackground,this);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
