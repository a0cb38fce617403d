/*
 * Drives a general-purpose message popup whose optional parts are listed in the inspector: a
 * title, yes, no and X buttons, a message, four pins and four corners. Within this class the Is*
 * flags are read only by ShowIf, which hides the matching fields in the inspector. The Setup
 * overloads cover four cases: binding buttons only, a one-button message, a yes/no question, and a
 * yes-plus-X question. Each layout overload shows the popup and turns the pins on, the corners off
 * and the yes button on. It then sets the other buttons for its layout, fills the localized terms
 * and binds callbacks. Every button runs its callback and UnEnable on click, then HidePopup when
 * the click completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

namespace Minevik.Popup
{
    /// <summary>
    /// CONTENT SAU NÀY BỊ BỎ, CHỈ GIỮ LẠI MESSAGE
    /// </summary>
    public class PopupData : PopupDataBase
    {
        /// <summary>
        /// Inspector-only toggle: ShowIf hides the two title fields when it is off. Setup never
        /// reads it.
        /// </summary>
        public bool IsTitle;

        [ShowIf("IsTitle")]
        [SerializeField]
        private LanguageTextMeshProUGUIManager titlePopupText;

        [ShowIf("IsTitle")]
        [SerializeField]
        private GameObject titlePopupImage;

        public bool IsButtonYes;
        [ShowIf("IsButtonYes")]
        [SerializeField]
        private LanguageTextMeshProUGUIManager buttonYesText;
        [ShowIf("IsButtonYes")]
        [SerializeField]
        private BaseButton buttonYes;

        public bool IsButtonNo;
        [ShowIf("IsButtonNo")]
        [SerializeField]
        private LanguageTextMeshProUGUIManager buttonNoText;
        [ShowIf("IsButtonNo")]
        [SerializeField]
        private BaseButton buttonNo;

        public bool IsButtonX;
        [ShowIf("IsButtonX")]
        [SerializeField]
        private BaseButton buttonX;

        public bool IsContentMessage;
        [ShowIf("IsContentMessage")]
        [SerializeField]
        private LanguageTextMeshProUGUIManager messagePopup;

        /// <summary>
        /// Pins and corners are reset by each layout Setup: all four pins on and all four corners
        /// off.
        /// </summary>
        public bool IsPinA;
        [ShowIf("IsPinA")]
        [SerializeField]
        private GameObject pinA;

        public bool IsPinB;
        [ShowIf("IsPinB")]
        [SerializeField]
        private GameObject pinB;

        public bool IsPinC;
        [ShowIf("IsPinC")]
        [SerializeField]
        private GameObject pinC;

        public bool IsPinD;
        [ShowIf("IsPinD")]
        [SerializeField]
        private GameObject pinD;

        public bool IsConnerA;
        [ShowIf("IsConnerA")]
        [SerializeField]
        private GameObject connerA;

        public bool IsConnerB;
        [ShowIf("IsConnerB")]
        [SerializeField]
        private GameObject connerB;

        public bool IsConnerC;
        [ShowIf("IsConnerC")]
        [SerializeField]
        private GameObject connerC;

        public bool IsConnerD;
        [ShowIf("IsConnerD")]
        [SerializeField]
        private GameObject connerD;

        public LanguageTextMeshProUGUIManager TitlePopupText { get => titlePopupText; set => titlePopupText = value; }
        public GameObject TitlePopupImage { get => titlePopupImage; set => titlePopupImage = value; }
        public LanguageTextMeshProUGUIManager ButtonYesText { get => buttonYesText; set => buttonYesText = value; }
        public BaseButton ButtonYes { get => buttonYes; set => buttonYes = value; }
        public LanguageTextMeshProUGUIManager ButtonNoText { get => buttonNoText; set => buttonNoText = value; }
        public BaseButton ButtonNo { get => buttonNo; set => buttonNo = value; }
        public BaseButton ButtonX { get => buttonX; set => buttonX = value; }
        public LanguageTextMeshProUGUIManager MessagePopup { get => messagePopup; set => messagePopup = value; }
        public GameObject PinA { get => pinA; set => pinA = value; }
        public GameObject PinB { get => pinB; set => pinB = value; }
        public GameObject PinC { get => pinC; set => pinC = value; }
        public GameObject PinD { get => pinD; set => pinD = value; }
        public GameObject ConnerA { get => connerA; set => connerA = value; }
        public GameObject ConnerB { get => connerB; set => connerB = value; }
        public GameObject ConnerC { get => connerC; set => connerC = value; }
        public GameObject ConnerD { get => connerD; set => connerD = value; }
        #region for popup
        /// <summary>
        /// Binds handlers only. It does not call ShowPopupAka or fill any text. Yes runs the
        /// optional action on click and turns off the shared root popup canvas when the click
        /// completes, before HidePopup.
        /// </summary>
        public void Setup(Action actionButtonOk = null)
        {
            ButtonYes.TaskClick += () =>
            {
                actionButtonOk?.Invoke();
                UnEnable();
            };
            ButtonYes.TaskCLickComplete += () =>
            {
                Singleton<Gamemanager>.Instance.RootCanvasPopup.gameObject.SetActive(false);
                HidePopup();
            };
            // X runs no caller callback. It turns off the root popup canvas on click, before
            // UnEnable.
            ButtonX.TaskClick += () =>
            {
                Singleton<Gamemanager>.Instance.RootCanvasPopup.gameObject.SetActive(false);
                UnEnable();
            };
            ButtonX.TaskCLickComplete += HidePopup;
        }

        /// <summary>
        /// Layouts picked by the two typed Setup overloads. Neither overload has a case for
        /// YesXQuestionWithTitle; the yes-plus-X layout comes from the overload without a type
        /// parameter.
        /// </summary>
        public enum TypeNormalPopup
        {
            OneButtonYes,
            OneButtonYesWithOutTitle,
            YesNoQuestion,
            YesNoQuestionWithTitle,
            YesXQuestionWithTitle
        }
        /// <summary>
        /// One-button layout. OneButtonYes shows and fills the title, OneButtonYesWithOutTitle
        /// hides it, and any other type leaves the title object as it was.
        /// </summary>
        public void Setup(TypeNormalPopup typePopup, string buttonYesText, string messagePopup, Action actionButtonOk = null, string titlePopupText = "", string[] paramsObj = null)
        {
            ShowPopupAka();
            
            // This resets the parts each layout controls, so the result does not depend on which
            // layout the popup showed before.
            ButtonNo?.gameObject.SetActive(false);
            ButtonX?.gameObject.SetActive(false);
            PinA?.SetActive(true);
            PinB?.SetActive(true);
            PinC?.SetActive(true);
            PinD?.SetActive(true);
            ConnerA?.SetActive(false);
            ConnerB?.SetActive(false);
            ConnerC?.SetActive(false);
            ConnerD?.SetActive(false);
            ButtonYes?.gameObject.SetActive(true);
            switch (typePopup)
            {
                case TypeNormalPopup.OneButtonYes:
                    TitlePopupImage?.SetActive(true);
                    TitlePopupText.SetTerm(titlePopupText);
                    break;
                case TypeNormalPopup.OneButtonYesWithOutTitle:
                    TitlePopupImage?.SetActive(false);
                    break;
                default:
                    break;
            }
            ButtonYesText.SetTerm(buttonYesText);
            // With paramsObj, the message term is filled with those values through
            // SetTermWithParams; without it, the message is set as a plain term.
            if (paramsObj == null)
            {
                MessagePopup.SetTerm(messagePopup);
            }
            else
            {
                MessagePopup.SetTermWithParams(messagePopup, paramsObj);
            }


            ButtonYes.TaskClick += () =>
            {
                actionButtonOk?.Invoke();
                UnEnable();
            };
            ButtonYes.TaskCLickComplete += () =>
            {
                HidePopup();
            };
        }

        /// <summary>
        /// Yes/no layout: both buttons shown and X hidden. YesNoQuestion hides the title, and
        /// YesNoQuestionWithTitle shows and fills it.
        /// </summary>
        public void Setup(TypeNormalPopup typePopup, string buttonYesText, string buttonNoText, string messagePopup, Action actionButtonOk = null, Action actionButtonNo = null, string titlePopupText = "", string[] paramsObj = null)
        {
            ShowPopupAka();
            ButtonX?.gameObject.SetActive(false);
            PinA?.SetActive(true);
            PinB?.SetActive(true);
            PinC?.SetActive(true);
            PinD?.SetActive(true);
            ConnerA?.SetActive(false);
            ConnerB?.SetActive(false);
            ConnerC?.SetActive(false);
            ConnerD?.SetActive(false);
            ButtonYes?.gameObject.SetActive(true);
            ButtonNo?.gameObject.SetActive(true);
            switch (typePopup)
            {
                case TypeNormalPopup.YesNoQuestion:
                    TitlePopupImage?.SetActive(false);
                    break;
                case TypeNormalPopup.YesNoQuestionWithTitle:
                    TitlePopupImage?.SetActive(true);
                    TitlePopupText.SetTerm(titlePopupText);
                    break;
                default:
                    break;
            }
            ButtonYesText.SetTerm(buttonYesText);
            ButtonNoText.SetTerm(buttonNoText);
            if (paramsObj == null)
            {
                MessagePopup.SetTerm(messagePopup);
            }
            else
            {
                MessagePopup.SetTermWithParams(messagePopup, paramsObj);
            }


            ButtonYes.TaskClick += () =>
            {
                actionButtonOk?.Invoke();
                UnEnable();
            };
            ButtonYes.TaskCLickComplete += () =>
            {
                HidePopup();
            };
            // No runs the optional actionButtonNo, then closes in the same two steps as yes.
            ButtonNo.TaskClick += () =>
            {
                actionButtonNo?.Invoke();
                UnEnable();
            };
            ButtonNo.TaskCLickComplete += () =>
            {
                HidePopup();
            };
        }

        /// <summary>
        /// Yes-plus-X layout: No is hidden, and X and the title are always shown. The message takes
        /// no parameters here.
        /// </summary>
        public void Setup(string buttonYesText, string messagePopup, Action actionButtonOk = null, Action actionButtonX = null, string titlePopupText = "")
        {
            ShowPopupAka();
            ButtonNo?.gameObject.SetActive(false);
            ButtonX?.gameObject.SetActive(true);
            PinA?.SetActive(true);
            PinB?.SetActive(true);
            PinC?.SetActive(true);
            PinD?.SetActive(true);
            ConnerA?.SetActive(false);
            ConnerB?.SetActive(false);
            ConnerC?.SetActive(false);
            ConnerD?.SetActive(false);
            ButtonYes?.gameObject.SetActive(true);
            TitlePopupImage?.SetActive(true);
            TitlePopupText.SetTerm(titlePopupText);
            ButtonYesText.SetTerm(buttonYesText);
            MessagePopup.SetTerm(messagePopup);
            ButtonYes.TaskClick += () =>
            {
                actionButtonOk?.Invoke();
                UnEnable();
            };
            ButtonYes.TaskCLickComplete += () =>
            {
                HidePopup();
            };
            // X runs the optional actionButtonX before UnEnable. Unlike the handler-only Setup, it
            // does not change the root popup canvas.
            ButtonX.TaskClick += () =>
            {
                actionButtonX?.Invoke();
                UnEnable();
            };
            ButtonX.TaskCLickComplete += () =>
            {
                HidePopup();
            };
        }

        #endregion
    }
}
