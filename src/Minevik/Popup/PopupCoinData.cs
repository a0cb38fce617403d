/*
 * Shows a coin-pack purchase popup with its icon, a localized message and a price string, and
 * connects the buy and exit buttons to callbacks from the caller. Each button runs its callback
 * and UnEnable on click, then HidePopup when the click completes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Minevik.Popup
{
    public class PopupCoinData : PopupDataBase
    {
        [SerializeField]
        private Image iconCoinPack;
        [SerializeField]
        private LanguageTextMeshProUGUIManager messagePopup;
        [SerializeField]
        private TextMeshProUGUI costToBuyCoinPack;
        [SerializeField]
        private BaseButton buttonBuyCoinPack;
        [SerializeField]
        private BaseButton exit;
        
        public Image IconCoinPack { get => iconCoinPack; set => iconCoinPack = value; }
        public LanguageTextMeshProUGUIManager MessagePopup { get => messagePopup; set => messagePopup = value; }
        public TextMeshProUGUI CostToBuyCoinPack { get => costToBuyCoinPack; set => costToBuyCoinPack = value; }
        public BaseButton ButtonBuyCoinPack { get => buttonBuyCoinPack; set => buttonBuyCoinPack = value; }
        public BaseButton Exit { get => exit; set => exit = value; }

        #region for popup
        /// <summary>
        /// Both actions are invoked without a null check, so callers must pass non-null actions.
        /// </summary>
        public void Setup(Sprite icon, 
            string message, 
            string price,
            Action actionButtonOk, 
            Action actionButtonNo)
        {
            ShowPopupAka();
            IconCoinPack.sprite = icon;
            // message is a localization term, while price is shown exactly as given.
            messagePopup?.SetTerm(message);
            CostToBuyCoinPack.text = price;
            ButtonBuyCoinPack.TaskClick += () =>
            {
                actionButtonOk.Invoke();
                UnEnable();
            };
            ButtonBuyCoinPack.TaskCLickComplete += () =>
            {
                HidePopup();
            };
            Exit.TaskClick += () =>
            {
                actionButtonNo.Invoke();
                UnEnable();
            };
            Exit.TaskCLickComplete += () =>
            {
                HidePopup();
            };
        }
        #endregion
    }
}
