/*
 * Shows the coin balance in a popup. Open and Close toggle the object, and each activation
 * refreshes the label through OnEnable, which runs before Start on the first activation.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardPopup : MonoBehaviour
{
    public UILabel msg;
    public UILabel totalReward;

    // Start is called before the first frame update
    void Start()
    {
        totalReward.text = "You have " + Reward.Instance.currency + " Coins";
    }

    private void OnEnable()
    {
        UpdateTotalReward();
    }

    void UpdateTotalReward()
    {
        totalReward.text = "You have " + Reward.Instance.currency + " Coins";
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
