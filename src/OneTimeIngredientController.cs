/*
 * Shows the first qty egg or butter objects and hides the rest, or turns on the vanilla object.
 */
using UnityEngine;
using System.Collections.Generic;

public class OneTimeIngredientController : MonoBehaviour {
	
	public List<GameObject> eggsList;
	public List<GameObject> butterList;
	public GameObject vanilla;
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// The type is matched by substring, egg before butter before vanilla. With three eggs and qty
	/// 2 the third egg is hidden, and qty 0 hides every egg.
	/// </summary>
	public void SetIngredients (string type, int qty){
		if (type.Contains("egg")){
			for (int i = 0; i < eggsList.Count; i++){
				if (i < qty){
					eggsList[i].SetActive(true);
				} else {
					eggsList[i].SetActive(false);
				}
			}
		} else if (type.Contains("butter")){
			for (int i = 0; i < butterList.Count; i++){
				if (i < qty){
					butterList[i].SetActive(true);
				} else {
					butterList[i].SetActive(false);
				}
			}
		} else if (type.Contains("vanilla")){
			vanilla.SetActive(true);
		}
		
	}
		
	// Update is called once per frame
	void Update () {
	
	}
}
