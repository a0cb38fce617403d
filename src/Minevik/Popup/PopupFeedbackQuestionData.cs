/*
 * Holds references to a yes/no question popup's localized texts and buttons and sets them all up
 * in one Setup call. Setup first calls ShowPopupAka, then passes each string to SetTerm on its
 * text component, and finally attaches click handlers that run the caller's action and then call
 * HidePopup.
 */
using System;
using UnityEngine;

namespace Minevik.Popup
{
    public class PopupFeedbackQuestionData : PopupDataBase
    {
        /// <summary>
        /// Setup skips any text component left null, so these references are optional.
        /// </summary>
        [SerializeField] private LanguageTextMeshProUGUIManager titlePopupText;
        [SerializeField] private LanguageTextMeshProUGUIManager messagePopup;
        [SerializeField] private LanguageTextMeshProUGUIManager buttonYesText;
        [SerializeField] private BaseButton buttonYes;
        [SerializeField] private LanguageTextMeshProUGUIManager buttonNoText;
        [SerializeField] private BaseButton buttonNo;

        public LanguageTextMeshProUGUIManager TitlePopupText
        {
            get => titlePopupText;
            set => titlePopupText = value;
        }

        public LanguageTextMeshProUGUIManager MessagePopup
        {
            get => messagePopup;
            set => messagePopup = value;
        }

        public LanguageTextMeshProUGUIManager ButtonYesText
        {
            get => buttonYesText;
            set => buttonYesText = value;
        }

        public BaseButton ButtonYes
        {
            get => buttonYes;
            set => buttonYes = value;
        }

        public LanguageTextMeshProUGUIManager ButtonNoText
        {
            get => buttonNoText;
            set => buttonNoText = value;
        }

        public BaseButton ButtonNo
        {
            get => buttonNo;
            set => buttonNo = value;
        }

        public void Setup(string title, string message, string nameButtonOk, string nameButtonNo, Action actionButtonOk,
            Action actionButtonNo)
        {
            ShowPopupAka();
            TitlePopupText?.SetTerm(title);
            MessagePopup?.SetTerm(message);
            ButtonYesText?.SetTerm(nameButtonOk);
            ButtonNoText?.SetTerm(nameButtonNo);
            // Unlike the texts, both buttons must be assigned, or this line throws a
            // NullReferenceException. Handlers are added with +=, so they join any already
            // subscribed to TaskClick.
            ButtonYes.TaskClick += () =>
            {
                // The caller's action runs before HidePopup. A null action throws here at click
                // time, and then HidePopup is not reached.
                actionButtonOk.Invoke();
                HidePopup();
            };
            ButtonNo.TaskClick += () =>
            {
                actionButtonNo.Invoke();
                HidePopup();
            };
        }
    }
}
