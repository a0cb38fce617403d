/*
 * Fills a notification entry with an icon sprite and an amount, given either as a number turned
 * into text or as a ready string.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class PointNotificationData : MonoBehaviour {

 	public Image Icon;
    public TextMeshProUGUI Amount;

    public void Init(Sprite sprite, int amount)
    {
        Icon.sprite = sprite;
        Amount.text = $"{amount}";
    }
    
    public void Init(Sprite sprite, string amount)
    {
        Icon.sprite = sprite;
        Amount.text = amount;
    }

}
