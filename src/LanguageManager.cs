using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the current language, read from the text file Resources/Language/&lt;Language&gt;: one
/// "key=text" per line; "\n" in a text stands for a line break and {0}, {1}... for parameters.
/// </summary>
public static class LanguageManager
{
    private static readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    public static void LoadLanguageFile(Language language)
    {
        texts.Clear();
        TextAsset file = Resources.Load<TextAsset>("Language/" + language);
        if (file == null)
        {
            return;
        }
        foreach (string line in file.text.Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
            {
                texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r');
            }
        }
    }

    /// <summary>The text of key in the current language; null when there is none.</summary>
    public static string GetText(string key)
    {
        return key != null && texts.TryGetValue(key, out string text) ? text : null;
    }
}
