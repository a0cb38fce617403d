/*
 * A scroll view lists world map entries and keeps one selected entry in its shared context. Awake
 * routes cell clicks to SelectCell, and Start makes the scroller report position and selection
 * changes back. A click validates the index, records and redraws the selection, then animates the
 * scroller. When the scroller later reports that same index, UpdateSelection finds it already
 * selected and returns, so the refresh and the callback run once.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using FancyScrollView;
using UniRx.Async;
using UniRx;

namespace ELRERIA.MapScroll
{
    public class WorldMapScrollView : FancyScrollView<ElementWorldMapData, WorldMapScrollViewContext>
    {
        [SerializeField] private Scroller scrollPositionController = default;
        [SerializeField] private GameObject cellPrefab = default;
        [SerializeField] private float scrollToDuration = .35f;

        protected override GameObject CellPrefab => cellPrefab;

        private Action<int> onSelectionChanged;

        public Scroller GetScrollController()
        {
            return scrollPositionController;
        }

        // Initialize
        void Awake()
        {
            Context.OnCellClicked = SelectCell;
        }

        // Start is called before the first frame update
        void Start()
        {
            scrollPositionController.OnValueChanged(UpdatePosition);
            scrollPositionController.OnSelectionChanged(UpdateSelection);
        }

        // Update the ScrollView data
        public void UpdateData(IList<ElementWorldMapData> data)
        {
            
            UpdateContents(data);
            
            // The scroller gets the same count as the cell contents so its snapping and selection
            // stay within the items.
            scrollPositionController.SetTotalCount(data.Count);
        }

        // Update user selection
        void UpdateSelection(int index)
        {
            // This guard stops the repeated report from the scroller, which follows a click, from
            // refreshing or notifying a second time.
            if (Context.SelectedIndex == index)
            {
                return;
            }

            Context.SelectedIndex = index;
            Refresh();

            onSelectionChanged?.Invoke(index);
        }

        public void OnSelectionChanged(Action<int> callback)
        {
            // This assigns rather than adds, so a later call replaces the earlier listener.
            onSelectionChanged = callback;
        }

        // Select a new cell

        public void SelectCell(int index)
        {
            // With 5 items, the indexes -1 and 5 are ignored, as is the index that is already
            // selected.
            if (index < 0 || index >= ItemsSource.Count || index == Context.SelectedIndex)
            {
                return;
            }

            UpdateSelection(index);
            scrollPositionController.ScrollTo(index, scrollToDuration, EasingCore.Ease.OutCubic);
        }

        public void UpdateArena()
        {
            // The arena code is passed straight to ScrollTo as the item index.
            scrollPositionController.ScrollTo(UserDatabaseController.GetCurrentArenaCode(), scrollToDuration);
        }
    }
}
