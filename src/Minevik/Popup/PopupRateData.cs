/*
 * Rating popup with five stars, a rate button and a lock image over the rating. Setup shows the
 * popup, puts the lock image up, sets the localized title and message, clears the stars and
 * attaches the rate action. That action runs with UnEnable on click, and HidePopup follows on
 * click completion. ActiveStar handles a star press: it stores the chosen index in the menu's rate
 * controller, then lights or trims the stars to match.
 */
using UnityEngine;

namespace Minevik.Popup
{
    public class PopupRateData : PopupDataBase
    {
        [SerializeField]
        private LanguageTextMeshProUGUIManager title;
        [SerializeField]
        private LanguageTextMeshProUGUIManager message;
        [SerializeField]
        private GameObject[] star;
        [SerializeField]
        private GameObject[] starLock;
        [SerializeField]
        private BaseButton rateButton;
        [SerializeField]
        private GameObject lockRateImage;

        public BaseButton RateButton
        {
            get
            {
                return rateButton;
            }

            set
            {
                rateButton = value;
            }
        }

        public LanguageTextMeshProUGUIManager Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
            }
        }

        public LanguageTextMeshProUGUIManager Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
            }
        }

        public GameObject[] Star
        {
            get
            {
                return star;
            }

            set
            {
                star = value;
            }
        }

        public GameObject[] StarLock
        {
            get
            {
                return starLock;
            }

            set
            {
                starLock = value;
            }
        }

        public GameObject LockRateImage
        {
            get
            {
                return lockRateImage;
            }

            set
            {
                lockRateImage = value;
            }
        }

        public void Setup(string  title, string message, System.Action actionButtonRate, int numberStarInit = 0)
        {
            ShowPopupAka();
            LockRateImage.SetActive(true);
            Title?.SetTerm(title);
            Message?.SetTerm(message);
            // Exactly five stars are cleared, so Star must hold at least five entries.
            for (int i = 0; i < 5; i++)
            {
                this.Star[i].SetActive(false);
            }
            RateButton.TaskClick += () =>
            {
                actionButtonRate.Invoke();
                UnEnable();
            };
            rateButton.TaskCLickComplete += HidePopup;
        }
        /// <summary>
        /// The index is zero-based, so 0 lights one star and 4 lights all five. For example, with
        /// stars 0–3 lit, index 1 finds star 2 lit and turns off stars 2–4, leaving two. With only
        /// stars 0–1 lit, index 3 finds star 4 dark, so it removes the lock image and lights stars
        /// 0–3.
        /// </summary>
        public void ActiveStar(int index)
        {
            Singleton<GuiMenuController>.Instance.RateController.numberStarRate = index;
            // Index 4 skips this check because there is no sixth star; the trimming path leaves
            // the lock image as it is.
            if (index < 4 && this.Star[index + 1].activeInHierarchy == true)
            {
                for (int i = index + 1; i < 5; i++)
                {
                    this.Star[i].SetActive(false);
                }
                return;
            }
            if (lockRateImage.activeSelf == true) lockRateImage.SetActive(false);
            for (int i = 0; i <= index; i++)
            {
                this.Star[i].SetActive(true);
            }
        }
    }
}
