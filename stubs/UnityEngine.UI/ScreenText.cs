// Part of the UnityEngine.UI stand-in, for the host: prints what is on screen (visible texts, tappable names) and
// delivers a tap or typed text to a control found by its GameObject's name.
using System.Collections.Generic;
using System.Linq;
using TMPro;

namespace UnityEngine.UI
{
    public static class ScreenText
    {
        /// <summary>Every active GameObject, depth first in hierarchy order.</summary>
        static IEnumerable<GameObject> Walk()
        {
            foreach (var root in Runtime.Roots())
                foreach (var go in Walk(root.transform))
                    yield return go;
        }
        static IEnumerable<GameObject> Walk(Transform t)
        {
            if (t == null || !t.gameObject.activeInHierarchy) yield break;
            yield return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
                foreach (var go in Walk(t.GetChild(i)))
                    yield return go;
        }

        /// <summary>"Name: text" of each active, enabled Text / TMP_Text that is not empty.</summary>
        public static IEnumerable<string> VisibleTexts()
        {
            foreach (var go in Walk())
                foreach (var g in go.GetComponents<Graphic>())
                {
                    if (!g.enabled) continue;
                    var s = g is Text t ? t.text : g is TMP_Text tmp ? tmp.text : null;
                    if (!string.IsNullOrEmpty(s)) yield return go.name + ": " + s;
                }
        }

        /// <summary>Names of the active, enabled, interactable buttons.</summary>
        public static IEnumerable<string> Tappables() =>
            Walk().SelectMany(go => go.GetComponents<Button>()).Where(b => b.CanTap).Select(b => b.name);

        static bool NameMatches(GameObject go, string name)
        {
            if (!name.Contains('/')) return go.name == name;
            // "Parent/Child": the object's path ends with these names.
            var parts = name.Split('/');
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.gameObject.name != parts[i]) return false;
            return true;
        }

        /// <summary>Taps the first active, interactable button on an object of that name; false when there is none.</summary>
        public static bool Tap(string name)
        {
            var button = Walk().Where(go => NameMatches(go, name)).SelectMany(go => go.GetComponents<Button>()).FirstOrDefault(b => b.CanTap);
            if (button == null) return false;
            button.Tap();
            return true;
        }

        /// <summary>Types text into the first active, interactable input field on an object of that name; false when there is none.</summary>
        public static bool Type(string name, string text)
        {
            var field = Walk().Where(go => NameMatches(go, name)).SelectMany(go => go.GetComponents<TMP_InputField>()).FirstOrDefault(f => f.CanTap);
            if (field == null) return false;
            field.Type(text);
            return true;
        }
    }
}
