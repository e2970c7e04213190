using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills a pastry task page with one ProductPrefab card per product: the career page with every
/// pastry product in progression order, the free-play page with the current free-play list.
/// </summary>
public class CareerPagePopulation : MonoBehaviour
{
	public UIGrid ProductListGrid;
	public GameObject productPrefab;

	/// <summary>
	/// The Christmas pack gets a card only once it is owned; a restore that adds it reloads the
	/// scene (MessagePrompt) so the card appears.
	/// </summary>
	public void Init(bool isCareer)
	{
		if (isCareer)
		{
			// The card's index is the product's place in the full list, which FinishedProducts follows.
			List<Product> allProducts = PastryProgressionController.Instance.GetAllProducts();
			for (int i = 0; i < allProducts.Count; i++)
			{
				if (allProducts[i].DisplayName == BundleNames.Christmas && !User.Instance.HasIAP(BundleNames.Christmas))
					continue;
				AddCard().Initialize(allProducts[i], i);
			}
		}
		else
		{
			foreach (Product p in FreePlayPastryController.GetFreePlayList(User.Instance.CurrProductListId))
				AddCard().InitializeRandomProduct(p);
		}
		ProductListGrid.Reposition();
	}

	ProductPrefab AddCard()
	{
		return NGUITools.AddChild(ProductListGrid.gameObject, productPrefab).GetComponent<ProductPrefab>();
	}
}
