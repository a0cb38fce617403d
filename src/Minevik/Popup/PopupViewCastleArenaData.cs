/*
 * Popup for viewing a castle arena. Setup shows it, sets the localized title with
 * StaticDatagame.NameArenaSufx appended to the given term, and wires the exit button: click runs
 * actionExit and UnEnable, and click completion runs HidePopup. UnEnable is overridden to bring
 * back the user-information panel before deactivating this object. GetElementWithIndexArena finds
 * a world-map element among the container's children by its id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Minevik.Popup
{
    public class PopupViewCastleArenaData : PopupDataBase
    {
        [SerializeField]
        private LanguageTextMeshProUGUIManager title;
        [SerializeField]
        private Transform container;
        [SerializeField]
        private BaseButton exit;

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

        public Transform Container
        {
            get
            {
                return container;
            }

            set
            {
                container = value;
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

        public void Setup(string title, int trophy, List<int> idCards, Action actionExit)
        {
            ShowPopupAka();
            Title?.SetTerm(title + StaticDatagame.NameArenaSufx);
            Exit.TaskClick += () =>
            {
                actionExit.Invoke();
                UnEnable();
            };
            Exit.TaskCLickComplete += () =>
            {
                HidePopup();
            };
        }

        public override void UnEnable()
        {
            Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.SetActive(true);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Searches the children in order and returns the first whose IdElement equals index, or
        /// null if none matches. Every child is expected to carry a WorldMapScrollViewElement.
        /// </summary>
        public WorldMapScrollViewElement GetElementWithIndexArena(int index)
        {
            WorldMapScrollViewElement result = null;
            for (int i = 0; i < Container.childCount; i++)
            {
                result = Container.GetChild(i).GetComponent<WorldMapScrollViewElement>();
                if (result.IdElement == index)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
