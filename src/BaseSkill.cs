using UnityEngine;

/// <summary>
/// A unit skill made from the skill prefab table (GameplaySetting.SkillPrefabData). InitSkill gives
/// it its owner, its trigger condition and its unlocked elements; Character.ActiveSkill calls it
/// when the owner strikes (isReceiveDamage false) or is struck (true). Each skill's own effect is
/// its prefab's subclass; the base does nothing.
/// </summary>
public class BaseSkill : MonoBehaviour
{
    protected Character character;
    protected string condition;
    protected SkillElement[] elements;

    public virtual void InitSkill(Character character, string condition, SkillElement[] elements)
    {
        this.character = character;
        this.condition = condition;
        this.elements = elements;
    }

    public virtual void ActiveSkill(bool isReceiveDamage)
    {
    }

    public virtual void ActiveSkill(Transform target, bool isReceiveDamage)
    {
    }
}
