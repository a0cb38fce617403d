/*
 * Shows a feedback popup with a localized title and yes-button label, and connects its yes and
 * exit buttons to callbacks from the caller. Each button runs its callback and UnEnable on click,
 * then HidePopup when the click completes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Minevik.Popup
{
    public class PopupFeedbackData : PopupDataBase
    {
        [SerializeField]
        private LanguageTextMeshProUGUIManager titlePopupText;
        /// <summary>
        /// A plain text field, unlike the localized title. Setup never writes to it.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI messagePopup;
        [SerializeField]
        private LanguageTextMeshProUGUIManager buttonYesText;
        [SerializeField]
        private BaseButton buttonYes;
        [SerializeField]
        private BaseButton buttonExit;

        public LanguageTextMeshProUGUIManager TitlePopupText { get => titlePopupText; set => titlePopupText = value; }
        public TextMeshProUGUI MessagePopup { get => messagePopup; set => messagePopup = value; }
        public LanguageTextMeshProUGUIManager ButtonYesText { get => buttonYesText; set => buttonYesText = value; }
        public BaseButton ButtonYes { get => buttonYes; set => buttonYes = value; }
        public BaseButton ButtonExit { get => buttonExit; set => buttonExit = value; }

        #region for popup

        /// <summary>
        /// The title and button label may be left unassigned, since both are set through ?., but
        /// both actions are invoked directly, so callers must pass non-null actions.
        /// </summary>
        public void Setup(string title, string nameButtonOk, Action actionButtonOk, Action actionButtonExit)
        {
            ShowPopupAka();
            TitlePopupText?.SetTerm(title);
            ButtonYesText?.SetTerm(nameButtonOk);
            ButtonYes.TaskClick += () =>
            {
                actionButtonOk.Invoke();
                UnEnable();
            };
            ButtonYes.TaskCLickComplete += () =>
            {
                HidePopup();
            };
            ButtonExit.TaskClick += () =>
            {
                actionButtonExit.Invoke();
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
