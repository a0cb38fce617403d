/*
 * Sets up a reward popup with a caller-supplied icon. Setup shows it, sets the icon, message and
 * claim-button text, and attaches handlers so that claiming or watching the video runs the
 * caller's action and UnEnable, then hides the popup once the button's click animation completes.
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
    public class PopupCoinGemFreeData : PopupDataBase
    {
        [SerializeField]
        private Image iconPopup;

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

        public Image IconPopup { get => iconPopup; set => iconPopup = value; }
        public LanguageTextMeshProUGUIManager ButtonClaimText { get => buttonClaimText; set => buttonClaimText = value; }
        public BaseButton ButtonClaim { get => buttonClaim; set => buttonClaim = value; }
        public BaseButton ButtonVideo { get => buttonVideo; set => buttonVideo = value; }
        public BaseButton ButtonX { get => buttonX; set => buttonX = value; }
        public LanguageTextMeshProUGUIManager MessagePopup { get => messagePopup; set => messagePopup = value; }

        /// <summary>
        /// Handlers are added with += on every call, so reusing the instance keeps earlier ones
        /// attached; the actions are invoked without null checks.
        /// </summary>
        public void Setup(Sprite icon, string message, string nameButtonClaim, int value, Action actionButtonClaim, Action actionButtonVideo, bool isExit = false, Action actionExit = null)
        {
            ShowPopupAka();

            IconPopup.sprite = icon;

            MessagePopup?.SetTerm(message);
            ButtonClaimText?.SetTerm(nameButtonClaim);

            ButtonClaim.TaskClick += () =>
            {
                actionButtonClaim();
                UnEnable();
            };
            // HidePopup depends on TaskCLickComplete, which BaseButton raises only after its
            // release punch.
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

            // actionExit is needed only when isExit is true; otherwise the close button is hidden.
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
    }
}
