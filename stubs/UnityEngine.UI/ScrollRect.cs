// Stand-in for UnityEngine.UI.ScrollRect: content/viewport, scroll position (normalized 0..1) that moves the content
// and fires onValueChanged, velocity and StopMovement. No drag physics: positions change only when code sets them.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        static readonly PerObject<ScrollRect, ScrollRectEvent> changes = new PerObject<ScrollRect, ScrollRectEvent>();
        public ScrollRectEvent onValueChanged { get => changes.Get(this); set => changes.Set(this, value); }

        // Serialized so a built scene or prefab gives them (children named Content / Viewport) and Instantiate remaps them.
        [SerializeField] RectTransform Content;
        [SerializeField] RectTransform Viewport;
        [SerializeField] Scrollbar HorizontalScrollbar;
        [SerializeField] Scrollbar VerticalScrollbar;

        public RectTransform content { get => Content; set => Content = value; }
        public RectTransform viewport { get => Viewport; set => Viewport = value; }
        public Scrollbar horizontalScrollbar { get => HorizontalScrollbar; set => HorizontalScrollbar = value; }
        public Scrollbar verticalScrollbar { get => VerticalScrollbar; set => VerticalScrollbar = value; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }

        // 0 = left / bottom, 1 = right / top, as in Unity.
        Vector2 position = new Vector2(0f, 1f);
        public Vector2 normalizedPosition { get => position; set => SetPosition(value); }
        public float horizontalNormalizedPosition { get => position.x; set => SetPosition(new Vector2(value, position.y)); }
        public float verticalNormalizedPosition { get => position.y; set => SetPosition(new Vector2(position.x, value)); }

        public void StopMovement() => velocity = Vector2.zero;

        RectTransform ViewRect => Viewport != null ? Viewport : (RectTransform)transform;

        void SetPosition(Vector2 p)
        {
            if (position.x == p.x && position.y == p.y) return;
            position = p;
            if (Content != null)
            {
                // The part of the content that does not fit in the view is what the position runs over.
                var hidden = Vector2.Max(Vector2.zero, Content.rect.size - ViewRect.rect.size);
                var at = Content.anchoredPosition;
                if (horizontal) at.x = -p.x * hidden.x;
                if (vertical) at.y = (1f - p.y) * hidden.y;
                Content.anchoredPosition = at;
            }
            if (HorizontalScrollbar != null) HorizontalScrollbar.value = p.x;
            if (VerticalScrollbar != null) VerticalScrollbar.value = p.y;
            onValueChanged.Invoke(p);
        }
    }
}
