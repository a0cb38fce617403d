/*
 * Popup shown when gems run short. It offers two gem packages, a direct buy button and an exit,
 * and shows a gem amount and an optional coin amount. Setup shows the popup and writes the
 * localized title, the message with gemMissing passed as parameters, and both package icons,
 * amounts and prices. It then rewires the buttons. Package buttons only run their action, while
 * ButtonBuy and Exit run their action and UnEnable on click and call HidePopup on their separate
 * click-complete event.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Minevik.Popup
{
    public class PopupNotEnoughGemData : PopupDataBase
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

        [SerializeField]
        private TextMeshProUGUI costPackage1;
        public TextMeshProUGUI CostPackage1
        {
            get
            {
                return costPackage1;
            }
            set
            {
                costPackage1 = value;
            }
        }

        [SerializeField]
        private BaseButton buttonBuy;
        public BaseButton ButtonBuy
        {
            get
            {
                return buttonBuy;
            }
            set
            {
                buttonBuy = value;
            }
        }

        [SerializeField]
        private TextMeshProUGUI valueCoin;
        public TextMeshProUGUI ValueCoin
        {
            get
            {
                return valueCoin;
            }
            set
            {
                valueCoin = value;
            }
        }

        [SerializeField]
        private TextMeshProUGUI valueGem;
        public TextMeshProUGUI ValueGem
        {
            get
            {
                return valueGem;
            }
            set
            {
                valueGem = value;
            }
        }

        [SerializeField]
        private GameObject objectGem;
        public GameObject ObjectGem
        {
            get
            {
                return objectGem;
            }
            set
            {
                objectGem = value;
            }
        }

        [SerializeField]
        private GameObject objectCoin;
        public GameObject ObjectCoin
        {
            get
            {
                return objectCoin;
            }
            set
            {
                objectCoin = value;
            }
        }

        [SerializeField]
        private DOTweenAnimation animLeft;
        public DOTweenAnimation AnimLeft
        {
            get
            {
                return animLeft;
            }
            set
            {
                animLeft = value;
            }
        }

        [SerializeField]
        private DOTweenAnimation animRight;
        public DOTweenAnimation AnimRight
        {
            get
            {
                return animRight;
            }
            set
            {
                animRight = value;
            }
        }
        /// <summary>
        /// Call this once per opening. Every action argument is invoked without a null check, so
        /// each must be supplied; _valueCoin is shown only when isCoin is true.
        /// </summary>
        public void Setup(string title, string message, string[] gemMissing, Sprite iconPackage1, Sprite iconPackage2, int valuePackage1, int valuePackage2, string pricePackage1, string pricePackage2, Action actionButtonBuyPackage1, Action actionButtonBuyPackage2, Action actionButtonBuy, Action actionButtonExit, string _valueGem, bool isCoin, string _valueCoin = "")
        {
            ShowPopupAka();
            TitlePopup?.SetTerm(title);
            IconPackage1.sprite = iconPackage1;
            IconPackage2.sprite = iconPackage2;
            ValuePackage1.text = "" + valuePackage1;
            ValuePackage2.text = "" + valuePackage2;
            // The message gets gemMissing as parameters through SetTermWithParams, while the title
            // uses plain SetTerm and is skipped when TitlePopup is not assigned.
            messagePopup.SetTermWithParams(message, gemMissing);
            costPackage1.text = pricePackage1;
            this.costPackage2.text = pricePackage2;
            // With isCoin false only the coin row is hidden; valueCoin keeps whatever text an
            // earlier Setup wrote.
            if (isCoin)
            {
                valueCoin.text = _valueCoin;
                ObjectCoin.SetActive(true);
            }
            else
            {
                ObjectCoin.SetActive(false);
            }
            // The gem amount is written in both cases.
            valueGem.text = _valueGem;
            // The package buttons only run their action and leave the popup open; closing is left
            // to the caller or to another button. Handlers from an earlier Setup are cleared first,
            // so a click runs only the latest actions.
            ButtonBuyPackage1.TaskClick = null;
            ButtonBuyPackage2.TaskClick = null;
            ButtonBuy.TaskClick = null;
            ButtonBuy.TaskCLickComplete = null;
            Exit.TaskClick = null;
            Exit.TaskCLickComplete = null;
            ButtonBuyPackage1.TaskClick += () =>
            {
                actionButtonBuyPackage1.Invoke();
            };
            ButtonBuyPackage2.TaskClick += () =>
            {
                actionButtonBuyPackage2.Invoke();
            };
            // The action and UnEnable run on click, and HidePopup waits for the click-complete
            // handler below; Exit follows the same pattern.
            ButtonBuy.TaskClick += () =>
            {
                actionButtonBuy.Invoke();
                UnEnable();
            };
            // TaskCLickComplete is a separate event from TaskClick; both are cleared above.
            ButtonBuy.TaskCLickComplete += () =>
            {
                HidePopup();
            };
            Exit.TaskClick += () =>
            {
                actionButtonExit.Invoke();
                UnEnable();
            };
            Exit.TaskCLickComplete += () =>
            {
                HidePopup();
            };
        }
    }
}
