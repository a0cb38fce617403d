/*
 * Configures a two-button card panel. Each Setup call replaces both buttons' click handlers and
 * switches the panel between an upgrade mode, which shows the cost, and an information mode.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Minevik;
public class CardSelectController : MonoBehaviour
{
    public BaseButton ButtonInformation;
    public BaseButton ButtonUse;
    public TextMeshProUGUI UpgradeText;
    public TextMeshProUGUI InfomationText;
    public TextMeshProUGUI CostUpgrade;
    public Sprite SpriteButtonInfomation;
    public Sprite SpriteButtonUpgrade;

    public void Setup(Action actionInfomation, Action actionUse,float costUpgrade, bool isUpgrade)
    {
        // Clearing first stops handlers from earlier Setup calls from still firing, since
        // otherwise each call would add another subscriber.
        ButtonInformation.TaskClick = null;
        ButtonUse.TaskClick = null;
        ButtonInformation.TaskClick += actionInfomation;
        ButtonUse.TaskClick += actionUse;
        if (isUpgrade)
        {
            UpgradeText.gameObject.SetActive(true);
            // The cost text's parent object is toggled as a whole, so everything under it shows or
            // hides with the cost.
            CostUpgrade.transform.parent.gameObject.SetActive(true);
            InfomationText.gameObject.SetActive(false);
            CostUpgrade.text = "" + costUpgrade;
            ButtonInformation.GetComponent<Image>().sprite = SpriteButtonUpgrade;
        }
        else
        {
            UpgradeText.gameObject.SetActive(false);
            InfomationText.gameObject.SetActive(true);
            CostUpgrade.transform.parent.gameObject.SetActive(false);
            ButtonInformation.GetComponent<Image>().sprite = SpriteButtonInfomation;
        }
    }

}
