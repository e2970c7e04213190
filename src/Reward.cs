/*
 * Tracks a coin balance, a daily-login streak and time-limited item unlocks, and persists them
 * through the shared UserRewardData object. Awake runs three steps in order. First, configuration
 * comes from a Resources RewardData asset, updated from a bundle copy when AssetManager supplies
 * one. Next, the saved day, streak and balance are loaded. Last, a streak parked at 0 restarts at
 * 1 once a new day has begun. Most changes end in SaveState, which copies the fields into
 * UserRewardData and writes its file.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class Reward : Singleton<Reward>
{
    //change values from here
    #region Daily reward variables
    public int dailyReward = 1;
    public int bonusReward = 5;
    public int rewardCycle = 7;
    public int toolUnlockTokenCost = 5;
    #endregion

    public enum UnlockType
    {
        RegularUnlock,
        AdUnlock,
        PermanentUnlock
    }

    public int currency = 1;
    public int DaysInARowCounter = 1;
    DateTime LastDay;
    DateTime today;

    RewardData localData;
    RewardData RemoteData;

    /// <summary>
    /// Compares day-of-year numbers and adds 365 when today's number is smaller, so a year change
    /// still counts forward: a last claim on day 364 and today on day 2 give 2 + 365 - 364 = 3.
    /// Time of day is ignored, so 23:59 to 00:01 counts as 1.
    /// </summary>
    public int GetDaysPassed()
    {
        today = DateTime.Now;
        int currentDay = today.DayOfYear;

        if (currentDay < LastDay.DayOfYear)
        {
            currentDay = currentDay + 365;
        }

        return (currentDay - LastDay.DayOfYear);
    }

    /// <summary>
    /// Durations are in hours, since CheckItemUnlocked compares them with TotalHours, and -1 means
    /// the unlock never expires. Keys are an UnlockType name plus Duration, so renaming a member
    /// needs the key renamed too.
    /// </summary>
    Dictionary<string, int> rewardValues = new Dictionary<string, int>()
    {
        {"RegularUnlockDuration", 3 },
        {"AdUnlockDuration", 6 },
        {"PermanentUnlockDuration", -1 }
    };

    public int GetUnlockDuration(UnlockType unlocktype)
    {
        return rewardValues[unlocktype.ToString() + "Duration"];
    }

    private void Awake()
    {
        SetUniqueAndIndestructible();
        UpdateRewardData();
        GetUserData();
        ResetCycleIfNeeded();
    }

    void UpdateRewardData()
    {
        // When a bundle copy exists, UpdateData merges it into the Resources asset before any
        // value is read.
        RemoteData = (RewardData)AssetManager.Instance.GetAssetFromBundle("common/RewardData/RewardData");

        //get localdata from resources
        localData = Resources.Load<RewardData>("Data/RewardData");

        if (RemoteData != null)
        {
            localData.UpdateData(RemoteData);
        }

        if (localData == null)
        {
            return;
        }


        // Only these four fields and two durations are copied; the permanent duration keeps its
        // -1.
        dailyReward = localData.dailyReward;
        bonusReward = localData.bonusReward;
        rewardCycle = localData.rewardCycle;
        toolUnlockTokenCost = localData.toolUnlockTokenCost;
        rewardValues["RegularUnlockDuration"] = localData.RegularUnlockDuration;
        rewardValues["AdUnlockDuration"] = localData.AdUnlockDuration;
    }

    void ResetCycleIfNeeded()
    {
        // ClaimDailyReward sets the streak to 0 after the last day of a cycle. With rewardCycle 7,
        // the seventh claim takes the counter to 8, which becomes 0, and a start on a later day
        // sets it back to 1.
        if (DaysInARowCounter == 0 && GetDaysPassed() > 0)
        {
            DaysInARowCounter = 1;
        }
    }

    void GetUserData()
    {
        userRewardData = UserRewardData.instance;

        if (userRewardData.LastDay == null || userRewardData.LastDay == string.Empty)
        {
            // A user with no saved day gets yesterday, so GetDaysPassed returns 1 straight away.
            LastDay = DateTime.Now.AddDays(-1); 
        }
        else
        {
            // Parses the text that SaveLastDay wrote with DateTime.ToString; both use the current
            // culture.
            LastDay = Convert.ToDateTime(userRewardData.LastDay);
        }

        DaysInARowCounter = userRewardData.DaysInARowCounter;

        currency = userRewardData.currency;
    }

    /// <summary>
    /// Stamps LastDay with the current time; only a claim moves the day marker.
    /// </summary>
    void SaveLastDay()
    {
        LastDay = DateTime.Now;
        userRewardData.LastDay = LastDay.ToString();
    }

    void SaveCounter()
    {
        userRewardData.DaysInARowCounter = DaysInARowCounter;
    }

    void SaveCurrency()
    {
        userRewardData.currency = currency;
    }

    public int GetDayTokenReward()
    {
        // Counter values 1 to rewardCycle map to coinRewards indices 0 to rewardCycle - 1, so
        // coinRewards needs at least rewardCycle entries.
        return localData.coinRewards[DaysInARowCounter - 1];
    }

    /// <summary>
    /// Do reward and increment DaysInARowCounter
    /// </summary>
    public void ClaimDailyReward()
    {
        // The day is stamped first; the counter still holds the day being claimed until after the
        // reward is looked up and added.
        SaveLastDay();
        
        int reward = GetDayTokenReward();
        MyTreasureDataPlugin.Instance.TD_Event_currency_received("Daily Reward", reward.ToString());
        
        AddCurrency(reward);
        DaysInARowCounter++;

        if (DaysInARowCounter > rewardCycle)
        {
            DaysInARowCounter = 0;
        }

        SaveState();
    }

    public bool CheckEnoughCurrency(int unlockCost)
    {
        // An exact balance passes: currency 5 and cost 5 leave 0, which counts as enough.
        if (currency - unlockCost >= 0)
        {
            return true;
        }
        return false;
    }

    public void AddCurrency(int value)
    {
        currency += value;

        SaveState();
    }

    public void AddCurrencyTest(int value)
    {
        // Changes the balance in memory only; it is written to disk with the next SaveState
        // triggered by another call.
        currency += value;
    }

    public void DeductCurrency(int unlockCost)
    {
        // The result is clamped between 0 and the current balance. An overdraw empties it (3 minus
        // 5 gives 0), and a negative cost leaves it unchanged (3 minus -2 clamps from 5 back to
        // 3).
        currency = Mathf.Clamp(currency - unlockCost, 0, currency);

        SaveState();
    }

    /// <summary>
    /// Counter and currency are copied into userRewardData before the single file write.
    /// </summary>
    void SaveState()
    {
        SaveCounter();
        SaveCurrency();
        userRewardData.SaveToFile();
    }

    /// <summary>
    /// Set in GetUserData during Awake; every save method writes through it, so none can run before
    /// Awake.
    /// </summary>
    UserRewardData userRewardData;

    public void UnlockItem(string item, Constants.Career career, UnlockType unlocktype)
    {
        //get item duration
        float duration = rewardValues[unlocktype.ToString() + "Duration"];

        // Each call appends a new entry with its start time stored as text; a -1 duration from
        // rewardValues makes it permanent.
        UserRewardData.UnlockItemData unlockItemData = new UserRewardData.UnlockItemData();
        unlockItemData.itemName = item;
        unlockItemData.duration = duration;
        DateTime updateTime = DateTime.Now;
        unlockItemData.unlockStart = updateTime.ToString();

        userRewardData.UnlockedItems.Add(unlockItemData);
        SaveState();
    }

    public bool CheckItemUnlocked(string itemName)
    {
        // Find returns the first entry stored under this name.
        UserRewardData.UnlockItemData item = userRewardData.UnlockedItems.Find(x => x.itemName == itemName);

        if (item != null)
        {
            //check duration
            DateTime unlockStart = Convert.ToDateTime(item.unlockStart);
            DateTime currentTime = DateTime.Now;

            if (item.duration == -1)
            {
                return true;
            }

            // Example: a 3-hour unlock started 4 hours ago fails this test, so its entry is
            // removed, saved, and false is returned.
            if ((currentTime - unlockStart).TotalHours < item.duration)
            {
                return true;
            }
            else
            {
                userRewardData.UnlockedItems.Remove(item);
                SaveState();
                return false;
            }
        }
        return false;
    }

    public UserRewardData.UnlockItemData GetItemData(String itemName)
    {
        // Returns the first stored entry for the name without checking whether it has expired, or
        // null when there is none.
        UserRewardData.UnlockItemData item = userRewardData.UnlockedItems.Find(x => x.itemName == itemName);

        if (item != null)
        {
            return item;
        }

        return null;
    }
}
