/*
 * Puts the localized string for languageID into a world-space TextMeshPro at Start and whenever
 * SetTerm changes the ID. The component is fetched lazily.
 */
using TMPro;
using UnityEngine;

public class LanguageTextMeshProManager : MonoBehaviour
{
    [SerializeField] private string languageID;
    private TextMeshPro txtText;

    public void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (txtText == null)
        {
            txtText = GetComponent<TextMeshPro>();
        }
    }

    private void Start()
    {
        SetTextWithLanguageId();
    }

    public void SetTextWithLanguageId()
    {
        // The lazy lookup lets SetTerm work even if called before Awake.
        Init();
        txtText.text = LanguageManager.GetText(languageID) ?? "";
    }

    public void SetTerm(string languageId)
    {
        languageID = languageId;
        SetTextWithLanguageId();
    }
}
