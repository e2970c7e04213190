/*
 * Prepares the flavor selector for the current product before showing it. Cupcake-only flavors are
 * enabled and cake-only ones disabled when the product type is "cupcake", and the reverse
 * otherwise.
 */
using UnityEngine;

public class FlavorSequence : MonoBehaviour {

	public GameObject[] flavors;
	public GameObject[] cupcakeOnlyFlavors;
	public GameObject[] cakeOnlyFlavors;
	public GenericScrollableSelector scrollSelect;

	public void InitiateSequence()
	{
		Product p = Singleton<GameSessionManager>.Instance.currentProduct;
		// Exact match: any other Type string is treated as cake.
		if(p.Type=="cupcake")
		{
			for(int c = 0; c < cupcakeOnlyFlavors.Length; c++ )
			{
				cupcakeOnlyFlavors[c].SetActive(true);
			}
			for(int c = 0; c < cakeOnlyFlavors.Length; c++ )
			{
				cakeOnlyFlavors[c].SetActive(false);
			}
		}
		else
		{
			for(int c = 0; c < cupcakeOnlyFlavors.Length; c++ )
			{
				cupcakeOnlyFlavors[c].SetActive(false);
			}
			for(int c = 0; c < cakeOnlyFlavors.Length; c++ )
			{
				cakeOnlyFlavors[c].SetActive(true);
			}
			
		}
		scrollSelect.Show();
	}

	public void HideFlavors()
	{
		scrollSelect.Hide();
	}
}
