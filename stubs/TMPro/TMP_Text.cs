// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text and its UI (TextMeshProUGUI) and world-space (TextMeshPro)
// forms keep their text, size and color so the host can print the screen; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [UnityEngine.SerializeField] string m_text = "";   // serialized as in Unity, so a list or a prefab gives its text
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get; set; } = 36f;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
