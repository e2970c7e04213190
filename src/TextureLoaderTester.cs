/*
 * Provides an on-screen test bench for ingredient textures, where a row of IMGUI buttons rebuilds
 * the contents of an NGUI grid. A click on a type button destroys the previous batch and asks the
 * IngredientCatalog singleton, cached in Awake, for every ingredient of that type. It then creates
 * one child object with a UITexture for each texture returned by IngredientTextureLoader and
 * repositions the grid. The objects list is the state shared by build and teardown, and the isIcon
 * flag set beforehand is passed into every texture lookup of the next build.
 */
using System.Collections.Generic;

using Ramjet;

using UnityEngine;

public class TextureLoaderTester : MonoBehaviour {

    public UIGrid grid;

    /// <summary>
    /// Tracks every object the buttons have created, so DestroyObjects can remove this component's
    /// children before the next batch is built.
    /// </summary>
    private List<GameObject> objects = new List<GameObject>();
    private IngredientCatalog catalog;
    private string output;
    /// <summary>
    /// Read only at build time, so toggling it does not change textures already on screen; the next
    /// type button uses the new value.
    /// </summary>
    private bool isIcon = false;

    // Use this for initialization
    private void Awake () {
        catalog = IngredientCatalog.Instance;
    }

    /// <summary>
    /// Destroys each tracked object and empties the list, and does nothing when the list is empty.
    /// Clearing keeps the next click from holding references to destroyed objects and passing them
    /// to Destroy again.
    /// </summary>
    private void DestroyObjects()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            Destroy(objects[i]);
        }

        objects.Clear();
    }
	
	private void OnGUI () {
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Is Icon"))
        {
            // Each click flips the flag, so two clicks restore it.
            isIcon = !isIcon;
        }

        if (GUILayout.Button("Dip"))
        {
            DestroyObjects();
            // Unity defers Destroy to the end of the frame, so the old children are still present
            // when this first Reposition runs; the Reposition after the loop lays out the new
            // batch.
            grid.Reposition();

            List<Ingredient> ingredients = catalog.GetAllIngredientsOfType(IngredientCatalog.IngredientType.DIP);
            for (int i = 0; i < ingredients.Count; i++)
            {
                // Names come from the loop index, so each rebuild numbers its items again from Ing
                // 0.
                GameObject myObject = new GameObject("Ing " + i);
                myObject.transform.parent = grid.transform;
                // Assigning transform.parent keeps the world scale, which changes the local scale
                // under a scaled grid; resetting it to one makes each item take on the grid's
                // scale.
                myObject.transform.localScale = Vector3.one;

                UITexture texture = myObject.AddComponent<UITexture>();

                // The texture is assigned even when the loader returns null, so every dip
                // ingredient gets a grid slot; the frosting branch below skips null textures
                // instead.
                texture.mainTexture = IngredientTextureLoader.GetItemTexture(ingredients[i], isIcon, false);

                objects.Add(myObject);
            }

            grid.Reposition();
        }

        if (GUILayout.Button("Fondants"))
        {
            DestroyObjects();
            grid.Reposition();

            List<Ingredient> ingredients = catalog.GetAllIngredientsOfType(IngredientCatalog.IngredientType.FONDANT);
            for (int i = 0; i < ingredients.Count; i++)
            {
                GameObject myObject = new GameObject("Ing " + i);
                myObject.transform.parent = grid.transform;
                myObject.transform.localScale = Vector3.one;

                UITexture texture = myObject.AddComponent<UITexture>();

                // Same build as the dip branch, except that the third loader argument is true.
                texture.mainTexture = IngredientTextureLoader.GetItemTexture(ingredients[i], isIcon, true);

                objects.Add(myObject);
            }

            grid.Reposition();
        }

        if (GUILayout.Button("Frosting"))
        {
            DestroyObjects();
            grid.Reposition();

             List<Ingredient> ingredients = catalog.GetAllIngredientsOfType(IngredientCatalog.IngredientType.FROSTING);
             for (int i = 0; i < ingredients.Count; i++)
             {
                // Each frosting ingredient can yield up to four grid items: this lookup with false
                // and no shape name, then three lookups with true and the names Heart, Round and
                // Square.
                Texture2D frostingTexture = IngredientTextureLoader.GetItemTexture(ingredients[i], isIcon, false);

                // Only non-null textures get an object, so an ingredient with only a Round texture
                // adds one item.
                if (frostingTexture != null)
                {
                    // Named by ingredient Id rather than by loop index, so all items from one
                    // ingredient share a name.
                    GameObject myObject = new GameObject("Ing " + ingredients[i].Id);
                    myObject.transform.parent = grid.transform;
                    myObject.transform.localScale = Vector3.one;

                    UITexture texture = myObject.AddComponent<UITexture>();

                    texture.mainTexture = frostingTexture;

                    objects.Add(myObject);
                }

                // frostingTexture is reused for each lookup, and every null check reads the result
                // of the call just before it.
                frostingTexture = IngredientTextureLoader.GetItemTexture(ingredients[i], isIcon, true, "Heart");
                if (frostingTexture != null)
                {
                    GameObject myObject = new GameObject("Ing " + ingredients[i].Id);
                    myObject.transform.parent = grid.transform;
                    myObject.transform.localScale = Vector3.one;

                    UITexture texture = myObject.AddComponent<UITexture>();

                    texture.mainTexture = frostingTexture;

                    objects.Add(myObject);
                }

                frostingTexture = IngredientTextureLoader.GetItemTexture(ingredients[i], isIcon, true, "Round");
                if (frostingTexture != null)
                {
                    GameObject myObject = new GameObject("Ing " + ingredients[i].Id);
                    myObject.transform.parent = grid.transform;
                    myObject.transform.localScale = Vector3.one;

                    UITexture texture = myObject.AddComponent<UITexture>();

                    texture.mainTexture = frostingTexture;

                    objects.Add(myObject);
                }

                frostingTexture = IngredientTextureLoader.GetItemTexture(ingredients[i], isIcon, true, "Square");
                if (frostingTexture != null)
                {
                    GameObject myObject = new GameObject("Ing " + ingredients[i].Id);
                    myObject.transform.parent = grid.transform;
                    myObject.transform.localScale = Vector3.one;

                    UITexture texture = myObject.AddComponent<UITexture>();

                    texture.mainTexture = frostingTexture;

                    objects.Add(myObject);
                }
             }

             grid.Reposition();
        }

        if (GUILayout.Button("Liner"))
        {
            DestroyObjects();
            grid.Reposition();

            List<Ingredient> ingredients = catalog.GetAllIngredientsOfType(IngredientCatalog.IngredientType.LINER);
            for (int i = 0; i < ingredients.Count; i++)
            {
                GameObject myObject = new GameObject("Ing " + i);
                myObject.transform.parent = grid.transform;
                myObject.transform.localScale = Vector3.one;

                UITexture texture = myObject.AddComponent<UITexture>();

                texture.mainTexture = IngredientTextureLoader.GetItemTexture(ingredients[i], isIcon, false);

                objects.Add(myObject);
            }

            grid.Reposition();
        }

        if (GUILayout.Button("Pan"))
        {
            DestroyObjects();
            grid.Reposition();

            List<Ingredient> ingredients = catalog.GetAllIngredientsOfType(IngredientCatalog.IngredientType.PAN);
            for (int i = 0; i < ingredients.Count; i++)
            {
                GameObject myObject = new GameObject("Ing " + i);
                myObject.transform.parent = grid.transform;
                myObject.transform.localScale = Vector3.one;

                UITexture texture = myObject.AddComponent<UITexture>();

                // Pan passes true like Fondants, while Liner above passes false like Dip.
                texture.mainTexture = IngredientTextureLoader.GetItemTexture(ingredients[i], isIcon, true);

                objects.Add(myObject);
            }

            grid.Reposition();
        }

        GUILayout.EndHorizontal();

        // Draws the output string below the button row, starting at y 25 and spanning the full
        // screen.
        GUI.Label(new Rect(0, 25, Screen.width, Screen.height), output);
	}
}
