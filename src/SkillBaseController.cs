/*
 * Serves as a base for skills that look up targets on the opposing side. Active does nothing here,
 * so subclasses supply the behavior. GetTarget returns the single closest opposing unit and breaks
 * ties by GenID. GetListTarGet collects opposing units within GetTargetListRange that lie past an
 * x threshold. An Enemy kind searches PlayerDataPosition and a Player kind searches
 * EnemyDataPosition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class SkillBaseController : MonoBehaviour
{
    [Header("ID SKILL")]
    public int IdSkill;

    public IECharacterLand[] TargetAttackEnemy;
    public Vector3 OffSetVectorOnTarget;
    public Vector3 OffSetVector;

    public GameObject SkillEffectOnTarget;

    public GameObject SkillEffect;
    
    public AudioClip audioClip;
    public float GetTargetListRange;

    protected int TimetoActiveSkill;

    public virtual void Active(KindOfEnemy kindOfEnemy)
    {
    }

    protected virtual Transform GetTarget(IECharacterLand[] characterTargetAttacks, KindOfEnemy kindOfEnemy)
    {
        var _tranform = transform;

        var listtrans = new List<Transform>();

        switch (kindOfEnemy)
        {
            case KindOfEnemy.Enemy:
                foreach (var VARIABLE in characterTargetAttacks)
                {
                    listtrans.AddRange(Gamemanager.Instance.PlayerDataPosition[VARIABLE]);
                }

                break;

            case KindOfEnemy.Player:
                foreach (var VARIABLE in characterTargetAttacks)
                {
                    listtrans.AddRange(Gamemanager.Instance.EnemyDataPosition[VARIABLE]);
                }

                break;
        }



        // The list is sorted by descending local distance, so the nearest unit ends up last.
        listtrans = listtrans.OrderByDescending(foo =>
        {
         
            return Value(foo.localPosition, _tranform.localPosition);

        }).ToList();
        // An empty candidate list has no target.
        if (listtrans.Count == 0) return null;
        // Walking back while neighbours share a world position, each step keeps the lower GenID of
        // the pair compared. For example, if the last two share a position with GenIDs 7 and 4, 4
        // wins.
        var last = listtrans.Count - 1;
        var lastest_track = listtrans[last];


        for (; last > 0 && listtrans[last].position == listtrans[last - 1].position; last--)
        {
            lastest_track = listtrans[last].GetComponent<Character>().GenID < listtrans[last - 1].GetComponent<Character>().GenID ? listtrans[last] : listtrans[last - 1];
        }

        return lastest_track;
    }

    protected virtual List<Transform> GetListTarGet(IECharacterLand[] characterTargetAttacks, KindOfEnemy kindOfEnemy)
    {
        var _tranform = transform;
        var newlist = new List<Transform>();
        switch (kindOfEnemy)
        {
            case KindOfEnemy.Enemy:
                FindingTargetEnemy(_tranform, ref newlist, characterTargetAttacks);

                break;

            case KindOfEnemy.Player:
                FindingTargetPlayer(_tranform, ref newlist, characterTargetAttacks);

                break;
        }

        return newlist;
    }

    /// <summary>
    /// A player unit is kept when it is closer than GetTargetListRange and its x is below own x
    /// plus the offset. For example, with own x 10 and offset 1, it must be left of 11.
    /// </summary>
    protected virtual void FindingTargetEnemy(Transform _tranform, ref List<Transform> list,
        IECharacterLand[] characterland)
    {
        for (var i = 0; i < characterland.Length; i++)
            foreach (var t in Gamemanager.Instance.PlayerDataPosition[characterland[i]])

                if (Value(t.position, _tranform.position) < GetTargetListRange &&
                    t.position.x < _tranform.position.x + OffSetVectorOnTarget.x)
                {
                    list.Add(t);
                }
    }

    /// <summary>
    /// This mirrors the enemy search: an enemy unit is kept when in range and its x is above own x
    /// plus the offset.
    /// </summary>
    protected virtual void FindingTargetPlayer(Transform _tranform, ref List<Transform> list,
        IECharacterLand[] characterland)
    {
        for (var i = 0; i < characterland.Length; i++)
            foreach (var t in Gamemanager.Instance.EnemyDataPosition[characterland[i]])
                if (Value(t.position, _tranform.position) < GetTargetListRange &&
                    t.position.x > _tranform.position.x + OffSetVectorOnTarget.x)
                {
                    list.Add(t);
                }
    }

    /// <summary>
    /// Returns the 2D Euclidean distance; Vector3 arguments convert implicitly, dropping z.
    /// </summary>
    public float Value(Vector2 target, Vector2 position)
    {
        var output = (target - position).magnitude;
        return output;
    }
}
