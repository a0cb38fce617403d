// Stand-in for UnityEngine.UI layout components: layout groups and CanvasScaler are plain components that keep their
// settings; nothing is laid out (there is no drawing), so toggling them on and off changes nothing else.
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour
    {
        RectOffset pad;
        MonoBehaviour padOwner;
        /// <summary>Each component keeps its own padding (Instantiate copies fields, so a copied one is cloned here).</summary>
        public RectOffset padding
        {
            get
            {
                if (pad == null) pad = new RectOffset();
                else if (!ReferenceEquals(padOwner, this)) pad = new RectOffset(pad.left, pad.right, pad.top, pad.bottom);
                padOwner = this;
                return pad;
            }
            set { pad = value; padOwner = this; }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
