using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.Purchasing;

public class IAPManager : Singleton<IAPManager> {

    public enum TransactionType {
        None,
        Purchase,
        RestoreTransactions
    }

    public List<IAPItem> nonConsumableIAPs;
    public StoreFrontsController storeFrontsController;

    public GameObject store;
    public GameObject storeCloseBttn;
    public ProcessingDialog processDialog;
    [SerializeField] GameObject popupMenuPanel;
    [SerializeField] GameObject noNetworkPrompt;
    [SerializeField] GameObject transactionRestoredPrompt;
    [SerializeField] ClickBlocker clickBlocker;
    [SerializeField] GameObject childLock;

    //Assign the prefab for the currently focused product
    [SerializeField] StoreItemPrefabController _focusedProduct;
    public StoreItemPrefabController FocusedProduct {
        get {
            return _focusedProduct;
        }
        set {
            _focusedProduct = value;
        }
    }

    /////////////////////
    // State Variables //
    /////////////////////
    public bool isProcessing = false;
    public TransactionType transaction = TransactionType.None;

    // Bundle pop up
    [Space]
    public GameObject bundlePopup;

    [Header("Test variables")]
    private IAPItem allBundle;

    private IAPItem pItem;
    private IAPItem currItem;
    public GameObject Restorebutton;

    void Awake() {
        SetUniqueAndIndestructible();
    }

    // Use this for initialization
    void Start() {
        Debug.Log("IAPManager - Start");

#if UNITY_ANDROID || UNITY_IOS
        IAPController.Instance.OnInitializeSuccess += OnInitialised;
        IAPController.Instance.OnPurchaseSuccess += OnPurchaseSuccess;
        IAPController.Instance.OnPurchaseFail += OnPurchaseFailed;
        IAPController.Instance.OnRestoreTransactionSuccess += OnRestoreTransactionsSuccess;
        IAPController.Instance.OnRestoreTransactionFail += OnRestoreTransactionsFail;

        IAPController.instance.InitializePurchasingSystem();

        popupMenuPanel = GameObject.FindGameObjectWithTag("PopupMenuPanel");
        clickBlocker = FindObjectOfType<ClickBlocker>();
        noNetworkPrompt = Resources.Load<GameObject>("Prefabs/PastryChef/NoNetworkPrompt");
        transactionRestoredPrompt = Resources.Load<GameObject>("Prefabs/PastryChef/TransactionsRestoredPrompt");
        childLock = Resources.Load<GameObject>("Prefabs/menus/ChildsLock");;

#endif
    }

    void OnEnable() {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += HandleOnSceneLoaded;
        Restorebutton.SetActive(false);
    }

    void OnDisable() {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= HandleOnSceneLoaded;
    }

