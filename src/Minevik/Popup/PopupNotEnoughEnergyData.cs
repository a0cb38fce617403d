/*
 * Popup that offers two energy packages when the player lacks energy. Serialized fields hold the
 * UI parts, and each has a plain property wrapper. Setup shows the popup and fills both package
 * icons and amounts, the localized title and message, and the second package's price. It then
 * rewires the two buy buttons and the exit button, so each one runs its caller-supplied action and
 * then hides the popup.
 */
namespace Minevik.Popup
{
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class PopupNotEnoughEnergyData : PopupDataBase
    {
        [SerializeField]
        private LanguageTextMeshProUGUIManager titlePopup;
        public LanguageTextMeshProUGUIManager TitlePopup
        {
            get
            {
                return titlePopup;
            }
            set
            {
                titlePopup = value;
            }
        }

        [SerializeField]
        private Image iconPackage1;
        public Image IconPackage1
        {
            get
            {
                return iconPackage1;
            }
            set
            {
                iconPackage1 = value;
            }
        }

        [SerializeField]
        private TextMeshProUGUI valuePackage1;
        public TextMeshProUGUI ValuePackage1
        {
            get
            {
                return valuePackage1;
            }
            set
            {
                valuePackage1 = value;
            }
        }

        [SerializeField]
        private Image iconPackage2;
        public Image IconPackage2
        {
            get
            {
                return iconPackage2;
            }
            set
            {
                iconPackage2 = value;
            }
        }

        [SerializeField]
        private TextMeshProUGUI valuePackage2;
        public TextMeshProUGUI ValuePackage2
        {
            get
            {
                return valuePackage2;
            }
            set
            {
                valuePackage2 = value;
            }
        }

        [SerializeField]
        private TextMeshProUGUI costPackage2;
        public TextMeshProUGUI CostPackage2
        {
            get
            {
                return costPackage2;
            }
            set
            {
                costPackage2 = value;
            }
        }

        [SerializeField]
        private Image iconCostPackage2;
        public Image IconCostPackage2
        {
            get
            {
                return iconCostPackage2;
            }
            set
            {
                iconCostPackage2 = value;
            }
        }

        [SerializeField]
        private LanguageTextMeshProUGUIManager messagePopup;
        public LanguageTextMeshProUGUIManager MessagePopup
        {
            get
            {
                return messagePopup;
            }
            set
            {
                messagePopup = value;
            }
        }

        [SerializeField]
        private BaseButton buttonBuyPackage1;
        public BaseButton ButtonBuyPackage1
        {
            get
            {
                return buttonBuyPackage1;
            }
            set
            {
                buttonBuyPackage1 = value;
            }
        }

        [SerializeField]
        private BaseButton buttonBuyPackage2;
        public BaseButton ButtonBuyPackage2
        {
            get
            {
                return buttonBuyPackage2;
            }
            set
            {
                buttonBuyPackage2 = value;
            }
        }

        [SerializeField]
        private BaseButton exit;
        public BaseButton Exit
        {
            get
            {
                return exit;
            }
            set
            {
                exit = value;
            }
        }

        /// <summary>
        /// Call this each time the popup opens. All three actions are required, because each click
        /// handler invokes its action directly, and a null one throws before HidePopup runs.
        /// </summary>
        public void Setup(string title, string message, Sprite iconPackage1, Sprite iconPackage2, int valuePackage1, int valuePackage2, string pricePackage2, Action actionButtonBuyPackage1, Action actionButtonBuyPackage2, Action actionButtonNo)
        {
            ShowPopupAka();
            IconPackage1.sprite = iconPackage1;
            IconPackage2.sprite = iconPackage2;
            // Concatenation turns the amount into its decimal text; for example, 250 is shown as
            // 250.
            ValuePackage1.text = "" + valuePackage1;
            ValuePackage2.text = "" + valuePackage2;
            // The title and message are each skipped when their component is not assigned.
            titlePopup?.SetTerm(title);
            messagePopup?.SetTerm(message);
            // Only the second package gets a price label; the first package's price is not written
            // anywhere in this method.
            CostPackage2.text = pricePackage2;
            // Handlers from an earlier Setup on the same instance are cleared first, so one click
            // runs only the latest actions.
            ButtonBuyPackage1.TaskClick = null;
            ButtonBuyPackage2.TaskClick = null;
            Exit.TaskClick = null;
            // Each handler runs the caller's action first and hides the popup afterwards, so an
            // exception thrown by the action leaves the popup open.
            ButtonBuyPackage1.TaskClick += () =>
            {
                actionButtonBuyPackage1.Invoke();
                HidePopup();
            };
            ButtonBuyPackage2.TaskClick += () =>
            {
                actionButtonBuyPackage2.Invoke();
                HidePopup();
            };
            Exit.TaskClick += () =>
            {
                actionButtonNo.Invoke();
                HidePopup();
            };
        }
    }
}
