/*
 * Manages the career storefronts. ReadyItems fills every StoreFront from IAPController's local
 * database and places the selected career's storefront on screen, while ClearAndDisplayStoreFront
 * slides between storefronts with iTween. RestoreTransactions grants tags for the products the
 * store reports as having receipts.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;

public class StoreFrontsController : MonoBehaviour {
	
	//holds the state of the current career store
	public StoreFront activeStoreFront;
	public List<StoreFront> storeFronts;

	public Constants.eCareer currentStoreFrontCareer;

    public bool isSwapping;

	private bool itemsReady;

	void Start () 
	{		
		// Expects storeFronts to have at least one entry.
		activeStoreFront = storeFronts [0];
		currentStoreFrontCareer = activeStoreFront.careerType;
	}

	public void ReadyItems(string focusedIAPName, Constants.eCareer careerType)
	{

        currentStoreFrontCareer = careerType;
		// init and load dynamic items from DB, foreach loop 
        activeStoreFront = storeFronts.Find( x => x.careerType == currentStoreFrontCareer );

        foreach (StoreFront sf in storeFronts)
        {
            sf.Init(IAPController.Instance.productDatabase.localProductInfo , sf.careerType, focusedIAPName);
        }

        AlignStoreFronts();

        itemsReady = true;
       
	}

    void AlignStoreFronts()
    {
        // Inactive storefronts wait at x = -1200, the same x that SwapScreens moves the outgoing
        // storefront to.
        int offScreenX = -1200;

        for(int i = 0; i < storeFronts.Count; i++ )
        {
            if( storeFronts[i].careerType == currentStoreFrontCareer )
            {
                storeFronts[i].transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                storeFronts[i].transform.localPosition = new Vector3(offScreenX, 0f, 0f);
            }
        }

        ToggleButton toggleMenuButtons = GameObject.FindObjectOfType<ToggleButton>();

        toggleMenuButtons.Init();
        
    }

	public void ClearAndDisplayStoreFront(Constants.eCareer career){
		// Asking for the career already shown does nothing, so no swap starts.
		if (currentStoreFrontCareer != career) 
        {            
			currentStoreFrontCareer = career;

            StoreFront targetStoreFront = storeFronts.Find( x => x.careerType == currentStoreFrontCareer );

            StartCoroutine( SwapScreens( activeStoreFront , targetStoreFront ) );
		}
	}

    IEnumerator SwapScreens( StoreFront active , StoreFront target )
    {
        isSwapping = true;
        float duration = 0.5f;
        Vector3 center = new Vector3( 0f , target.transform.localPosition.y , 0f );
        Vector3 exitPos = new Vector3( -1200f , target.transform.localPosition.y , 0f );

        GameObject inObj = target.gameObject;
        GameObject outObj = active.gameObject;

        iTween.MoveTo( inObj , iTween.Hash( "position" , center , "time" , duration , "islocal" , true , "easetype" , iTween.EaseType.easeInOutBack ) ); // lerp toward a single coordinate point
        // Only the outgoing tween calls OnSwapFinish on this object, which clears isSwapping; both
        // tweens share the same duration.
        iTween.MoveTo( outObj , iTween.Hash( "position" , exitPos , "time" , duration , "islocal" , true , "easetype" , iTween.EaseType.easeInOutBack , "oncompletetarget" , this.gameObject ,"oncomplete" , "OnSwapFinish" ) ); // move off in the opposite direction
        yield return new WaitForSeconds( duration );
        // activeStoreFront changes only after the half-second wait, so a swap started before then
        // still treats the old storefront as the one to move out.
        activeStoreFront = target;

    }

    void OnSwapFinish()
    {
        isSwapping = false;
    }

	public void ClearStores(){
		foreach (StoreFront sf in storeFronts) 
        {
			sf.ClearStore();
		}
	}

    public void RestoreTransactions()
    {
        ProductCollection products = IAPController.Instance.GetProducts();

        foreach( UnityEngine.Purchasing.Product item in products.all )
        {
            if (item.hasReceipt)
            {
                // Looks up the local item by the receipt's product id and passes that item's
                // productTag to User.AddIAP.
                string productTag = IAPController.Instance.GetLocalProductsDatabase().Find( x => x.productID == item.definition.id ).productTag;
                User.Instance.AddIAP( productTag );
            }
        }

        // After the tags are granted, the active storefront's own RestoreTransactions runs.
        activeStoreFront.RestoreTransactions();
    }
}
