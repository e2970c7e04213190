using UnityEngine;

public class PopupsHandler : MonoBehaviour
{

    public static PopupsHandler Instance;

    public GameObject unlockItemMsg; // unlock item message

    public UnlockPropPopup unlockPropProp; // unlock prop in the game
    public SpecialOfferPopup specialOfferPopup;
    public MessagePopup msgPopup; //pop up msg for  the game
    public ReqPopup reqPopup;

    void Awake()
    {
        // The last instance to wake replaces any earlier one.
        Instance = this;
    }
}
