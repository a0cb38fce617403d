/*
 * Drives a TextMeshProUGUI from a language ID, as plain text or as a format string filled with
 * parameters. Static labels set their text in Awake. Once parameters are used, plain refreshes
 * leave the formatted text alone.
 */
using System;
using MEC;
using TMPro;
using UnityEngine;

public class LanguageTextMeshProUGUIManager : MonoBehaviour
{
    public TextMeshProUGUI TxtText
    {
        get => txtText;
        set => txtText = value;
    }

    [SerializeField] private string languageID;

    private TextMeshProUGUI txtText;
    private object[] _param;
    /// <summary>
    /// Set by SetTermWithParams so that later plain refreshes do not overwrite the formatted text.
    /// </summary>
    private bool isSetTermWithParams = false;

    public bool isStatic = true;

    public void Awake()
    {
        Init();
        if (isStatic)
            SetTextWithLanguageId();
    }

    private void Init()
    {
        if (TxtText == null)
        {
            TxtText = GetComponent<TextMeshProUGUI>();
        }
    }

    public void SetTextWithLanguageIdAndParams(params object[] param)
    {
        Init();

        // Turns literal backslash-n into line breaks, then fills {0}-style slots; for example "Lv
        // {0}\\nHP {1}" with (3, 50) gives "Lv 3", a newline, then "HP 50".
        var t = String.Format(LanguageManager.GetText(languageID)?.Replace("\\n", "\n") ?? string.Empty, param);
        TxtText.text = t;
    }

    public void SetTextWithLanguageId()
    {
        // Only static labels are protected; non-static ones still accept plain refreshes.
        if (isSetTermWithParams && isStatic)
        {
            return;
        }

        Init();
        TxtText.text = LanguageManager.GetText(languageID)?.Replace("\\n", "\n");
    }

    public void SetTerm(string languageId)
    {
        languageID = languageId;
        SetTextWithLanguageId();
    }

    public void SetTermWithParams(string languageId, params object[] param)
    {
        languageID = languageId;
        isSetTermWithParams = true;
        // Passing gameObject ties the delayed call to this object's lifetime in MEC.
        Timing.CallDelayed(0.1f, () =>
        {
            // Fix bug missing params: Call it after 0.1 secs
            SetTextWithLanguageIdAndParams(param);
        }, gameObject);
    }
}
