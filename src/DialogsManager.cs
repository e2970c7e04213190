/*
 * Provides one shared dialog host that shows one of three panels (an alert, a yes/no confirm, or a
 * no-coins notice), each with buttons that hide the panel and then run an optional callback from
 * the caller. The static accessor finds the host in the scene, or loads it from Resources when
 * none exists. Each Show method records its panel as currentView, and ClearView and isOpened then
 * act on whichever panel was shown last.
 */
using UnityEngine;

public class DialogsManager : MonoBehaviour
{
    private static DialogsManager _instance = null;
    /// <summary>
    /// Searches the scene first and instantiates the Resources prefab only if nothing is found; the
    /// result is cached in _instance, so later calls skip both steps.
    /// </summary>
    public static DialogsManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DialogsManager>();
            }
            
            if (_instance == null)
            {
                Object prefab = Resources.Load("Prefabs/Common/DialogsManager");
                GameObject obj = Instantiate(prefab) as GameObject;
                _instance = obj.GetComponent <DialogsManager>();
            }
            
            return _instance;
        }
    }
    /// <summary>
    /// The panel shown most recently; hiding it does not reset this field, so it keeps pointing at
    /// that panel until another Show call replaces it.
    /// </summary>
    private GameObject currentView;
    
    [Header("Alert Dialog")]
    public GameObject alertDialog;
    public UILabel label;
    public UIButton okButton;

    [Header("Confirm Dialog")]
    public GameObject confirmDialog;
    public UILabel confirmLabel;
    public UIButton yesButton;
    public UIButton noButton;

    [Header("No coins Dialog")]
    public GameObject noCoinsDialog;
    public UIButton closeButton;

    public void ShowAlert(string message, System.Action okCallback = null)
    {
        currentView = alertDialog;
        alertDialog.SetActive(true);

        label.text = message;

        // Clearing first stops handlers from earlier ShowAlert calls from piling up, so one click
        // runs only the newest callback.
        okButton.onClick.Clear();
        okButton.onClick.Add(new EventDelegate(()=> 
        {
            // The panel is hidden before the callback runs, so a dialog opened by the callback
            // stays visible.
            ClearView();
            if(okCallback != null)
            {
                okCallback();
            }
        }));
        
    }

    public void ShowConfirm(string message, System.Action yesCallback = null, System.Action noCallback = null)
    {
        currentView = confirmDialog;
        confirmDialog.SetActive(true);

        confirmLabel.text = message;

        // Both buttons get fresh handlers on every call; whichever is pressed hides the panel
        // before its own callback runs.
        yesButton.onClick.Clear();
        yesButton.onClick.Add(new EventDelegate(()=> 
        {
            ClearView();
            if(yesCallback != null)
            {
                yesCallback();
            }
        }));

        noButton.onClick.Clear();
        noButton.onClick.Add(new EventDelegate(()=> 
        {
            ClearView();
            if(noCallback != null)
            {
                noCallback();
            }
        }));
    }

    public void ShowNoCoins(System.Action closeCallback = null)
    {
        currentView = noCoinsDialog;
        noCoinsDialog.SetActive(true);
        
        closeButton.onClick.Clear();
        closeButton.onClick.Add(new EventDelegate(()=> 
        {
            ClearView();
            if(closeCallback != null)
            {
                closeCallback();
            }
        }));
    }

    public void ClearView()
    {
        if(currentView != null)
        {
            currentView.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true only while the last shown panel is active in the hierarchy, so a panel under an
    /// inactive parent counts as closed; it also returns false when nothing has been shown yet.
    /// </summary>
    public bool isOpened()
    {
        if (currentView)
        {
            return currentView.activeInHierarchy;
        }
        return false;
    }
}
