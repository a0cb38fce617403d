/*
 * Popup listing language buttons. Start builds the buttons under Root and marks the one matching
 * the saved language. A clicked button calls ActiveIndex here so only it shows its selection
 * markers, and the language is then reloaded through Gamemanager.
 */
using System.Collections.Generic;
using Minevik;
using UnityEngine;

public class SelectLanguageController : PopupDataBase
{
    public ItemLanguageButton ItemLanguagePrefab;
    public Transform Root;
    public BaseButton Button;

    public List<ItemLanguageButton> ItemLanguages = new List<ItemLanguageButton>();

    /// <summary>
    /// Compares by the enum's int value; if no item matches, every item is deselected.
    /// </summary>
    public void ActiveIndex(int value)
    {
        for (int i = 0; i < ItemLanguages.Count; i++)
        {
            if ((int) ItemLanguages[i].Language == value)
            {
                ItemLanguages[i].ActiveSelect(true);
            }
            else
            {
                ItemLanguages[i].ActiveSelect(false);
            }
        }
    }

    private void Start()
    {
        ShowPopupAka();
        ItemLanguages.Clear();
        ItemLanguageButton itemLanguageButton = null;
        // The bounds make the loop run once, for index 1, so one button is created.
        for (int i = 1; i < 2; i++)
        {
            itemLanguageButton = Instantiate(ItemLanguagePrefab, Vector3.zero, Quaternion.identity);
            itemLanguageButton.Initialize(UltiGenerics.ConvertIntToLanguage(i), () =>
            {
                Singleton<Gamemanager>.Instance.InitLanguage();
            });
            // Passing false keeps the prefab's local layout values instead of its world position.
            itemLanguageButton.transform.SetParent(Root, false);
            ItemLanguages.Add(itemLanguageButton);
            // Only a match is switched on here; the other items keep the prefab's default marker
            // state.
            if (i == Config.GetLanguage())
            {
                itemLanguageButton.ActiveSelect(true);
            }
        }
    }
}
