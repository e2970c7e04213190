/*
 * Runs one entry of a product list: it shows a product's image, label, completion star and lock,
 * and opens the recipe popup when tapped. Initialize sets up a regular product and calls
 * CheckLock, which unlocks the entry when every earlier bundle is finished or the product was
 * bought; Awake subscribes CheckLock to purchase notifications so a later purchase re-evaluates
 * the lock. InitializeRandomProduct sets up a free-play entry with no lock, and InitHidden turns
 * the entry into an inert blank slot and drops the subscription. PressedTheButton finds or loads
 * the shared popup and fills it with this product.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class ProductPrefab : CSMonoBehaviour
{
    public GameObject CheckBox;
    public UILabel Label;

    public GameObject CupCakePopUp;

    public GameObject checkmark;
    public GameObject[] emptyStars;
    public GameObject[] stars;

    public GameObject productLock;
    public GameObject bottomBar;
    
    Product product;

    bool isRandomProduct;
    public string name = null;

    void Awake()
    {
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, CheckLock);
    }

    /// <summary>
    /// Returns the index of the first AllBundles entry contained in bundleName; with bundles A, B,
    /// C a name containing C gives 2. A name that matches nothing also returns 0, the same as the
    /// first bundle.
    /// </summary>
    int GetBundleIndex(string bundleName)
    {
        for (int i = 0; i < BundleNames.AllBundles.Length; i++)
        {
            if (bundleName.Contains(BundleNames.AllBundles[i]))
                return i;
        }
        return 0;
    }


    public void InitHidden()
    {
        name = null;
        NotificationCenter.Instance.UnsubscribeFromEvent(this, NotificationNames.IapPurchased);

        Label.enabled = false;
        CheckBox.SetActive(false);
        productLock.SetActive(false);
        bottomBar.SetActive(false);
        // Disabling both the button and its collider stops the blank slot from receiving taps.
        GetComponent<UIButton>().enabled = false;
        GetComponent<Collider>().enabled = false;

        for (int i = 0; i < emptyStars.Length; i++)
        {
            emptyStars[i].SetActive(false);
        }
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
    }

    public void InitializeRandomProduct(Product p)
    {
        product = p;

        name = p.DisplayName;
        isRandomProduct = true;
        CheckBox.SetActive(true);
        productLock.SetActive(false);

        // The preview is drawn by the ProductView on the child named Task.
        GameObject g = transform.FindChild("Task").gameObject;

        if (g != null)
        {
            ProductView view = g.GetComponent<ProductView>();
            if (view != null)
            {
                Debug.Log(" Ini Loaded " + product.DisplayName);
                view.Init(product, true, 0.6f);
            }
        }

        if (p.Type == "cupcake")
        {
            Label.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_ProductList_TutorialProductListCupcake");
        }
        else
        {
            Label.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_ProductList_TutorialProductListCake");
        }
		
		stars[0].SetActive(false);
		emptyStars[0].SetActive(false);
		
        // The checkmark shows whether this product's Id is marked finished in the user's free-play
        // progress.
        checkmark.SetActive(User.Instance.FinishedFreeplayProducts[product.Id]);
    }

    public void Initialize(Product p, int productIndex)
    {
        product = p;

        // The lock starts visible, then CheckLock hides it when progression or a purchase unlocks
        // the product.
        productLock.SetActive(true);
        productLock.GetComponentInChildren<LockControls>().IAPName = p.DisplayName;
        name = p.DisplayName;
        CheckLock(null);

        string path = "/Textures/PastryChef/";

        if (p.Type == "cupcake")
        {
            path += "CupCakeItems/FinalCupCakesLarge";
        }
        else
        {
            path += "Cake_Items/FinalCakesLarge";
        }
        // For a cupcake this yields /Textures/PastryChef/CupCakeItems/FinalCupCakesLarge/ followed
        // by the display name.
        path += "/" + product.DisplayName;

        Texture2D texture = (Texture2D)Singleton<AssetManager>.Instance.GetAssetFromBundle(path);

        // A missing texture is only logged, and null is still assigned below.
        if (texture == null)
        {
            Debug.Log(" No asset bundle file found for " + product.DisplayName + "     " + path);
        }

        GameObject g = transform.FindChild("Task").gameObject;
        g.GetComponent<UITexture>().mainTexture = texture;

        path = string.Empty;

        if (p.Type == "cupcake")
        {
            Label.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_ProductList_TutorialProductListCupcake");
        }
        else
        {
            Label.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_ProductList_TutorialProductListCake");
        }

        // Substring from 0 with the full length gives the whole display name.
        string bundleName = product.DisplayName.Substring(0, product.DisplayName.Length);
		
        // Bundle products take their star from FinishedProducts at this list index; other products
        // count as finished when their Id, as a string, is in FinishedSeasonal.
        if(BundleNames.Exists(bundleName))
        {
            if (User.Instance.FinishedProducts[productIndex])
            {
                stars[0].SetActive(true);
            }
        }
        else if(User.Instance.FinishedSeasonal.Exists(x=> x == product.Id.ToString()))
        {
            stars[0].SetActive(true);
        }
    }

    public void SetSprite(string spriteName)
    {
        var btn = gameObject.GetComponent<UIButton>();
        if (btn != null)
        {
            // All four button states use the same sprite, so hovering or pressing doesn't change
            // the image.
            btn.normalSprite = spriteName;
            btn.hoverSprite = spriteName;
            btn.pressedSprite = spriteName;
            btn.disabledSprite = spriteName;
        }

        // Completed products get a grey tint of 200/255, about 0.78, on each colour channel.
        if (product.Completed)
        {
            btn.defaultColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 1f);
        }
    }

    public void PressedTheButton()
    {
        // Multi-touch presses are ignored, and completed products open nothing.
        if (Input.touchCount > 1)
            return;

        if (!product.Completed)
        {
			// An existing popup clone is reused; otherwise one is loaded, then found by its clone
			// name and moved 50 units down.
			GameObject cupCakePopUp = GameObject.Find("CupCakePopUp2(Clone)");
            if (cupCakePopUp == null)
            {
                MenuManager.LoadMenu("CupCakePopUp2", 1.0f);
                cupCakePopUp = GameObject.Find("CupCakePopUp2(Clone)");
                cupCakePopUp.transform.localPosition = Vector3.down * 50;
            }

            CupCakePopUp = cupCakePopUp;
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.GeneralCompletionFX);
            PlayRequestVO(product.Customer);

            var view = GetComponentInChildren<ProductView>();
            // currentProduct is set before the popup is filled; RecipeDisplayCheck and
            // RecipePopupController read it later.
            Singleton<GameSessionManager>.Instance.currentProduct = product;

            // Regular entries fill the popup with Initialize and free-play entries with
            // InitializeRandom; either returns at once if that popup instance was already filled.
            if (!isRandomProduct)
                CupCakePopUp.GetComponent<ProductPrefab_PopUp>().Initialize(product, view);
            else
                CupCakePopUp.GetComponent<ProductPrefab_PopUp>().InitializeRandom(product, view);
        }
    }

    void PlayRequestVO(string customer)
    {
        Singleton<SoundManager>.Instance.PlayVO(VONames.GetRequestNameByCustomerName(customer));
    }

    /// <summary>
    /// The notification parameters are ignored; the lock state comes only from the product and the
    /// user's data.
    /// </summary>
    void CheckLock(Dictionary<string, object> parms)
    {
        List<string> previousBundles = new List<string>();
        bool allTheBundles = true;

        string bundleName = product.DisplayName.Substring(0, product.DisplayName.Length);

        //add all the previous bundles
        if (GetBundleIndex(product.DisplayName) > 0)
        {
            // Collects every bundle before this product's one, walking back to index 0; for index
            // 2 the list holds bundles 1 and 0.
            for (int i = GetBundleIndex(product.DisplayName) - 1; i >= 0; i--)
            {
                previousBundles.Add(BundleNames.AllBundles[i]);
            }
        }

        //check to see if currnet product has it's icon and the previous icons is all unlocked through progression
        for (int i = 0; i < previousBundles.Count; i++)
        {
            // One unfinished earlier bundle is enough to make allTheBundles false.
            allTheBundles = allTheBundles && PastryProgressionController.Instance.CheckBundleProductsFinished(previousBundles[i]);
        }

        // A product whose name is not a bundle never unlocks through progression.
        if (!BundleNames.Exists(bundleName))
        {
            allTheBundles = false;
        }

        Debug.Log(string.Format("Allprevious is {0} for {1} and purchased is {2}", allTheBundles, product.DisplayName, User.Instance.HasIAP(product.DisplayName)));

        if (allTheBundles && BundleNames.Exists(bundleName))
        {
            productLock.SetActive(false);
        }
        else
        {
            // Without progression, a purchase unlocks the entry; otherwise random products keep
            // the lock state already set, which InitializeRandomProduct turns off.
            if (User.Instance.HasIAP(product.DisplayName))
            {
                productLock.SetActive(false);
            }
            else if (!isRandomProduct)
            {
                productLock.SetActive(true);
            }
        }
    }

}
