/*
 * Counts pending in-game notifications of one kind from persisted condition data, then saves that
 * data back without the conditions chosen for removal. DeserializeCountTo loads the stored
 * ConditionItemData under the kind's lowercased name. It then picks a per-type checker from the
 * stored Type, which returns a count and a list of conditions. RemoveCondition drops that list
 * from the stored data before the save.
 */
using System;
using System.Collections.Generic;

namespace ELRERIA.Notification.InGame
{
    /// <summary>
    /// Serializable so the persistence helpers can load and save it; the parameterless constructor
    /// lets DeserializeCountTo create an empty instance for loading into.
    /// </summary>
    [Serializable]
    public class ConditionItemData
    {
        public string Type;

        public List<ConditionItem> Data;

        public ConditionItemData()
        {
        }

        public ConditionItemData( string type, List<ConditionItem> data)
        {
            Type = type;
            Data = data;
        }

    }

    public static class NotificationInGameSchedule
    {
        public static (int count, bool isSchedule) DeserializeCountTo(KindNotificationInGame kind)
        {
            var data = new ConditionItemData();

            UltiGenerics.LoadPersident(kind.ToString().ToLower(), data);

            // A null or empty Type means nothing was stored, so it returns (0, false) without
            // saving.
            if (data.Type == null || data.Type.Equals(""))
            {
                return (0, false);
            }

            

            // Stays empty for quest and cooldown types, so no conditions are passed for removal
            // and the count stays 0.
            List<ConditionItem> condition = new List<ConditionItem>();

            int count = 0;

            if (KindNotificationInGame.N_Card_Upgrade.ToString().ToLower() == data.Type.ToLower())
            {
                (count, condition) = GetConditionCardUpgrade(data.Data);
            }
            else if(KindNotificationInGame.N_Card_New.ToString().ToLower() == data.Type.ToLower())
            {
                (count, condition) = GetConditionCardNew(data.Data);
            }
            else if (KindNotificationInGame.N_Quest_Available.ToString().ToLower() == data.Type.ToLower())
            {

            }
                RemoveCondition(data, condition);
            UltiGenerics.SavePersident(kind.ToString().ToLower(), data);
            // Returns true whenever a Type was stored, even when count is 0.
            return (count, true);
        }

        public static (int, List<ConditionItem>) GetConditionCardUpgrade( List<ConditionItem> data)
        {
            int count = 0;

            List<ConditionItem> conditions = new List<ConditionItem>();
            for (int i = 0; i < data.Count; i++)
            {
                // Example: with three stored items of which two pass this check, it returns (2,
                // those two). DeserializeCountTo then removes them from storage.
                if (UserDatabaseController.GetCardNumberUpgrade(data[i].Id) <= data[i].Value)
                {
                    count++;
                    conditions.Add(data[i]);
                }
            }


            return (count, conditions);
        }

        public static void AddCondition(ConditionItemData dataDeserialize, ConditionItem data)
        {
            dataDeserialize.Data.Add(data);
        }

        public static void RemoveCondition(ConditionItemData dataDeserialize, List<ConditionItem> data)
        {
            dataDeserialize.Data = UltiGenerics.Except(dataDeserialize.Data, data);
        }

        public static (int, List<ConditionItem>) GetConditionCardNew(List<ConditionItem> data)
        {
            int count = 0;

            List<ConditionItem> conditions = new List<ConditionItem>();
            for (int i = 0; i < data.Count; i++)
            {
                // Status 1 adds to the count. Unlike the upgrade check, the returned list holds
                // the items whose status is not 1.
                if (StaticDatagame.GetStatusCard(data[i].Id) == 1)
                {
                    count++;
                    
                }
                else
                {
                    conditions.Add(data[i]);
                }
            }


            return (count, conditions);
        }


    }
}
