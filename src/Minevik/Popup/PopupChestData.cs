/*
 * Fills a chest-purchase popup with the chest's icon, localized chest and arena names, coin reward
 * and card counts, then connects its buy and exit buttons. Each rarity (common, rare, epic,
 * legendary) has a slot object. Setup shows a slot only when that rarity's count is above zero,
 * and writes the count after a shared prefix constant. Both buttons close the popup in the same
 * two steps: the click runs the caller's callback and UnEnable, and the completion event then
 * calls HidePopup.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Minevik.Popup
{
    public class PopupChestData : PopupDataBase
    {
        [SerializeField]
        private Image iconChest;
        [SerializeField]
        private LanguageTextMeshProUGUIManager nameChest;
        [SerializeField]
        private LanguageTextMeshProUGUIManager nameArena;
        [SerializeField]
        private TextMeshProUGUI coinInChest;
        [SerializeField]
        private TextMeshProUGUI totalCardInChest;

        /// <summary>
        /// These count labels pair one to one with the rarity slots below. A label is written only
        /// when its count is positive.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI numberCardCommonInChest;
        [SerializeField]
        private TextMeshProUGUI numberCardRareInChest;
        [SerializeField]
        private TextMeshProUGUI numberCardEpicInChest;
        [SerializeField]
        private TextMeshProUGUI numberCardLegendaryInChest;

        /// <summary>
        /// Slot objects for the rarities. A slot is hidden when the chest holds no cards of that
        /// rarity.
        /// </summary>
        [SerializeField]
        private GameObject cardCommonSlot;
        [SerializeField]
        private GameObject cardRareSlot;
        [SerializeField]
        private GameObject cardEpicSlot;
        [SerializeField]
        private GameObject cardLegendarySlot;

        [SerializeField]
        private TextMeshProUGUI costToBuyChest;
        [SerializeField]
        private BaseButton buttonBuyChest;
        [SerializeField]
        private BaseButton buttonExit;

        /// <summary>
        /// Its sprite is replaced on every Setup with the spin parameter.
        /// </summary>
        [SerializeField]
        private Image spin;

        public Image IconChest { get => iconChest; set => iconChest = value; }
        public LanguageTextMeshProUGUIManager NameChest { get => nameChest; set => nameChest = value; }
        public LanguageTextMeshProUGUIManager NameArena { get => nameArena; set => nameArena = value; }
        public TextMeshProUGUI CoinInChest { get => coinInChest; set => coinInChest = value; }
        public TextMeshProUGUI TotalCardInChest { get => totalCardInChest; set => totalCardInChest = value; }
        public TextMeshProUGUI NumberCardCommonInChest { get => numberCardCommonInChest; set => numberCardCommonInChest = value; }
        public TextMeshProUGUI NumberCardRareInChest { get => numberCardRareInChest; set => numberCardRareInChest = value; }
        public TextMeshProUGUI NumberCardEpicInChest { get => numberCardEpicInChest; set => numberCardEpicInChest = value; }
        public TextMeshProUGUI NumberCardLegendaryInChest { get => numberCardLegendaryInChest; set => numberCardLegendaryInChest = value; }
        public TextMeshProUGUI CostToBuyChest { get => costToBuyChest; set => costToBuyChest = value; }
        public GameObject CardCommonSlot { get => cardCommonSlot; set => cardCommonSlot = value; }
        public GameObject CardRareSlot { get => cardRareSlot; set => cardRareSlot = value; }
        public GameObject CardEpicSlot { get => cardEpicSlot; set => cardEpicSlot = value; }
        public GameObject CardLegendarySlot { get => cardLegendarySlot; set => cardLegendarySlot = value; }
        public Image Spin { get => spin; set => spin = value; }
        public BaseButton ButtonBuyChest { get => buttonBuyChest; set => buttonBuyChest = value; }
        public BaseButton ButtonExit { get => buttonExit; set => buttonExit = value; }
        #region for popup
        /// <summary>
        /// Names are localization terms, costToBuy is shown exactly as passed, and each rarity
        /// count decides whether its slot is visible.
        /// </summary>
        public void Setup(Sprite iconChest,
            string nameChest,
            string nameArena,
            int coinReward,
            int totalCardInChest,
            int numberCardCommon, 
            int numberCardRare, 
            int numberCardEpic,
            int numberCardLegendary,
            string costToBuy,
            Sprite spin,
            Action actionButtonOk, 
            Action actionButtonNo
            )
        {
            ShowPopupAka();
            IconChest.sprite = iconChest;
            NameChest?.SetTerm(nameChest);
            NameArena?.SetTerm(nameArena);
            // The total and every shown rarity count are written as StaticDatagame.KeyPreviousAdd
            // followed by the number.
            TotalCardInChest.text = StaticDatagame.KeyPreviousAdd + totalCardInChest;
            coinInChest.text = $"{coinReward}";
            // A count of zero or less hides the slot and leaves its label text unchanged. The same
            // rule repeats for rare, epic and legendary.
            if(numberCardCommon > 0)
            {
                NumberCardCommonInChest.text = StaticDatagame.KeyPreviousAdd + numberCardCommon;
                CardCommonSlot.SetActive(true);
            }
            else
            {
                CardCommonSlot.SetActive(false);
            }
            if (numberCardRare > 0)
            {
                NumberCardRareInChest.text = StaticDatagame.KeyPreviousAdd + numberCardRare;
                CardRareSlot.SetActive(true);
            }
            else
            {
                CardRareSlot.SetActive(false);
            }
            if (numberCardEpic > 0)
            {
                NumberCardEpicInChest.text = StaticDatagame.KeyPreviousAdd + numberCardEpic;
                CardEpicSlot.SetActive(true);
            }
            else
            {
                CardEpicSlot.SetActive(false);
            }
            if (numberCardLegendary > 0)
            {
                NumberCardLegendaryInChest.text = StaticDatagame.KeyPreviousAdd + numberCardLegendary;
                CardLegendarySlot.SetActive(true);
            }
            else
            {
                CardLegendarySlot.SetActive(false);
            }
            CostToBuyChest.text = costToBuy;
            Spin.sprite = spin;
            // Buying runs actionButtonOk and UnEnable on click, and HidePopup once the click
            // completes.
            ButtonBuyChest.TaskClick += () =>
            {
                actionButtonOk.Invoke();
                UnEnable();
            };
            ButtonBuyChest.TaskCLickComplete += () =>
            {
                HidePopup();
            };
            // Exit works the same way as the buy button but runs actionButtonNo instead.
            ButtonExit.TaskClick += () =>
            {
                actionButtonNo.Invoke();
                UnEnable();
            };
            ButtonExit.TaskCLickComplete += () =>
            {
                HidePopup();
            };
            
        }
        #endregion
    }
}
