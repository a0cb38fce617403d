// Stand-in for UnityEngine.UI graphics: Graphic (color, raycast target), Image (sprite, fill) and the legacy Text.
// Nothing is drawn; each keeps its state so the host can show the screen.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Color graphicColor = Color.white;
        public virtual Color color { get => graphicColor; set => graphicColor = value; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        float fill = 1f;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public bool preserveAspect { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite == null) return;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        [UnityEngine.SerializeField] string m_text = "";   // serialized as in Unity, so a list or a prefab gives its text
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public int fontSize { get; set; } = 14;
    }
}
