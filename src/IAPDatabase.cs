/*
 * Defines the serializable product record and a ScriptableObject asset holding the local product
 * list, which IAPController registers when no remote URL is set. CreatePestryChefItems seeds that
 * list once with twelve PastryChef and six PetVet non-consumable products, then gives each item
 * that lacks a Google Play ID store IDs equal to its productID. StoreFrontsController hands
 * localProductInfo to every storefront and looks up productTag by productID when restoring
 * receipts, so the productID values have to match the ids registered with the store.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

/// <summary>
/// Serializable, so Unity can save these fields in the asset and show them in the inspector.
/// </summary>
[System.Serializable]
public class IAPItem
{
    /// <summary>
    /// Uses UnityEngine.Purchasing.ProductType, not IAP.ProductType, because IAPController passes
    /// this value straight to ConfigurationBuilder.AddProduct.
    /// </summary>
    public ProductType productType;
    /// <summary>
    /// This is the key shared across the code: the id registered with the builder, and the id
    /// StoreFrontsController searches for when a product has a receipt.
    /// </summary>
    public string productID;
    public string productName;
    /// <summary>
    /// This tag is passed to User.AddIAP when a receipt is restored; PastryChef tags use
    /// underscores, while PetVet tags repeat the display name.
    /// </summary>
    public string productTag;

    /// <summary>
    /// Holds a career name as a string, either "PastryChef" or "PetVet" in the seeded data.
    /// </summary>
    public string careerType;

    public string productPrice;

    /// <summary>
    /// These are the store-specific ids passed to the builder for AppleAppStore and GooglePlay; if
    /// left empty, they are filled from productID at the end of CreatePestryChefItems.
    /// </summary>
    public string appleAppStoreID;
    public string googlePlayStoreID;

    public string localizedPriceString;
    public bool isFeatured;
    public Texture contentImage;
}

/// <summary>
/// The product list lives in an asset that IAPController holds in its productDatabase field.
/// </summary>
public class IAPDatabase : ScriptableObject
{
    public List< IAPItem > localProductInfo = new List< IAPItem >();

    /// <summary>
    /// Returns at once if the list already has any entry, so repeated calls add no duplicates; a
    /// partly filled list is left as it is, not completed.
    /// </summary>
    public void CreatePestryChefItems()
    {
        if (localProductInfo.Count > 0)
        {
            return;
        }

        IAPItem item1 = new IAPItem();
        item1.productType = ProductType.NonConsumable;
        item1.productName = "All Pastries Bundle";
        item1.productTag = "PastryChef_Everything_Pack";
        item1.productID = "bbje_pc_dp_unlockall";
        item1.careerType = "PastryChef";
        // There is one featured item per career: this bundle for PastryChef and Dreamtopia
        // Discovery for PetVet; every other item keeps false.
        item1.isFeatured = true;
        localProductInfo.Add(item1);

        IAPItem item2 = new IAPItem ();
        item2.productType = ProductType.NonConsumable;
        item2.productName = "Halloween Pack";
        item2.productTag = "Halloween_Pack";
        item2.productID = "bbje_pc_dcp_04";
        item2.careerType = "PastryChef";
        localProductInfo.Add (item2);

        IAPItem item3 = new IAPItem ();
        item3.productType = ProductType.NonConsumable;
        item3.productName = "Ralvovik Pack";
        item3.productTag = "Ralvovik_Pack";
        item3.productID = "bbje_pc_dcp_01";
        item3.careerType = "PastryChef";
        localProductInfo.Add (item3);

        IAPItem item4 = new IAPItem ();
        item4.productType = ProductType.NonConsumable;
        item4.productName = "Princess Pack";
        item4.productTag = "Princess_Pack";
        item4.productID = "bbje_pc_dcp_02";
        item4.careerType = "PastryChef";
        localProductInfo.Add (item4);

        IAPItem item5 = new IAPItem ();
        item5.productType = ProductType.NonConsumable;
        item5.productName = "Chef Tools Pack";
        item5.productTag = "Chef_Equipment_Pack";
        item5.productID = "bbje_pc_eqp_01";
        item5.careerType = "PastryChef";
        localProductInfo.Add (item5);

        IAPItem item6 = new IAPItem ();
        item6.productType = ProductType.NonConsumable;
        item6.productName = "Fancy Flower";
        item6.productTag = "Fancy_Flower_Pack";
        item6.productID = "1550804967";
        item6.careerType = "PastryChef";
        localProductInfo.Add (item6);

        IAPItem item7 = new IAPItem ();
        item7.productType = ProductType.NonConsumable;
        item7.productName = "Chocolate Wonder";
        item7.productTag = "Chocolate_Wonder_Pack";
        item7.productID = "606930581";
        item7.careerType = "PastryChef";
        localProductInfo.Add (item7);

        IAPItem item8 = new IAPItem ();
        item8.productType = ProductType.NonConsumable;
        item8.productName = "Fabulous Fashion";
        item8.productTag = "Totally_Diva_Pack";
        item8.productID = "986024623";
        item8.careerType = "PastryChef";
        localProductInfo.Add (item8);

        IAPItem item9 = new IAPItem ();
        item9.productType = ProductType.NonConsumable;
        item9.productName = "Holiday Bundle";
        item9.productTag = "Christmas_Pack";
        item9.productID = "bbje_pc_dcp_05";
        item9.careerType = "PastryChef";
        localProductInfo.Add (item9);

		IAPItem item12 = new IAPItem ();
		item12.productType = ProductType.NonConsumable;
		item12.productName = "Pastry Mania";
		item12.productTag = "Free_Play_Pack";
		item12.productID = "15515219";
		item12.careerType = "PastryChef";
		localProductInfo.Add ( item12 );
		
		IAPItem item13 = new IAPItem ();
		item13.productType = ProductType.NonConsumable;
		item13.productName = "Valentine's Bundle";
		item13.productTag = "VDay_Pack";
        item13.productID = "63318382";
		item13.careerType = "PastryChef";
		localProductInfo.Add ( item13 );

		IAPItem item14 = new IAPItem ();
		item14.productType = ProductType.NonConsumable;
		item14.productName = "Winter Wonderland";
		item14.productTag = "Winter_Wonderland_Pack";
		item14.productID = "bbje_pc_dcp_10";
		item14.careerType = "PastryChef";
		localProductInfo.Add ( item14 );

        // From here on the items belong to PetVet; they use dotted reverse-domain product ids, and
        // each tag equals the display name.
        IAPItem item15 = new IAPItem();
        item15.productType = ProductType.NonConsumable;
        item15.productName = "Dreamtopia Discovery";
        item15.productTag = "Dreamtopia Discovery";
        item15.productID = "com.calvirel.bycba.dreamtopiabundle";
        item15.careerType = "PetVet";
        item15.isFeatured = true;
        localProductInfo.Add(item15);

        IAPItem item16 = new IAPItem ();
        item16.productType = ProductType.NonConsumable;
        item16.productName = "Magical Tools";
        item16.productTag = "Magical Tools";
        item16.productID = "com.calvirel.bycba.toolbundle";
        item16.careerType = "PetVet";
        item16.isFeatured = false;
        localProductInfo.Add (item16);

        IAPItem item17 = new IAPItem ();
        item17.productType = ProductType.NonConsumable;
        item17.productName = "Custom Fashion";
        item17.productTag = "Custom Fashion";
        item17.productID = "com.calvirel.bycba.customizationbundle";
        item17.careerType = "PetVet";
        item17.isFeatured = false;
        localProductInfo.Add (item17);

        IAPItem item18 = new IAPItem ();
        item18.productType = ProductType.NonConsumable;
        item18.productName = "New Friends";
        item18.productTag = "New Friends";
        item18.productID = "com.calvirel.bycba.starterbundle";
        item18.careerType = "PetVet";
        item18.isFeatured = false;
        localProductInfo.Add (item18);

        IAPItem item19 = new IAPItem ();
        item19.productType = ProductType.NonConsumable;
        item19.productName = "Pet Mania";
        item19.productTag = "Pet Mania";
        item19.productID = "com.calvirel.bycbapetmania";
        item19.careerType = "PetVet";
        item19.isFeatured = false;
        localProductInfo.Add (item19);

        IAPItem item20 = new IAPItem ();
        item20.productType = ProductType.NonConsumable;
        item20.productName = "PetVet Unlock All";
        item20.productTag = "PetVet Unlock All";
        item20.productID = "com.calvirel.bycbapetvetunlockall";
        item20.careerType = "PetVet";
        item20.isFeatured = false;
        localProductInfo.Add (item20);

        // Walks the whole list. Every seeded item leaves googlePlayStoreID at its default of null,
        // so each one ends with both store IDs equal to its productID; for example, item1's Apple
        // and Google IDs both become item1.productID. Both IDs are overwritten only when the
        // Google ID is null or empty.
        foreach( IAPItem item in localProductInfo )
        {
            if( item.googlePlayStoreID == null || item.googlePlayStoreID == string.Empty )
            {
                item.googlePlayStoreID = item.productID;
                item.appleAppStoreID = item.productID;
            }
        }
    }
}