    //WORKAROUND
    private void HandleOnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode) {
        if(scene.name != "loading") {
            popupMenuPanel = GameObject.FindGameObjectWithTag("PopupMenuPanel");
            clickBlocker = FindObjectOfType<ClickBlocker>();
        }
    }

    void OnRestoreTransactionsSuccess() {
        Debug.Log("IAPManager - OnRestoreTransactions Success");

        storeFrontsController.RestoreTransactions();

        //Clean Prompt and close
        CloseStore();
        StartCoroutine(ShowRestoreTransactionPrompt());
    }

    void OnRestoreTransactionsFail() {
        Debug.Log("IAPManager - OnRestoreTransactions Failed");

        GameObject popupDialog = GameObject.FindGameObjectWithTag("PopupProcessing");

        if(Application.internetReachability == NetworkReachability.NotReachable) {
            ShowNoNetworkPrompt();
            if(popupDialog) {
                popupDialog.GetComponent<ProcessingDialog>().OnFail(string.Empty);
            }
            gameObject.tag = "Untagged";
            CloseStore();
        } else {
            if(popupDialog) {
                popupDialog.GetComponent<ProcessingDialog>().OnFail(ScriptLocalization.Get("LOC_KEY_General_UnknownError"));
            }
            CloseStore();
        }
    }

    void OnInitialised() {
        Debug.Log(string.Format("IAPManager - OnInitialised"));

        //Take IAP items into the manager
        for(int x = 0; x < IAPController.Instance.productDatabase.localProductInfo.Count; x++) {
            nonConsumableIAPs.Add(IAPController.Instance.productDatabase.localProductInfo[x]);
        }

        RestoreAndroidTransactions();
    }

    void RestoreAndroidTransactions() {
        var products = IAPController.Instance.GetProducts();
        foreach(var product in products.all) {
            if(product.hasReceipt) {
                var productTag = IAPController.Instance.GetLocalProductsDatabase().Find(x => x.productID == product.definition.id).productTag;
                if(productTag == "Christmas_Pack") continue;
                User.Instance.AddIAP(productTag);
            }
        }
    }

    void OnPurchaseSuccess(string args) {
        Debug.Log(string.Format("IAPManager - Purchase succesful for"));
        StartCoroutine(PurchaseSuccess());
    }

    void OnPurchaseFailed(PurchaseFailureReason reason) {
        Debug.Log(string.Format("IAPManager - Failed purchase for {0} ~> Error", reason));
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            processDialog.StopAllTweens();
            CloseStore();
            ShowNoNetworkPrompt();
        } else {
            StartCoroutine(PurchaseFail(reason.ToString()));
        }
    }

    /// <summary>
    /// Called when Restore Transactions button is tapped.
    /// Locks and shows the child lock before the restore is processed
    /// </summary>
    public void LockTransactionRestore() {
        Debug.Log("IAPManager - RestoreTransactions Lock Waiting");
        if(isProcessing) return;
        isProcessing = true;
        NGUITools.AddChild(popupMenuPanel, childLock);
        transaction = TransactionType.RestoreTransactions;
    }

    public void RestoreTransactions() {
        Debug.Log("IAPManager - RestoreTransactions");
        storeCloseBttn.SetActive(false);
        GameObject popupDialog = NGUITools.AddChild(popupMenuPanel, processDialog.gameObject);
        ProcessingDialog processing = popupDialog.GetComponent<ProcessingDialog>();
        processing.tag = "PopupProcessing";
        processing.ShowDialog();
    }

    IEnumerator ShowRestoreTransactionPrompt() {
        gameObject.tag = "Untagged";

        GameObject popupDialog = GameObject.FindGameObjectWithTag("PopupProcessing");
        if(popupDialog) {
            popupDialog.GetComponent<ProcessingDialog>().OnSuccess();
        }

        iTween.MoveTo(store, new Vector3(0, -2, 0), 1f);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);
        isProcessing = false;
        transaction = TransactionType.None;
        if(popupDialog) {
            Destroy(popupDialog);
        }

        ShowTransactionRestoredPrompt();
    }

    public IAPItem GetProductByID(string id) {
        Debug.Log("IAPManager - GetProductByID");
        return null;
    }

    public void Purchase() {
        Debug.Log(string.Format("{0}{1}", "IAPManager - Purchase ~> ", _focusedProduct.itemID));
        storeCloseBttn.SetActive(false);
        processDialog.ShowDialog();
        IAPController.Instance.BuyProductWithID(_focusedProduct.itemID);
    }

    IEnumerator PurchaseSuccess(PurchaseEventArgs evt = null) {
        // FYI: Small hack to sequence animations...
        yield return new WaitForSeconds(1f);

        if(processDialog.active) {
            processDialog.StopAllTweens();
        }

        if(evt == null) {
            //Focused not found (purchase)
            if(transaction == TransactionType.RestoreTransactions ||
               transaction == TransactionType.None) yield break;

            var item = nonConsumableIAPs.Find(x => x.productID == _focusedProduct.itemID);
            User.Instance.AddIAP(item.productTag);

            var eventMessage = "IAP_" + item.productName + "_" + item.productID;

            NotificationCenter.Instance.PostEvent(NotificationNames.IapPurchased, _focusedProduct, null);

            _focusedProduct.priceStatusLabel.text = ScriptLocalization.Get("LOC_KEY_InAppStore_Owned");
            _focusedProduct.SetOwned();
        }

        if(processDialog.active) {
            processDialog.OnSuccess();
        } else {
            FinishProcess();
        }
    }

    IEnumerator PurchaseFail(string reason) {
        yield return new WaitForSeconds(1f);

        if(processDialog.active) {
            processDialog.OnFail(reason);
        } else {
            FinishProcess();
        }
    }

    public void FinishProcess() {
        _focusedProduct = null;
        transaction = TransactionType.None;
        isProcessing = false;
        storeCloseBttn.SetActive(true);
    }

    #region User methods
    public void OpenStore(Constants.eCareer careerSelection, string focusedIAPName = "") {
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            ShowNoNetworkPrompt();
            return;
        }

        ReadyItems(focusedIAPName, careerSelection);
        clickBlocker.DisplayBehindTarget(null);
        ShowStore();
    }

    public void CloseStore() {
        gameObject.tag = "Untagged";
        storeCloseBttn.SetActive(false);
        transaction = TransactionType.None;
        _focusedProduct = null;
        isProcessing = false;
        StartCoroutine(HideStoreInterface());
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
    }
    #endregion

    #region Display logic
    void ShowStore() {
        gameObject.tag = "PopupStore";
        StartCoroutine(ShowStoreInterface());
    }

    IEnumerator ShowStoreInterface() {
        Debug.Log(" show store");
        iTween.MoveTo(store, Vector3.zero, 1f);

        yield return new WaitForSeconds(1f);
        storeCloseBttn.SetActive(true);
    }

    IEnumerator HideStoreInterface() {
        iTween.MoveTo(store, new Vector3(0, -2, 0), 1f);
        yield return new WaitForSeconds(0.5f);

        storeFrontsController.ClearStores();
        clickBlocker.Disable();

        yield return new WaitForSeconds(0.5f);
    }

    void ShowNoNetworkPrompt() {
        clickBlocker.Disable();
        GameObject noNetwork = NGUITools.AddChild(popupMenuPanel, noNetworkPrompt);
        noNetwork.name = noNetwork.name.Replace("(Clone)", string.Empty);
        MessagePrompt noNetworkMessagePrompt = noNetwork.GetComponent<MessagePrompt>();
        noNetworkMessagePrompt.AnimHideDelay = 0;
        noNetworkMessagePrompt.ShowDisplay();
    }

    void ShowTransactionRestoredPrompt() {
        GameObject transactionPopup = NGUITools.AddChild(popupMenuPanel, transactionRestoredPrompt);
        transactionPopup.name = transactionPopup.name.Replace("(Clone)", string.Empty);
        MessagePrompt transactionMessagePrompt = transactionPopup.GetComponent<MessagePrompt>();
        transactionMessagePrompt.AnimHideDelay = 0;
        transactionMessagePrompt.ShowDisplay();
    }

    void ReadyItems(string focusedIAPName, Constants.eCareer careerType) {
        storeFrontsController.ReadyItems(focusedIAPName, careerType);
    }
    #endregion
}
