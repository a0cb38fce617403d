/*
 * Puts the localized string for LanguageID into a legacy UI Text at Start. ResetText refreshes it
 * after the language changes.
 */
using UnityEngine;

public class LanguageTextManager : MonoBehaviour
{
    public string LanguageID;
    private UnityEngine.UI.Text txtText;

    private void Awake()
    {
        txtText = GetComponent<UnityEngine.UI.Text>();
    }

    // Use this for initialization
    private void Start()
    {
        txtText.text = LanguageManager.GetText(LanguageID) ?? "";
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void ResetText()
    {
        // The Unity bool check skips the update when Awake has not yet run or the Text has been
        // destroyed.
        if (txtText) txtText.text = LanguageManager.GetText(LanguageID) ?? "";
    }
}
