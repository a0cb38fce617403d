/*
 * Fills a TextMeshProUGUI on the same GameObject with the localized string for languageID. It does
 * this at Start and again whenever SetTerm changes the ID.
 */
using TMPro;
using UnityEngine;

public class LanguageText : MonoBehaviour
{
    [SerializeField] private string languageID;
    private TextMeshProUGUI txtText;

    [SerializeField]
    TextClass
        textClass = TextClass.TextMeshProUGUI;

    public void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (txtText == null)
        {
            txtText = GetComponent<TextMeshProUGUI>();
        }
    }

    private void Start()
    {
        SetTextWithLanguageId();
    }

    public void SetTextWithLanguageId()
    {
        // Runs Init again so a SetTerm call made before Awake still finds the component.
        Init();
        // A missing translation shows as empty text rather than null.
        txtText.text = LanguageManager.GetText(languageID) ?? "";
    }

    public void SetTerm(string languageId)
    {
        languageID = languageId;
        SetTextWithLanguageId();
    }
}
