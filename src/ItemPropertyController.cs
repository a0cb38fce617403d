/*
 * Holds references to an icon, title, value and bonus texts and a marker object, and passes calls
 * through to them: toggling the marker, restarting the value tween and setting the title's term.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ItemPropertyController : MonoBehaviour
{
    public Image Icon;
    public LanguageTextMeshProUGUIManager Title;
    public TextMeshProUGUI Value;
    public DOTweenAnimation ValueDotweenAnimation;
    public TextMeshProUGUI BonusValue;
    public GameObject AvaiableUpgradeProperty;
    
    public void SetActiveAvaiableUpgradeProperty(bool active)
    {
        AvaiableUpgradeProperty.SetActive(active);
    }
    
    public void DoRestartValueAnimation()
    {
        ValueDotweenAnimation.DORestart();
    }
    
    public void SetUpTitle(string key)
    {
        Title.SetTerm(key);
    }
}
