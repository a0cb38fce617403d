/*
 * Button for one language: it stores the Language and shows its name. On click it marks itself
 * selected through the parent SelectLanguageController, saves the language with Config, then runs
 * the callback it was given.
 */
using TMPro;
using UnityEngine;

public class ItemLanguageButton : Minevik.BaseButton
{
    public Language Language;
    public TextMeshProUGUI Name;
    public GameObject SelectLeft;
    public GameObject SelectRight;

    public void Initialize(Language language, System.Action action)
    {
        Language = language;
        Name.text = Language.ToString();
        // Each call to Initialize adds one more handler rather than replacing earlier ones.
        TaskCLickComplete += () =>
        {
            // The button must sit somewhere under a SelectLanguageController in the hierarchy for
            // this lookup to find one.
            GetComponentInParent<SelectLanguageController>().ActiveIndex((int)Language);
            Config.SetLanguage(Language);
            action();
        };
    }

    public void ActiveSelect(bool active)
    {
        SelectLeft.gameObject.SetActive(active);
        SelectRight.gameObject.SetActive(active);
    }
}
