// Stand-in for Simple IAP System's DBManager (namespace SIS): funds are kept in
// UnityEngine.PlayerPrefs (key "SIS_funds_<currency>"); SetFunds and Save raise updatedDataEvent.
using System;
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        private const string FundsKeyPrefix = "SIS_funds_";

        /// <summary>Raised after funds are set or data is saved.</summary>
        public static event Action updatedDataEvent;

        public static void SetFunds(string currency, int value)
        {
            PlayerPrefs.SetInt(FundsKeyPrefix + currency, value);
            updatedDataEvent?.Invoke();
        }

        public static void Save()
        {
            PlayerPrefs.Save();
            updatedDataEvent?.Invoke();
        }
    }
}
