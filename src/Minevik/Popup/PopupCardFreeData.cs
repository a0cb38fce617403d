/*
 * Fills a card reward popup from game data and wires its buttons. Setup shows the popup, looks up
 * the card's enemy data for its border, icon and mana, then reads level and upgrade progress from
 * UserDatabaseController, or falls back to level 1 with no cards collected. It then attaches
 * claim, video and optional exit handlers to BaseButton delegates. UpdateInfomationCard writes the
 * progress text and shows either the full bar or a normal bar slid to match the fraction
 * collected, and SwitchArrow shows the matching arrow.
 */
using System;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ELRERIA;
using Random = UnityEngine.Random;
using UniRx;
using TMPro;

namespace Minevik.Popup
{
    public class PopupCardFreeData : PopupDataBase, ICard
    {
        [SerializeField]
        private Image iconCard;
        [SerializeField]
        private TextMeshProUGUI numberEnergy;
        [SerializeField]
        private LanguageTextMeshProUGUIManager levelCard;
        [SerializeField]
        private Image boderCard;

        [SerializeField]
        private TextMeshProUGUI currentExp;
        [SerializeField]
        private RectTransform cardInfomationBg;

        [SerializeField]
        private RectTransform normalExpBar, fullExpBar;
        [SerializeField]
        private GameObject normalArrow, fullArrow;

        [SerializeField]
        private LanguageTextMeshProUGUIManager buttonClaimText;
        [SerializeField]
        private BaseButton buttonClaim;
        [SerializeField]
        private BaseButton buttonVideo;
        [SerializeField]
        private BaseButton buttonX;
        [SerializeField]
        private LanguageTextMeshProUGUIManager messagePopup;

        public LanguageTextMeshProUGUIManager ButtonClaimText { get => buttonClaimText; set => buttonClaimText = value; }
        public BaseButton ButtonClaim { get => buttonClaim; set => buttonClaim = value; }
        public BaseButton ButtonVideo { get => buttonVideo; set => buttonVideo = value; }
        public BaseButton ButtonX { get => buttonX; set => buttonX = value; }
        public LanguageTextMeshProUGUIManager MessagePopup { get => messagePopup; set => messagePopup = value; }
        public Image IconCard { get => iconCard; set => iconCard = value; }
        public TextMeshProUGUI NumberEnergy { get => numberEnergy; set => numberEnergy = value; }
        public LanguageTextMeshProUGUIManager LevelCard { get => levelCard; set => levelCard = value; }
        public Image BoderCard { get => boderCard; set => boderCard = value; }
        public TextMeshProUGUI CurrentExp { get => currentExp; set => currentExp = value; }
        public RectTransform CardInfomationBg { get => cardInfomationBg; set => cardInfomationBg = value; }
        public RectTransform NormalExpBar { get => normalExpBar; set => normalExpBar = value; }
        public RectTransform FullExpBar { get => fullExpBar; set => fullExpBar = value; }
        public GameObject NormalArrow { get => normalArrow; set => normalArrow = value; }
        public GameObject FullArrow { get => fullArrow; set => fullArrow = value; }

        /// <summary>
        /// actionButtonClaim and actionButtonVideo are invoked without null checks, and so is
        /// actionExit when isExit is true, so each must be non-null in those cases.
        /// </summary>
        public void Setup(int idCard, string message, string nameButtonClaim, int value, Action actionButtonClaim, Action actionButtonVideo, bool isExit = false, Action actionExit = null)
        {
            ShowPopupAka();
            Enemydata data = Singleton<Gamemanager>.Instance.Enemydata[idCard];

            // The border is picked by the card's type enum value; the icon array is offset by one,
            // so idCard n uses IconEnemy[n - 1].
            BoderCard.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[(int)data.CharacterCard];
            IconCard.sprite = Singleton<CharacterAssets>.Instance.CardData.IconEnemy[idCard - 1];

            if (UserDatabaseController.IsHaveCard(idCard) == true)
            {
                LevelCard?.SetTermWithParams(StaticDatagame.KeyLanguageLevelForCard, new object[] { UserDatabaseController.GetCardLevel(idCard) });
                UpdateInfomationCard(UserDatabaseController.GetCardNumber(idCard), UserDatabaseController.GetCardNumberUpgrade(idCard));
            }
            else
            {
                LevelCard?.SetTermWithParams(StaticDatagame.KeyLanguageLevelForCard, new object[] { 1 });
                // An unowned card shows 0 collected against cardUpgrade from index 1 of that
                // card's per-level list.
                UpdateInfomationCard(0, Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[idCard][1].cardUpgrade);
            }

            NumberEnergy.text = $"{data.Mana}";

            MessagePopup?.SetTerm(message);
            ButtonClaimText?.SetTerm(nameButtonClaim);

            int currentCard = UserDatabaseController.GetCardNumberUpgrade(idCard);

            // Handlers are appended with +=, so each Setup call on the same instance adds another
            // set. TaskClick runs the action and UnEnable as the release punch starts; HidePopup
            // waits for TaskCLickComplete, which BaseButton raises only after its animated
            // release.
            ButtonClaim.TaskClick += () =>
            {
                actionButtonClaim();
                UnEnable();
            };
            ButtonClaim.TaskCLickComplete += () =>
            {
                HidePopup();
            };

            ButtonVideo.TaskClick += () =>
            {
                actionButtonVideo();
                UnEnable();
            };
            ButtonVideo.TaskCLickComplete += () =>
            {
                HidePopup();
            };

            // Without isExit the close button is hidden and gets no handler.
            if (isExit)
            {
                ButtonX.gameObject.SetActive(true);
                ButtonX.TaskClick += () =>
                {
                    actionExit();
                    UnEnable();
                };
                ButtonX.TaskCLickComplete += () =>
                {
                    HidePopup();
                };
            }
            else
            {
                ButtonX.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// true shows the normal arrow and false the full one, so exactly one is active.
        /// </summary>
        public void SwitchArrow(bool _check)
        {
            normalArrow.SetActive(_check);
            fullArrow.SetActive(!_check);
        }

        public void UpdateInfomationCard(int currentCard, int targetCard)
        {
            CurrentExp.text = currentCard + "/" + targetCard;

            // Reaching or passing the target shows the full bar; a target of 0 with a non-negative
            // count lands here, so the division below never divides by it.
            if (currentCard >= targetCard)
            {
                FullExpBar.gameObject.SetActive(true);
                SwitchArrow(false);
                normalExpBar.gameObject.SetActive(false);
            }
            else
            {
                NormalExpBar.gameObject.SetActive(true);
                FullExpBar.gameObject.SetActive(false);
                SwitchArrow(true);
                // The float cast avoids integer division. With a background width of 200, 3 of 6
                // cards gives x = -300 + 0.5 × 200 = -200, and 0 cards gives -300.
                normalExpBar.localPosition = new Vector3(-cardInfomationBg.rect.width * 1.5f + ((float)currentCard / targetCard) * cardInfomationBg.rect.width, NormalExpBar.localPosition.y, NormalExpBar.localPosition.z);
            }
        }
    }
}
