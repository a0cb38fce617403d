/*
 * Holds one month of daily rewards as a month index plus a list of reward entries. Each entry is
 * either filled from explicit values or copied from a RewardModel.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DailyRewardReadData
{
    public int MonthIndex;
    public List<BaseData> DataOfMonth;

    public DailyRewardReadData(int monthIndex, List<BaseData> dataOfMonth)
    {
        MonthIndex = monthIndex;
        DataOfMonth = dataOfMonth;
    }

    [System.Serializable]
    public class BaseData
    {
        public string TypeReward;
        public int RewardValue;
        public int NumberOfRewardValue;

        public BaseData()
        {
        }

        public BaseData(string typeReward, int rewardValue, int numberOfRewardValue)
        {
            TypeReward = typeReward;
            RewardValue = rewardValue;
            NumberOfRewardValue = numberOfRewardValue;
        }

        public BaseData(RewardModel dailyRewardModel)
        {
            // The type is stored lowercased, so models that differ only in casing give the same
            // TypeReward.
            TypeReward = dailyRewardModel.type.ToLower();
            RewardValue = dailyRewardModel.value;
            // NumberOfRewardValue takes the model's characterId, not a separate count field.
            NumberOfRewardValue = dailyRewardModel.characterId;
        }
    }
}
