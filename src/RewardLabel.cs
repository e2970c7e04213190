using UnityEngine;

public class RewardLabel : MonoBehaviour
{
    // Start is called before the first frame update
    UILabel label;
    void Start()
    {
        label = GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        label.text = Reward.Instance.currency.ToString();
    }
}
