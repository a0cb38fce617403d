// Stand-in for FancyScrollView's Scroller (namespace FancyScrollView): the scroll position (in items) of a
// FancyScrollView. ScrollTo moves it to an item over a given time with an easing, on the engine clock,
// reporting each new position to OnValueChanged and the item reached to OnSelectionChanged. There is no
// dragging here: the position changes only through ScrollTo.
using System;
using UnityEngine;
using EasingCore;

namespace FancyScrollView
{
    public class Scroller : MonoBehaviour
    {
        Action<float> onValueChanged;
        Action<int> onSelectionChanged;
        int totalCount;
        float currentPosition;

        bool scrolling;
        float startTime;
        float duration;
        float startPosition;
        float endPosition;
        Func<float, float> easing;
        Action onComplete;

        public float Position => currentPosition;

        public void OnValueChanged(Action<float> callback) => onValueChanged = callback;

        public void OnSelectionChanged(Action<int> callback) => onSelectionChanged = callback;

        public void SetTotalCount(int totalCount) => this.totalCount = totalCount;

        public void ScrollTo(float position, float duration, Action onComplete = null) =>
            ScrollTo(position, duration, Ease.OutCubic, onComplete);

        public void ScrollTo(float position, float duration, Ease easing, Action onComplete = null)
        {
            if (duration <= 0f)
            {
                UpdatePosition(position);
                UpdateSelection(position);
                onComplete?.Invoke();
                return;
            }
            scrolling = true;
            startTime = Time.unscaledTime;
            this.duration = duration;
            startPosition = currentPosition;
            endPosition = position;
            this.easing = Easing.Get(easing);
            this.onComplete = onComplete;
        }

        void Update()
        {
            if (!scrolling) return;
            float alpha = Mathf.Clamp01((Time.unscaledTime - startTime) / duration);
            UpdatePosition(Mathf.LerpUnclamped(startPosition, endPosition, easing(alpha)));
            if (alpha >= 1f)
            {
                scrolling = false;
                UpdateSelection(endPosition);
                onComplete?.Invoke();
            }
        }

        void UpdatePosition(float position)
        {
            currentPosition = position;
            onValueChanged?.Invoke(position);
        }

        void UpdateSelection(float position)
        {
            if (totalCount < 1) return;
            int index = Mathf.RoundToInt(position) % totalCount;
            onSelectionChanged?.Invoke(index < 0 ? index + totalCount : index);
        }
    }
}
