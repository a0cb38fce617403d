/*
 * Spawns floating combat text under a character's UI. Each public call instantiates the shared
 * damage-text prefab from the level controller's settings and parents it to the character's
 * damage-text transform. A private DOPlay overload then sets the text and colour from the
 * StateDamage value. Numbers get a "+ " or "- " prefix, while strings are shown as given after
 * their font size is applied.
 */
using TMPro;
using UnityEngine;
public class DamageFloatingController : MonoBehaviour
{
    public CharacterUI CharacterUi;

    public Color DamageColor = Color.red;
    public Color ReciveHealthColor = Color.green;
    /// <summary>
    /// Defaults to the same green as healing, so poison differs only by its "- " sign unless
    /// changed in the Inspector.
    /// </summary>
    public Color PoisonColor = Color.green;

    [HideInInspector]
    public StateDamage State;

    public void CreateDamageText(float Damge, StateDamage _state)
    {
        State = _state;
        var damageTxt = Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.DamageText,Vector3.zero,Quaternion.identity);
        // Passing false makes the zero spawn position local, so the text appears at the parent's
        // origin.
        damageTxt.transform.SetParent(CharacterUi.DamageTextParentTransform,false);
        DOPlay(damageTxt,Damge, _state);
    }
    public void CreateText(string text,int fontSize,StateDamage _state)
    {
        State = _state;
        var damageTxt = Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.DamageText, Vector3.zero, Quaternion.identity);
        damageTxt.transform.SetParent(CharacterUi.DamageTextParentTransform, false);
        damageTxt.GetComponent<TextMeshProUGUI>().fontSize = fontSize;
        DOPlay(damageTxt, text, _state);
    }
    void DOPlay(GameObject _object,float _value,StateDamage _state)
    {
        TextMeshProUGUI text = _object.GetComponent<TextMeshProUGUI>();

        // NORMAL and CRITICAL match no case, so the prefab's text and colour stay. For example, 25
        // with DAMAGE shows "- 25" in DamageColor.
        switch (_state)
        {
            case StateDamage.HEALING:
                text.text = "+ " + _value;
                text.color = ReciveHealthColor;
                break;
            case StateDamage.DAMAGE:
                text.text = "- "+ _value;
                text.color = DamageColor;
                break;
            case StateDamage.POISON:
                text.text = "- " + _value;
                text.color = PoisonColor;
                break;
        }
    }
    void DOPlay(GameObject _object, string _value, StateDamage _state)
    {
        TextMeshProUGUI text = _object.GetComponent<TextMeshProUGUI>();

        text.text = _value;
        // Text is set before the switch, so NORMAL and CRITICAL still show the string but keep the
        // prefab's colour.
        switch (_state)
        {
            case StateDamage.HEALING:
                text.color = ReciveHealthColor;
                break;
            case StateDamage.DAMAGE:
                text.color = DamageColor;
                break;
            case StateDamage.POISON:
                text.color = PoisonColor;
                break;
        }
    }
    public enum StateDamage
    {
        NORMAL,
        HEALING,
        DAMAGE,
        POISON,
        CRITICAL,
    }

}
