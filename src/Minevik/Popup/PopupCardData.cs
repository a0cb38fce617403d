/*
 * Fills a card-purchase popup from the enemy data table and the player's saved card records, then
 * connects its buy and exit buttons to callbacks from the caller. Setup must run first. It shows
 * the popup, picks the border and type colour by the card's type index, and draws the progress
 * toward the next upgrade through UpdateInfomationCard. The buy button leaves the popup open, so
 * UpdatePrice can refresh the price and progress while it is still on screen. The exit button runs
 * the caller's callback and UnEnable on click, then HidePopup once the click completes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Minevik.Popup
{
    public class PopupCardData : PopupDataBase, ICard
    {
        [SerializeField]
        private Image iconCard;
        [SerializeField]
        private Image costIcon;
        [SerializeField]
        private TextMeshProUGUI numberEnergy;
        [SerializeField]
        private LanguageTextMeshProUGUIManager levelCard;
        [SerializeField]
        private Image boderCard;
        [SerializeField]
        private TextMeshProUGUI currentExp;
        /// <summary>
        /// Its rect width sets the scale used to slide the normal progress bar in
        /// UpdateInfomationCard.
        /// </summary>
        [SerializeField]
        private RectTransform cardInfomationBg;
        /// <summary>
        /// Only one of the two bars is active at a time: the normal bar while the owned count is
        /// below the upgrade target, and the full bar once the target is reached.
        /// </summary>
        [SerializeField]
        private RectTransform normalExpBar;
        [SerializeField]
        private RectTransform fullExpBar;
        /// <summary>
        /// This arrow and fullArrow are switched together by SwitchArrow, matching whichever
        /// progress bar is shown.
        /// </summary>
        [SerializeField]
        private GameObject normalArrow;
        [SerializeField]
        private GameObject fullArrow;
        [SerializeField]
        private TextMeshProUGUI nameCard;
        [SerializeField]
        private LanguageTextMeshProUGUIManager typeCard;
        [SerializeField]
        private LanguageTextMeshProUGUIManager descriptionBuyLittleCard;
        [SerializeField]
        private TextMeshProUGUI costToBuyLittleCard;
        [SerializeField]
        private BaseButton buttonBuyLittleCard;
        [SerializeField]
        private LanguageTextMeshProUGUIManager descriptionBuyManyCard;
        [SerializeField]
        private TextMeshProUGUI costToBuyManyCard;
        [SerializeField]
        private BaseButton buttonBuyManyCard;

        [SerializeField]
        private BaseButton exit;

        public Image IconCard { get => iconCard; set => iconCard = value; }
        public TextMeshProUGUI NumberEnergy { get => numberEnergy; set => numberEnergy = value; }
        public LanguageTextMeshProUGUIManager LevelCard { get => levelCard; set => levelCard = value; }
        public TextMeshProUGUI CurrentExp { get => currentExp; set => currentExp = value; }
        public RectTransform NormalExpBar { get => normalExpBar; set => normalExpBar = value; }
        public RectTransform FullExpBar { get => fullExpBar; set => fullExpBar = value; }
        public TextMeshProUGUI NameCard { get => nameCard; set => nameCard = value; }
        public LanguageTextMeshProUGUIManager TypeCard { get => typeCard; set => typeCard = value; }
        public LanguageTextMeshProUGUIManager DescriptionBuyLittleCard { get => descriptionBuyLittleCard; set => descriptionBuyLittleCard = value; }
        public TextMeshProUGUI CostToBuyLittleCard { get => costToBuyLittleCard; set => costToBuyLittleCard = value; }
        public BaseButton ButtonBuyLittleCard { get => buttonBuyLittleCard; set => buttonBuyLittleCard = value; }
        public LanguageTextMeshProUGUIManager DescriptionBuyManyCard { get => descriptionBuyManyCard; set => descriptionBuyManyCard = value; }
        public TextMeshProUGUI CostToBuyManyCard { get => costToBuyManyCard; set => costToBuyManyCard = value; }
        public BaseButton ButtonBuyManyCard { get => buttonBuyManyCard; set => buttonBuyManyCard = value; }
        public BaseButton Exit { get => exit; set => exit = value; }
        public Image BoderCard { get => boderCard; set => boderCard = value; }
        #region for popup
        public void Setup(int idCard, int numberCardLittle, string descriptionCardLittle, string priceCardLittle,
            Action actionButtonBuyCardLittle, Action actionButtonNo, Sprite icon)
        {
            ShowPopupAka();
            costIcon.sprite = icon;
            // Enemydata is indexed directly by idCard, but the icon table below uses idCard - 1.
            // For card 5 that means Enemydata[5] and IconEnemy[4].
            var enemyData = Singleton<Gamemanager>.Instance.Enemydata[idCard];
            TypeCard?.SetTerm(enemyData.CharacterCard.ToString());
            // The integer value of the card type indexes both the border sprite table and the
            // colour table, so the order of both tables must follow that type's values.
            BoderCard.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[(int)enemyData.CharacterCard];
            TypeCard.TxtText.color = Singleton<GuiMenuController>.Instance.ColorData.Data[(int)enemyData.CharacterCard];
            IconCard.sprite = Singleton<CharacterAssets>.Instance.CardData.IconEnemy[idCard - 1];
            // A card the player does not own yet shows level 1 and 0 cards toward the upgrade
            // target, instead of reading a saved level and count.
            if (UserDatabaseController.IsHaveCard(idCard))
            {
                LevelCard?.SetTermWithParams(StaticDatagame.KeyLanguageLevelForCard, UserDatabaseController.GetCardLevel(idCard));
                UpdateInfomationCard(UserDatabaseController.GetCardNumber(idCard), UserDatabaseController.GetCardNumberUpgrade(idCard));
            }
            else
            {
                LevelCard?.SetTermWithParams(StaticDatagame.KeyLanguageLevelForCard, 1);
                UpdateInfomationCard(0, UserDatabaseController.GetCardNumberUpgrade(idCard));
            }
            
            NameCard.text = enemyData.Name;
            NumberEnergy.text = $"{enemyData.Mana}";
            descriptionBuyLittleCard?.SetTerm(descriptionCardLittle);
            CostToBuyLittleCard.text = priceCardLittle;
            var numberCardUpgrade = UserDatabaseController.GetCardNumberUpgrade(idCard);
            
            // Buying only runs the caller's action and does not close the popup, so the caller can
            // refresh it through UpdatePrice.
            ButtonBuyLittleCard.TaskClick += () =>
            {
                actionButtonBuyCardLittle.Invoke();
            };
            // UnEnable runs on click, right after the callback. Hiding waits for
            // TaskCLickComplete.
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

        /// <summary>
        /// Exactly one arrow ends up active: true shows the normal arrow, false shows the full one.
        /// </summary>
        public void SwitchArrow(bool _check)
        {
            normalArrow.SetActive(_check);
            fullArrow.SetActive(!_check);
        }

        /// <summary>
        /// Writes the owned count over the target, e.g. "3/10", and chooses which bar and arrow to
        /// show. A target of 0 with a count of 0 or more takes the full branch, so the division
        /// below is never reached in that case.
        /// </summary>
        public void UpdateInfomationCard(int currentCard, int targetCard)
        {
            CurrentExp.text = $"{currentCard}/{targetCard}";
            // nếu số lượng thẻ đã vết lớn hoặc bằng số lượng thẻ cầ nâng cấp
            if (currentCard >= targetCard)
            {
                FullExpBar.gameObject.SetActive(true);
                SwitchArrow(false);
                normalExpBar.gameObject.SetActive(false);
                return;
            }
            //hiển thị mũi tên và thanh thẻ lớn hơn
            NormalExpBar.gameObject.SetActive(true);
            FullExpBar.gameObject.SetActive(false);
            SwitchArrow(true);
            // The bar is slid, not scaled: x = -1.5w + (current/target)w. With w = 200 and 3 of 10
            // cards, x = -300 + 60 = -240; at 0 cards it sits at -300. The float casts keep 3/10
            // from truncating to 0.
            normalExpBar.localPosition = new Vector3(-cardInfomationBg.rect.width * 1.5f +  (float)currentCard / (float)targetCard * cardInfomationBg.rect.width,
                NormalExpBar.localPosition.y, NormalExpBar.localPosition.z);
        }

        /// <summary>
        /// Replaces the small-pack price text and redraws the progress for new counts without
        /// running Setup again.
        /// </summary>
        public void UpdatePrice(string s, int current, int target)
        {
            CostToBuyLittleCard.text = s;
            UpdateInfomationCard(current, target);
        }
        #endregion
    }
}
