// Stand-in for Unity's UI module types in namespace UnityEngine: Canvas (camera, sorting; ForceUpdateCanvases does
// nothing as there is no drawing), RectOffset (layout padding) and RectTransformUtility (point-in-rect tests).
using System;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        /// <summary>Unity flushes pending layout and mesh updates here; the stand-in draws nothing, so there is nothing to flush.</summary>
        public static void ForceUpdateCanvases() { }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    public static class RectTransformUtility
    {
        /// <summary>True when the screen point lies inside the rect (overlay canvas: screen pixels are world units).</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            if (rect == null) return false;
            var local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            var r = rect.rect;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }
    }
}
