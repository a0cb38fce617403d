/*
 * Shows a payback effect on the character when its level meets LevelRquiment. After
 * DelayTimeActiveEffect it spawns Effect at OffSetVector from the character and parents it there.
 * The effect is destroyed 0.1 seconds short of ActiveTimeForEffect. damagePayback and
 * targetPayback are not read here.
 */
using UnityEngine;
using MEC;
using System;

public class SuperPaybackSkillController : MonoBehaviour
{
    [Header("Setting")]
    public GameObject Effect;
    public Vector3 OffSetVector;
    public float MinLengthtoActive;
    public Vector3 OffsetNotActive;

    [Header("Sfx")]
    public AudioClip audioClip;
    [Range(0f,1f)]
    public float Volume = 0.6f;

    public float DelayPlaySfxSkill;

    public float DelayTimePaybackDamage;

    public float DelayTimeActiveEffect;

    public float ActiveTimeForEffect;

    [HideInInspector]
    public Character TargetPayback;
    

    [Header("Level Requiment To Unlock")]
    public IELevelRequiment LevelRquiment = IELevelRequiment.Level1;

    CoroutineHandle handleIdle;
    public void Active(KindOfEnemy kindOfEnemy, float damagePayback,Transform targetPayback)
    {
        // Both sides are cast to int, so a level below the required enum value returns before
        // anything is scheduled.
        if ((int)GetComponent<Character>().Data.EnemyLevel < (int)LevelRquiment)
            return;

        if (audioClip != null)
        {
            Timing.CallDelayed(DelayPlaySfxSkill, () =>
            {
            }, gameObject);
        }
        // Both switch branches spawn the effect the same way; Quaternion.Euler(0,0,0) equals
        // Quaternion.identity.
        if (Effect != null)
        {
            switch (kindOfEnemy)
            {
                case KindOfEnemy.Player:
                    try
                    {
                        // The try block surrounds only the scheduling call; the callback runs
                        // later, outside it.
                        Timing.CallDelayed(DelayTimeActiveEffect, () => {

                            var go = Instantiate(Effect, transform.position + OffSetVector, Quaternion.identity);
                            // Parenting with worldPositionStays true keeps the spawn spot, and the
                            // effect then follows the character.
                            go.transform.SetParent(transform, true);

                            // With ActiveTimeForEffect 2, the effect is destroyed 1.9 s after it
                            // spawns. This inner call is not tied to gameObject, so it still runs
                            // after the character is gone.
                            Timing.CallDelayed(ActiveTimeForEffect - 0.1f, () => {

                                Destroy(go);

                            });
                        });
                    }
                    catch (Exception)
                    {

                    }

                    break;

                default:

                    try
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () => {

                            var go = Instantiate(Effect, transform.position + OffSetVector, Quaternion.Euler(0, 0, 0));
                            go.transform.SetParent(transform, true);

                            Timing.CallDelayed(ActiveTimeForEffect - 0.1f, () => {

                                Destroy(go);

                            });
                        });
                    }
                    catch (Exception)
                    {

                    }

                  
                    break;
            }



        }
    }
    
}
