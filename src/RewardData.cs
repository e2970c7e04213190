/*
 * A ScriptableObject of reward and unlock settings whose values can be copied from another
 * RewardData instance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RewardData", menuName = "Scriptable Objects/New RewardData")]
public class RewardData : ScriptableObject
{
    public int dailyReward = 1;
    public int bonusReward = 5;
    public int rewardCycle = 7;
    public int toolUnlockTokenCost = 5;

    public int[] coinRewards = new int[7] { 10, 20, 30, 50, 70, 90, 120 };

    [Space(20)]
    public int RegularUnlockDuration = 24;
    public int AdUnlockDuration = 24;

    public void UpdateData(RewardData newData)
    {
        dailyReward = newData.dailyReward;
        bonusReward = newData.bonusReward;
        rewardCycle = newData.rewardCycle;
        toolUnlockTokenCost = newData.toolUnlockTokenCost;

        //Update all coin rewards
        if (coinRewards.Length < newData.coinRewards.Length)
            System.Array.Resize(ref coinRewards, newData.coinRewards.Length);
        // The array only grows: if the new data has 5 entries and this one has 7, entries 0 to 4
        // are overwritten and entries 5 and 6 keep their old values.
        for (int i = 0; i < newData.coinRewards.Length; i++)
            coinRewards[i] = newData.coinRewards[i];

    }
}
