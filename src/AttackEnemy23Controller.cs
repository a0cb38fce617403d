/*
 * Runs a chain-lightning attack. OnStartLightning picks a primary target plus up to a given number
 * of neighbours and aims the persistent bolt at the primary. ImpactDamage then damages and stuns
 * the primary and the first neighbour, spawning a second bolt between them, and OnEndLightning
 * removes both bolts. The chosen targets live in fields between calls, so OnStartLightning has to
 * run before ImpactDamage for the hit to land on the current targets.
 */
using System.Collections.Generic;
using System.Linq;
using DigitalRuby.ThunderAndLightning;
using com.ootii.Messages;
using UnityEngine;
using System;

public class AttackEnemy23Controller : AttackControllerCharacter
{
    public LightningBoltPrefabScript LightningPrefab;
    public LightningBoltPrefabScript LightningBolt;
    /// <summary>
    /// Chain bolt spawned by ImpactDamage and destroyed by OnEndLightning; it stays null until an
    /// impact finds at least one neighbour.
    /// </summary>
    LightningBoltPrefabScript ln;

    List<Transform> targetAffect = new List<Transform>();
    Transform targetDamage;
    public void OnStartLightning(AiEnemyController aiEnemy, int countNeargest)
    {
        (targetDamage, targetAffect) = GetTargetAttackAndNeargest(aiEnemy, countNeargest);
        if (targetDamage != null && LightningBolt != null)
        {
            LightningBolt.Destination = targetDamage.GetComponent<Character>().CharacterUI.endLightning.gameObject;
            LightningBolt.gameObject.SetActive(true);
        }
    }

    public void OnEndLightning()
    {
        if (ln != null)
        {
            Destroy(ln.gameObject);
        }
        try
        {
            LightningBolt?.gameObject.SetActive(false);
        }
        catch (Exception)
        {
        }
    }

    public override void ImpactDamage(AiEnemyController aiEnemy)
    {
        // Without a prior successful OnStartLightning there is no target, so the impact does
        // nothing.
        if(targetDamage == null) return;
        if (HasImpactEffect && ImpactPrefab != null)
        {
            var ImpactEffectMovable = targetDamage.GetComponent<ImpactEffectController>();
            ImpactEffectMovable.Initialize(ImpactPrefab);
            ImpactEffectMovable.Get(Vector3.zero);
        }
        // Only the first neighbour is hit, whatever countNeargest was, and it gets the same damage
        // message and one-second stun as the primary.
        if(targetAffect.Count > 0)
        {
            ln = Instantiate(LightningPrefab, Vector3.zero, Quaternion.identity);
            ln.Source = targetDamage.GetComponent<CharacterUI>().endLightning.gameObject; 
            ln.Destination = targetAffect[0].GetComponent<CharacterUI>().endLightning.gameObject;
            if (targetAffect[0] != null)
            {
                MessageDispatcher.SendMessage(gameObject, targetAffect[0].gameObject, EventID.OnDamage.ToString(), aiEnemy.Character, EnumMessageDelay.IMMEDIATE);
                targetAffect[0].GetComponent<CharacterEffectReceiver>().Stun(1f);
            }
        }
        MessageDispatcher.SendMessage(gameObject, targetDamage.gameObject, EventID.OnDamage.ToString(), aiEnemy.Character, EnumMessageDelay.IMMEDIATE);
        targetDamage.GetComponent<CharacterEffectReceiver>().Stun(1f);
    }

    public (Transform, List<Transform>) GetTargetAttackAndNeargest(AiEnemyController aiEnemy, int countNeargest)
    {
        List<Transform> selectedObjects = new List<Transform>();
        // Enemy-kind attackers order targets from largest x to smallest, Player-kind from smallest
        // to largest, with ties broken by GenID; any other kind yields no targets.
        switch (aiEnemy.Character.Data.KindOfEnemy)
        {

            case KindOfEnemy.Enemy:
                selectedObjects = aiEnemy.MultipleTargets.Select(thing => thing).OrderByDescending(x => x.position.x).ThenBy(y => y.GetComponent<Character>().GenID).ToList();
                
                if (selectedObjects.Count == 0)
                {
                    return (null, null);
                }
                break;
            case KindOfEnemy.Player:
                selectedObjects = aiEnemy.MultipleTargets.Select(thing => thing).OrderBy(x => x.position.x).ThenBy(y => y.GetComponent<Character>().GenID).ToList();
                if (selectedObjects.Count == 0)
                {
                    return (null, null);
                }
                break;
            default:
                return (null, null);
        }
        // The neighbour count is clamped to the targets left after the primary: with 4 targets and
        // countNeargest 2 the range is items 1 to 2, with countNeargest 5 it is items 1 to 3, and
        // with a single target it is empty.
        return (selectedObjects.First(), selectedObjects.GetRange(1, countNeargest <= (selectedObjects.Count - 1) ? countNeargest : (selectedObjects.Count - 1)));
    }
}
