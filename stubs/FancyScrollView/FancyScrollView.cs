// Stand-in for FancyScrollView (namespace FancyScrollView): the scroll view that keeps a pool of cells from
// CellPrefab under cellContainer and places them by scroll position (each visible cell gets its item and its
// position 0..1 across the view).
using System.Collections.Generic;
using UnityEngine;

namespace FancyScrollView
{
    public abstract class FancyScrollView<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        [SerializeField, Range(float.Epsilon, 1f)] protected float cellInterval = 0.2f;
        [SerializeField, Range(0f, 1f)] protected float scrollOffset = 0.5f;
        [SerializeField] protected bool loop = false;
        [SerializeField] protected Transform cellContainer = default;

        readonly List<FancyScrollViewCell<TItemData, TContext>> pool = new List<FancyScrollViewCell<TItemData, TContext>>();
        float currentPosition;

        protected abstract GameObject CellPrefab { get; }

        protected IList<TItemData> ItemsSource { get; set; } = new List<TItemData>();

        protected TContext Context { get; } = new TContext();

        protected virtual void UpdateContents(IList<TItemData> itemsSource)
        {
            ItemsSource = itemsSource;
            Refresh();
        }

        protected virtual void Refresh() => UpdatePosition(currentPosition, true);

        protected virtual void UpdatePosition(float position) => UpdatePosition(position, false);

        void UpdatePosition(float position, bool forceRefresh)
        {
            currentPosition = position;
            float p = position - scrollOffset / cellInterval;
            int firstIndex = Mathf.CeilToInt(p);
            float firstPosition = (Mathf.Ceil(p) - p) * cellInterval;
            if (firstPosition + pool.Count * cellInterval < 1f)
                ResizePool(firstPosition);
            UpdateCells(firstPosition, firstIndex, forceRefresh);
        }

        void ResizePool(float firstPosition)
        {
            int addCount = Mathf.CeilToInt((1f - firstPosition) / cellInterval) - pool.Count;
            for (int i = 0; i < addCount; i++)
            {
                var cell = Instantiate(CellPrefab, cellContainer).GetComponent<FancyScrollViewCell<TItemData, TContext>>();
                cell.SetupContext(Context);
                cell.SetVisible(false);
                pool.Add(cell);
            }
        }

        void UpdateCells(float firstPosition, int firstIndex, bool forceRefresh)
        {
            for (int i = 0; i < pool.Count; i++)
            {
                int index = firstIndex + i;
                float position = firstPosition + i * cellInterval;
                var cell = pool[CircularIndex(index, pool.Count)];
                if (loop)
                    index = CircularIndex(index, ItemsSource.Count);
                if (index < 0 || index >= ItemsSource.Count || position > 1f)
                {
                    cell.SetVisible(false);
                    continue;
                }
                if (forceRefresh || cell.Index != index || !cell.IsVisible)
                {
                    cell.Index = index;
                    cell.SetVisible(true);
                    cell.UpdateContent(ItemsSource[index]);
                }
                cell.UpdatePosition(position);
            }
        }

        static int CircularIndex(int i, int size) => size < 1 ? 0 : i < 0 ? size - 1 + (i + 1) % size : i % size;
    }
}
