/*
 * Builds a layered preview of a product from stacked UITexture children, filled with ingredient
 * textures and then decoration textures for each cake tier. Init must run first: it sizes the
 * slots by product type, fills them through InitBase, then sets size and draw depth. OnDestroy
 * removes the created children.
 */
using UnityEngine;

public class ProductView : MonoBehaviour {


	Product product;
	int maxLayers;

	public UITexture[] textures;
	private const string basePath = "Textures/PastryChef/PreviewIcons/";
	

	public void Init(Product p, bool showPreview=true, float reScale=0.6f)
	{
		product = p;
		switch(p.Type)
		{
		// Slot counts cover what InitBase can fill: cupcake 4 items plus 3 decorations is 7, cake2
		// 2 tiers of 5 is 10, and cake3 3 tiers of 5 minus 2 skipped lower tops is 13. An unknown
		// type keeps the previous maxLayers.
		case "cupcake": maxLayers = 7;break;
		case "cake1": maxLayers = 6;break;
		case "cake2": maxLayers = 12;break;
		case "cake3": maxLayers = 16;break;
		default: break;
		}
		textures = new UITexture[maxLayers];
		for(int i = 0; i < textures.Length; i ++)
		{
			GameObject go = new GameObject();
			go.transform.parent = this.gameObject.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			textures[i]= go.AddComponent<UITexture>();
			if(!showPreview)
				go.SetActive(false);
		}
		InitBase();
		// Rescale the whole preview
		this.gameObject.transform.localScale = new Vector3(reScale, reScale, reScale);
		for (int j = 0; j < textures.Length;j ++) {
			if(textures[j] == null)
				continue;
			if(textures[j].mainTexture == null)
				continue;
			textures[j].width = 256;
			textures[j].height = 256;
			// Depth rises with slot index to stack the layers. For a cupcake, slot 4 (the first
			// decoration when all four items are present) shares depth 1090 with slot 0.
			textures[j].depth = (p.Type == "cupcake" && j==4) ? 1090 : 1090 + j;	
		}
	}

	private void InitBase()
	{
		string res = ResolutionManager.TrueCurrentResolutionType ().ToString ();
		if (product == null)
			return;
		string type = (product.Type == "cupcake" ? product.Type : "cake");
		// Tier count is 1 for cupcake and cake1, 2 for cake2 and 3 for cake3.
		int layers = (maxLayers > 7) ? ((product.Type=="cake2")?2:3) : 1;
		int pos = 0;

		float scale = 1.0f;
		float heightsep = 50.0f;
		for (int j = 0; j < layers; j ++) {
			for (int i = 0; i < product.ItemsList.Count; i ++) {
				// Cakes skip the first and fourth items, and the fourth item's id serves as the
				// shape below. That leaves two item textures per tier; a skipped item uses no
				// slot.
				if(product.Type != "cupcake" && (i==0 || i == 3))
					continue;
				Ingredient ing = product.ItemsList[i];
				if(ing == null)
					continue;
				if( IngredientTextureLoader.CanLoadTexture(ing.GeneralType) ){
					string basename = product.ItemsList[3].Id;
					if (ing.GeneralType == IngredientCatalog.IngredientType.FLAVOR) {
						textures[pos].mainTexture = IngredientTextureLoader.GetFlavorDisplayTexture (ing, product.Type != "cupcake", string.Empty);
					} else if (ing.GeneralType == IngredientCatalog.IngredientType.FROSTING) {
						textures [pos].mainTexture = IngredientTextureLoader.GetItemTexture (ing, true, (product.Type != "cupcake"), basename);
					} else {
						textures [pos].mainTexture = IngredientTextureLoader.GetItemTexture (ing, false, (product.Type != "cupcake"), basename);
					}
				}
				if(textures[pos].mainTexture != null)
				{
					Vector3 temp = textures[pos].transform.localPosition;
					// Each tier is raised by j times heightsep and drawn at the current scale, so
					// tier 0 sits at 0 with scale 1.0, tier 1 at 50 with 0.7, and tier 2 at 80
					// with 0.4.
					temp.y += (j*heightsep);
					textures[pos].transform.localPosition = temp;
					Vector3 sca = textures[pos].transform.localScale;
					sca.z = sca.y = sca.x = scale;
					textures[pos].transform.localScale = sca;	
				}
				pos++;
			}
			string[] positions = {"bot", "mid", "top"};
			string path = basePath+type+"/decorations/"+res.ToLower()+"/";
			if(product.Type!="cupcake")
			{
				path += product.ItemsList [3].Id;
				path += "/";
			}
			for (int k = 0; k < product.AccesoriesList.Count; k ++) {
				// Accessory k uses positions[k], so at most three fit. Cake paths add the shape
				// folder and a resolution suffix, and the top decoration is drawn only on the last
				// tier.
				string final_path = path + positions[k]+"/"+product.AccesoriesList[k].FileName;
				if(product.Type!="cupcake")
				{
					final_path = final_path + "_" + res;
					if(positions[k]=="top" && j < layers-1)
						continue;
				}
				textures[pos].mainTexture = Resources.Load<Texture2D> (final_path);
				if(textures [pos].mainTexture == null)
				{
					Debug.LogError ("Icon texture not found: " + final_path);
				}
				else
				{
					Vector3 temp = textures[pos].transform.localPosition;
					temp.y += (j*heightsep);
					textures[pos].transform.localPosition = temp;
					Vector3 sca = textures[pos].transform.localScale;
					sca.z = sca.y = sca.x = scale;
					textures[pos].transform.localScale = sca;
				}
				pos++;
			}
			scale -= 0.3f;
			heightsep -= (j*10);
		}
	}

	private void OnDestroy()
	{
		if (textures == null)
			return;
		for (int i = 0; i < textures.Length; i ++) {
			if(textures[i] != null)
			{
				Destroy(textures[i].gameObject);
				textures[i] = null;
			}
		}
	}
}
