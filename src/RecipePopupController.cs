/*
 * Lists the current product's ingredients as a grid of icon tiles. Start clears the old tiles and
 * runs AddFromProduct, which adds dry base items, wet base items and then four entries of
 * ItemsList, each through AddFromList. AddFromList merges repeats into one tile with a count, and
 * the shared count field keeps the grid position running across the three lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RecipePopupController : MonoBehaviour 
{
    public Transform itemsParent;
    public UILabel pastryTitle;
    public GameObject ingredientPrefab;

    private const int ingStartX = 60;
    private const int ingStartY = 0;
    private const int ingOffX = 135;
    private const int ingOffY = 145;
    /// <summary>
    /// Tiles go six per row, 135 units apart across starting at x 60, and 145 units apart downward.
    /// </summary>
    private const int maxItemsPerRow = 6;

    private const float ingScaleX = 1f;
    private const float ingScaleY = 1f;

    private int count = 0;

    void Start()
    {
        Product product = Singleton<GameSessionManager>.Instance.currentProduct;
        pastryTitle.text = product == null ? string.Empty : product.DisplayName;
        PopulateList(product);
    }

	void PopulateList( Product p )
    {
        foreach (Transform child in itemsParent)
            GameObject.Destroy(child.gameObject);

        if (p == null) return;

        StartCoroutine(AddFromProduct(p));
    }

    IEnumerator AddFromProduct( Product p )
    {
        count = 0;
        yield return StartCoroutine(AddFromList(p.BaseItemsDryList, null));
        yield return StartCoroutine(AddFromList(p.BaseItemsWetList, null));

		// ItemsList entries are taken in the order 0, 3, 1, 2, and the entry at index 3 also
		// supplies the Id used in the cake icon paths.
		int[] indexes = new int[]{ 0, 3, 1, 2 };
        List<string> itemList = new List<string>();
        List<string> iconPaths = new List<string>();

        for (int i = 0; i < indexes.Length; i++)
        {
			Ingredient temp = p.ItemsList[ indexes[i] ];
            if (temp != null)
            {
                itemList.Add(temp.Id);
                string path = "Textures/PastryChef/" + temp.FileName;
                if (p.Type != "cupcake")
                {
                    // For non-cupcakes, position 3 (ItemsList[2]) gets the ItemsList[3] Id and _SD
                    // appended, and position 2 (ItemsList[1]) has round or Round replaced by that
                    // Id.
                    if (i == 3)
                    {
                        path += p.ItemsList[3].Id;
                        path += "_SD";
                    }
                    else if (i == 2)
                    {
                        path = path.Replace("round", p.ItemsList[3].Id);
                        path = path.Replace("Round", p.ItemsList[3].Id);
                    }
                }

                iconPaths.Add(path);
            }
        }

        yield return StartCoroutine(AddFromList(itemList, iconPaths));
    }

    IEnumerator AddFromList(List<string> ingList, List<string> fileNames)
    {
        Dictionary<string, bool> checkList = new Dictionary<string, bool>();

        for (int i = 0; i < ingList.Count; i++)
        {
            string item = ingList[i];
            if (checkList.ContainsKey(item))
                continue;

            // Repeats of an Id become one tile showing how many times it appears; checkList skips
            // the later copies.
            int c = GetCount(ingList, item);
            checkList[item] = true;

            // For example count 7 gives row 1, column 1, placed at x 195 and y -145.
            int row = count / maxItemsPerRow;
            int column = count % maxItemsPerRow;

            GameObject newItem = GameObject.Instantiate(ingredientPrefab);
            newItem.transform.name = item;
            newItem.transform.parent = itemsParent;
            newItem.transform.localPosition = new Vector3(ingStartX + ingOffX * column, -(ingOffY * row), 0);
            newItem.transform.localScale = new Vector3(ingScaleX, ingScaleY, 1);

            int c2 = c;
            bool itemState = false;

            // An item already used shows a count of 0, marked correct only for USED_CORRECT.
            if (Singleton<GameSessionManager>.Instance.itemStates.ContainsKey(item) && (Singleton<GameSessionManager>.Instance.itemStates[item] != ItemStates.NOTUSED))
            {
                itemState = Singleton<GameSessionManager>.Instance.itemStates[item] == ItemStates.USED_CORRECT;

                c2=0;
            }

            IngredientItem itemComponent = newItem.GetComponent<IngredientItem>();
            // fileNames[i] is read at the first occurrence's index, so fileNames must run parallel
            // to ingList.
            if (fileNames != null)
                itemComponent.InitFromFileName(fileNames[i], c2);
            else
                itemComponent.Init(item, c2);

            if (c2 <= 0)
            {
                itemComponent.UpdateCount(c2);
                itemComponent.SetState(itemState);
            }

            count++;
        }

        yield break;
    }

    int GetCount(List<string> list, string item)
    {
        List<string> items = list.FindAll(obj => obj == item);
        // FindAll returns an empty list when nothing matches, so the result is the number of equal
        // entries, for example 2 for egg in egg, egg, milk.
        return items == null ? 0 : items.Count;
    }
}
