/*
 * Shows a promotion for one randomly chosen non-consumable store item and can send the player to
 * the store on it. Start runs PickRandomProduct, which fills in the image, name and description,
 * records the item's tag in chosenIAP and scales the panel in. GoToStore tweens the panel closed,
 * then opens the store on the item's career with that item focused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class StoreFunnelPopup : MonoBehaviour
{
    public GameObject graphicsObject;
    public GameObject blackFade;
    public UITexture itemTexture;
    public UILabel itemName;
    public UILabel itemDescription;

    public string chosenIAP;

    public Constants.eCareer careerType;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(PickRandomProduct());
    }

    public void GoToStore()
    {
        StartCoroutine(CloseThenOpenStore());
    }

    public void ClosePopup()
    {
        StartCoroutine(CloseThenDestroy());
    }

    IEnumerator CloseThenDestroy()
    {
        TweenScale.Begin(graphicsObject, 0.5f, Vector3.zero);
        // The backdrop fade starts halfway through the 0.5 s shrink.
        yield return new WaitForSeconds(0.25f);
        TweenAlpha.Begin(blackFade, 0.25f, 0);
        yield return new WaitForSeconds(0.3f);
    }

    IEnumerator CloseThenOpenStore()
    {
        TweenScale.Begin(graphicsObject, 0.5f, Vector3.zero);
        yield return new WaitForSeconds(0.25f);
        TweenAlpha.Begin(blackFade, 0.25f, 0);
        yield return new WaitForSeconds(0.3f);
        // Opens the offered product's career, focused on it.
        bool vet = IAPManager.Instance.nonConsumableIAPs.Find(x => x.productTag == chosenIAP).careerType == "PetVet";
        // An item whose careerType is the string PetVet opens the vet store; any other item opens
        // the pastry store.
        IAPManager.Instance.OpenStore(vet ? Constants.eCareer.VET : Constants.eCareer.PASTRY, chosenIAP);
    }

    IEnumerator PickRandomProduct()
    {
        string path = string.Empty;
        string id = string.Empty;
        switch (careerType)
        {
            case Constants.eCareer.PASTRY:
                path = "Textures/UI/Store/PastryChef/";
                id = "PastryChef";
                break;
        }

        yield return null;

        // Random.Range with integers excludes the maximum, so any index from 0 to Count - 1 can be
        // picked.
        int rand = UnityEngine.Random.Range(0, IAPManager.Instance.nonConsumableIAPs.Count);
        IAPItem randItem = IAPManager.Instance.nonConsumableIAPs[rand];

        // Switch out the electric oven for the cook book
        if (randItem.productID == "bbje_pc_dcp_05")
        {
            randItem = IAPManager.Instance.nonConsumableIAPs.Find(x => x.productID == "bbje_pc_dcp_10");
        }
        // Loads the image from Resources, using the career's folder plus the product tag.
        itemTexture.mainTexture = (Texture)Resources.Load(path + randItem.productTag, typeof(Texture));
        chosenIAP = randItem.productTag;
        // The description is set only when a localization key exists for the tag; otherwise the
        // label keeps its previous text.
        if (BundleNames.ItemDescriptions.ContainsKey(randItem.productTag))
        {
            itemDescription.text = ScriptLocalization.Get(BundleNames.ItemDescriptions[randItem.productTag]);
        }
        itemName.text = randItem.productName;

        TweenScale.Begin(graphicsObject, 0.5f, Vector3.one);
    }
}
