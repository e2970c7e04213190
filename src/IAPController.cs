/*
 * Wraps Unity IAP for the game: it registers products with a ConfigurationBuilder, starts
 * UnityPurchasing, receives the store's callbacks through IStoreListener and turns them into its
 * own events. A caller subscribes to OnInitializeSuccess or OnInitializeFail and then calls
 * InitializePurchasingSystem. Once OnInitialized has stored the controller and extensions,
 * BuyProductWithID, GetProducts, GetProductbyID and GetProductPrice can reach the store. Purchases
 * report back through OnPurchaseSuccess, which carries the product id, or through OnPurchaseFail;
 * StoreFrontsController uses GetProducts and GetLocalProductsDatabase to restore receipts.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class IAPController : Singleton< IAPController >, IStoreListener
{
	/// <summary>
	/// Both header attributes sit above this one field; an empty value selects the local database
	/// branch in Initialize.
	/// </summary>
	[Header ("Hint: Leave this blank for local testing.")]
    [Header ("Hint: Type in your remote product info URL here.")]
    public string remoteProductInfoURL;

    [Header ("Hint: Path is relative to the Resources folder.")]
    public string localIAPDatabasePath;

    /// <summary>
    /// These stay null until the store calls OnInitialized, and IsInitialized treats the system as
    /// ready only when both are set.
    /// </summary>
    IStoreController controller;
    IExtensionProvider extensions;

    public IAPDatabase productDatabase;

    private Action _onInitializeSuccess;
    /// <summary>
    /// Each add removes the handler before adding it, and removing a delegate that is not
    /// subscribed does nothing, so a handler registered twice is still called once; the other five
    /// events follow the same pattern.
    /// </summary>
    public event Action OnInitializeSuccess
    {
        add
        {
            _onInitializeSuccess -= value;
            _onInitializeSuccess += value;
        }
        remove
        {
            _onInitializeSuccess -= value;
        }
    }

    private Action< InitializationFailureReason > _onInitializeFail;
    public event Action< InitializationFailureReason > OnInitializeFail
    {
        add
        {
            _onInitializeFail -= value;
            _onInitializeFail += value;
        }
        remove
        {
            _onInitializeFail -= value;
        }
    }

    private Action< string > _onPurchaseSuccess;
    public event Action< string > OnPurchaseSuccess
    {
        add
        {
            _onPurchaseSuccess -= value;
            _onPurchaseSuccess += value;
        }
        remove
        {
            _onPurchaseSuccess -= value;
        }
    }

    private Action< PurchaseFailureReason > _onPurchaseFail;
    public event Action< PurchaseFailureReason > OnPurchaseFail
    {
        add
        {
            _onPurchaseFail -= value;
            _onPurchaseFail += value;
        }
        remove
        {
            _onPurchaseFail -= value;
        }
    }

    private Action _onRestorePurchasesInitiated;
    public event Action OnRestorePurchasesInitiated
    {
        add
        {
            _onRestorePurchasesInitiated -= value;
            _onRestorePurchasesInitiated += value;
        }
        remove
        {
            _onRestorePurchasesInitiated -= value;
        }
    }

    private Action _onRestoreTransactionSuccess;
    public event Action OnRestoreTransactionSuccess
    {
        add
        {
            _onRestoreTransactionSuccess -= value;
            _onRestoreTransactionSuccess += value;
        }
        remove
        {
            _onRestoreTransactionSuccess -= value;
        }
    }

    private Action _onRestoreTransactionFail;
    public event Action OnRestoreTransactionFail
    {
        add
        {
            _onRestoreTransactionFail -= value;
            _onRestoreTransactionFail += value;
        }
        remove
        {
            _onRestoreTransactionFail -= value;
        }
    }

    private ConfigurationBuilder builder;

	void Awake()
	{
		SetUniqueAndIndestructible ();
	}

    public void InitializePurchasingSystem()
    {
        StartCoroutine (Initialize ());
    }

    IEnumerator Initialize()
    {
        if( IsInitialized() )
        {
            yield break;
        }

        // A fresh builder is made on every run that gets past the IsInitialized check, so no
        // products carry over from an earlier attempt.
        builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

        if( string.IsNullOrEmpty( remoteProductInfoURL ) )
        {
            // load local database

            if (productDatabase == null)
            {
                Debug.LogError (" Product Database is null!!");
            }

            foreach(IAPItem product in productDatabase.localProductInfo)
            {
                // Each local item is registered under its productID, with its Google Play and
                // Apple store IDs mapped to those store names; IAPDatabase fills both from
                // productID when the Google ID is empty.
                builder.AddProduct( product.productID,
                    product.productType,
                    new IDs()
                    {
                        { product.googlePlayStoreID, GooglePlay.Name },
                        { product.appleAppStoreID, AppleAppStore.Name }
                    });
            }
        }
        else
        {
            WWW www = new WWW( remoteProductInfoURL );
            // With a URL set, the coroutine waits here until the download finishes before it
            // initializes.
            yield return www;
        }

        // Initialization is asynchronous: the result arrives later through OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize( this, builder );

        yield return null;
    }

    public bool IsInitialized()
    {
        return controller != null && extensions != null;
    }

    public void OnInitialized( IStoreController controller, IExtensionProvider extensions )
    {
        // The results are stored on Instance rather than on this, so calls that go through the
        // singleton see them.
        Instance.controller = controller;
        Instance.extensions = extensions;

        if( _onInitializeSuccess != null )
        {
            _onInitializeSuccess();
        }
    }

    public void OnInitializeFailed( InitializationFailureReason error )
    {
        if( _onInitializeFail != null )
        {
            _onInitializeFail( error );
        }
    }

    public void OnPurchaseFailed( UnityEngine.Purchasing.Product i, PurchaseFailureReason p )
    {
        if( _onPurchaseFail != null )
        {
            _onPurchaseFail( p );
        }
    }

    /// <summary>
    /// Raises OnPurchaseSuccess with the product's definition id and then returns Complete, which
    /// tells Unity IAP the transaction needs no further confirmation; subscribed handlers run
    /// before that return.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if( _onPurchaseSuccess != null )
        {
            _onPurchaseSuccess( args.purchasedProduct.definition.id );
        }

        return PurchaseProcessingResult.Complete;
    }

	/// <summary>
	/// A successful purchase reports back later through ProcessPurchase or OnPurchaseFailed. Two
	/// failures are raised right here instead: PurchasingUnavailable when the store is not
	/// initialized, and ProductUnavailable when the id is unknown or cannot be bought. For example,
	/// an id that was never registered gives a null product and takes the else branch.
	/// </summary>
	public void BuyProductWithID(string productId)
    {
        if (IsInitialized ())
        {
            UnityEngine.Purchasing.Product product = Instance.controller.products.WithID (productId);

            if (Instance.controller == null)
            {
                Debug.Log ("BuyProductID: Instance.controller == null , product = " + productId);
            }

            if (controller == null)
            {
                Debug.Log ("BuyProductID: Instance.controller == null , product = " + productId);
            }


            // Logs every registered product with its store description, which helps match ids
            // against store metadata.
            foreach (UnityEngine.Purchasing.Product p in Instance.controller.products.all)
            {
                Debug.Log (" unity product = " + p.definition.id + "    Store Product = " + p.metadata.localizedDescription);
            }


            if (product == null)
            {
                Debug.Log ("BuyProductID: product == null , product = " + productId);
            }

            if (product != null && product.availableToPurchase)
            {
                Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
                // asynchronously -- for multiple sandbox use this one
                Instance.controller.InitiatePurchase (product);

            }
            else
            {
                Debug.Log (
                    "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                if (_onPurchaseFail != null)
                    _onPurchaseFail ( PurchaseFailureReason.ProductUnavailable );
            }
        } else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            if (_onPurchaseFail != null)
                _onPurchaseFail ( PurchaseFailureReason.PurchasingUnavailable );
        }
    }

    public void OnPurchaseClicked(string productID)
    {
        BuyProductWithID( productID );
    }

    /// <summary>
    /// Reads controller directly, so it needs a prior successful initialization.
    /// </summary>
    public ProductCollection GetProducts()
    {
        return Instance.controller.products;
    }

    public List< IAPItem > GetLocalProductsDatabase()
    {
        return productDatabase.localProductInfo;
    }

    public UnityEngine.Purchasing.Product GetProductbyID( string productId )
    {
        return Instance.controller.products.WithID( productId );
    }

	/// <summary>
	/// Returns the store's localized price text, or null before initialization.
	/// </summary>
	public string GetProductPrice(string productID)
	{
        if (IsInitialized ())
        {
            return Instance.controller.products.WithID (productID).metadata.localizedPriceString;
        }

        return null;
	}
}
