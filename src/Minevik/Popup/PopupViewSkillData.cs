/*
 * Skill detail popup. Setup shows it, sets the icon and the localized name and description, and
 * moves the pointer to the given local position. It also attaches an exit handler that runs
 * actionExit and then asks GuiMenuController to hide the skill view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Minevik.Popup
{
    public class PopupViewSkillData : PopupDataBase
    {
        [SerializeField]
        private Image iconViewSkill;

        [SerializeField]
        private LanguageTextMeshProUGUIManager nameSkill;

        [SerializeField]
        private LanguageTextMeshProUGUIManager descriptionSkill;

        [SerializeField]
        private BaseButton exit;


        [SerializeField]
        private Transform pointer;

        public Image IconViewSkill
        {
            get
            {
                return iconViewSkill;
            }

            set
            {
                iconViewSkill = value;
            }
        }

        public LanguageTextMeshProUGUIManager NameSkill
        {
            get
            {
                return nameSkill;
            }

            set
            {
                nameSkill = value;
            }
        }

        public LanguageTextMeshProUGUIManager DescriptionSkill
        {
            get
            {
                return descriptionSkill;
            }

            set
            {
                descriptionSkill = value;
            }
        }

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

        public Transform Pointer
        {
            get
            {
                return pointer;
            }

            set
            {
                pointer = value;
            }
        }

        public void Setup(Sprite icon, string nameSkill, string descriptionSkill, Action actionExit, Vector3 positionPointer)
        {
            ShowPopupAka();
            IconViewSkill.sprite = icon;
            NameSkill?.SetTerm(nameSkill);
            DescriptionSkill?.SetTerm(descriptionSkill);
            // Closing goes through GuiMenuController.HideSkill, not through this popup's
            // HidePopup, and there is no separate click-complete step.
            Exit.TaskClick += () =>
            {
                actionExit.Invoke();
                Singleton<GuiMenuController>.Instance.HideSkill();
            };
            // positionPointer is applied as a local position, so it is measured in the pointer's
            // parent space.
            this.Pointer.localPosition = positionPointer;
        }
    }
}
