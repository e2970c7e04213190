// The store's persistent root, which the town scene holds: IAPController with the product list (Resources
// Data/IAPDatabase), IAPManager on its own UI root (layer UI, drawn and touched through each scene's UI camera) with the
// store panel, its close and restore buttons, the career tabs (ToggleButton, StoreToggleButton), the pastry and pet vet
// fronts (StoreFrontsController, StoreFront, the store item prefab), the processing dialog, the bundle info popup and
// the upsell funnel (StoreFunnel, StoreFunnelPopup); ChartboostHandler and FyberAds. These keep themselves across
// scenes, so a later town load finds them and builds no second copy (a scene's copy would remove itself in Awake).
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    /// <summary>
    /// Wires the town's shopping bag on every call, then builds the store's roots only if no
    /// IAPManager exists yet; the roots it builds go into the caller's `roots`, so the caller's
    /// Wake activates them after everything added before.
    /// </summary>
    public static void BuildStore(List<GameObject> roots, GameObject shoppingBag)
    {
        var bag = shoppingBag.AddComponent<StoreButton>();
        bag.bOpensOnClick = true;
        bag.careerType = Constants.eCareer.PASTRY;
        Tappable(shoppingBag, 850f, -550f, 200f, 200f);
        // GetComponent<UIWidget> returns the bag's UISprite, which NGUI derives from UIWidget, so
        // the caller must give the bag a widget first.
        shoppingBag.GetComponent<UIWidget>().depth = 3;
        // The bag is set up before this check, so every town load gets a working bag; only the
        // store's own objects are skipped when an IAPManager already exists.
        if (Object.FindObjectOfType<IAPManager>() != null) return;

        Root(roots, "IAPController").AddComponent<IAPController>().productDatabase = Resources.Load<IAPDatabase>("Data/IAPDatabase");
        Root(roots, "ChartboostHandler").AddComponent<ChartboostHandler>();
        Root(roots, "FyberAds").AddComponent<FyberAds>();

        GameObject root = Root(roots, "IAPManager");
        root.layer = UILayer;
        root.AddComponent<UIRoot>();
        // Depth 20 puts the store's panel above the shared popup panel, which SharedParts makes at
        // depth 10.
        root.AddComponent<UIPanel>().depth = 20;
        var iap = root.AddComponent<IAPManager>();

        GameObject store = iap.store = Obj("StorePanel", root);
        // The panel is active but starts at y = -3000, far beyond the 2048 by 1536 screen-sized
        // tap areas used in this document, so its colliders start away from the scene's.
        store.transform.localPosition = new Vector3(0f, -3000f, 0f);
        Tappable(Widget<UISprite>("StoreBackground", store).gameObject, 0f, 0f, 2048f, 1536f);
        // Button binds CloseStore and LockTransactionRestore to the IAPManager by name through
        // EventDelegate, so renaming those methods is not caught when compiling; the close button
        // starts inactive and the restore button active.
        iap.storeCloseBttn = Button("StoreCloseButton", store, iap, "CloseStore", 900f, 650f, 140f, false);
        iap.Restorebutton = Button("RestoreButton", store, iap, "LockTransactionRestore", -850f, 650f, 200f, true);

        var fronts = iap.storeFrontsController = Obj("StoreFronts", store).AddComponent<StoreFrontsController>();
        var toggle = Obj("CareerTabs", store).AddComponent<ToggleButton>();
        // The three arrays are indexed alike, 0 for pastry and 1 for pet vet, and the loop fills
        // toggleSprites in that same order; reordering one array without the others mismatches
        // tabs and sprite names.
        toggle.toggleSprites = new UISprite[2];
        toggle.activeSpriteNames = new[] { "Tab_PastryChef_On", "Tab_PetVet_On" };
        toggle.deactiveSpriteNames = new[] { "Tab_PastryChef_Off", "Tab_PetVet_Off" };
        // Each tuple gives the career, the name prefix and the array index; for (VET, "PetVet", 1)
        // the loop makes PetVetFront and a PetVetTab at x = -300 + 600 × 1 = 300.
        foreach (var (career, name, i) in new[] { (Constants.eCareer.PASTRY, "PastryChef", 0), (Constants.eCareer.VET, "PetVet", 1) })
        {
            StoreFront front = Obj(name + "Front", fronts.gameObject).AddComponent<StoreFront>();
            front.careerType = career;
            front.featuredItemTransform = Obj("Featured", front.gameObject);
            front.featuredItemTransform.transform.localPosition = new Vector3(-700f, 100f, 0f);
            // Unlike the featured slot, the grid is built inactive; both fronts share the
            // four-column, 320 by 220 layout and the same item prefab.
            front.grid = Obj("Grid", front.gameObject, false);
            front.grid.transform.localPosition = new Vector3(-380f, 380f, 0f);
            var grid = front.grid.AddComponent<UIGrid>();
            grid.cellWidth = 320f; grid.cellHeight = 220f; grid.maxPerLine = 4;
            front.storeItemPrefab = Resources.Load<GameObject>("Prefabs/Store/StoreItem");
            fronts.storeFronts.Add(front);

            UISprite tab = toggle.toggleSprites[i] = Widget<UISprite>(name + "Tab", toggle.gameObject);
            Tappable(tab.gameObject, -300f + 600f * i, 620f, 400f, 120f);
            tab.depth = 5;
            var tabButton = tab.gameObject.AddComponent<StoreToggleButton>();
            tabButton.ButtonStoreFrontCareer = career;
            tabButton.toggleControl = toggle;
        }

        GameObject dialog = Obj("ProcessingDialog", root, false);
        // It starts inactive and at scale zero, as the bundle popup and the offer's graphics below
        // also do.
        dialog.transform.localScale = Vector3.zero;
        var processing = iap.processDialog = dialog.AddComponent<ProcessingDialog>();
        // Tappable returns the collider, so GetComponent reaches the sprite on the same object;
        // depth 50 is above the 45 that Button gives each store button.
        Tappable(Widget<UISprite>("DialogBackground", dialog).gameObject, 0f, 0f, 700f, 500f).GetComponent<UISprite>().depth = 50;
        processing.label = Widget<UILabel>("Label", dialog);
        processing.sprite = Widget<UITexture>("Icon", dialog).gameObject;
        processing.startTexture = Resources.Load<Texture>("Textures/UI/Store/Processing");
        processing.onSuccessTexture = Resources.Load<Texture>("Textures/UI/Store/Success");
        processing.onFailTexture = Resources.Load<Texture>("Textures/UI/Store/Fail");
        processing.amount = 15f;
        processing.loopType = iTween.LoopType.pingPong;

        GameObject bundle = iap.bundlePopup = Obj("BundlePopup", root, false);
        bundle.transform.localScale = Vector3.zero;
        var info = bundle.AddComponent<IAPBundlePopup>();
        Tappable(Widget<UISprite>("BundleBackground", bundle).gameObject, 0f, 0f, 1000f, 800f).GetComponent<UISprite>().depth = 40;
        info.bundleName = Widget<UILabel>("BundleName", bundle);
        info.bundleInfo = Widget<UILabel>("BundleInfo", bundle);
        info.contentImage = Widget<UITexture>("ContentImage", bundle);
        info.priceStatusLabel = Widget<UILabel>("BundlePrice", bundle);
        // The returned object is not kept; the click reaches the popup's Close through the
        // EventDelegate alone.
        Button("BundleCloseButton", bundle, info, "Close", 450f, 350f, 120f, true);

        var funnel = root.AddComponent<StoreFunnel>();
        // StoreFunnel sits on the root itself, while its popup is an inactive child of the root.
        GameObject offer = funnel.storeFunnelPopup = Obj("StoreFunnelPopup", root, false);
        var popup = offer.AddComponent<StoreFunnelPopup>();
        // The black fade is a sibling of Graphics, not under it, so scaling Graphics to zero
        // leaves the fade's scale untouched.
        popup.blackFade = Widget<UISprite>("BlackFade", offer).gameObject;
        GameObject graphics = popup.graphicsObject = Obj("Graphics", offer);
        graphics.transform.localScale = Vector3.zero;
        Tappable(Widget<UISprite>("OfferBackground", graphics).gameObject, 0f, 0f, 1000f, 800f).GetComponent<UISprite>().depth = 40;
        popup.itemTexture = Widget<UITexture>("ItemTexture", graphics);
        popup.itemName = Widget<UILabel>("ItemName", graphics);
        popup.itemDescription = Widget<UILabel>("ItemDescription", graphics);
        Button("OfferStoreButton", graphics, popup, "GoToStore", 0f, -300f, 300f, true);
        Button("OfferCloseButton", graphics, popup, "ClosePopup", 450f, 350f, 120f, true);
    }

    // The wallet a scene holds (WalletButton): its tap opens the reward screen, the prefab Prefabs/Reward/RewardScreen.
    public static void Wallet(WalletButton wallet)
    {
        // Only the prefab and the click are set here: UICamera needs a collider to deliver a tap,
        // so the caller must give the wallet its tap area, for example with Tappable.
        wallet.prefab = Resources.Load<GameObject>("Prefabs/Reward/RewardScreen");
        wallet.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(wallet, "OpenRewardScreen"));
    }

    // A sprite button whose click runs target's method.
    static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, float x, float y, float size, bool active)
    {
        // The active flag goes to Obj, so an inactive button still gets the parent's layer and its
        // place under the parent.
        UISprite sprite = Widget<UISprite>(name, parent, active);
        // One size serves as both width and height, so each button is square; the store's close
        // button, for example, is 140 by 140 at (900, 650).
        Tappable(sprite.gameObject, x, y, size, size);
        sprite.depth = 45;
        sprite.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
        return sprite.gameObject;
    }
}
