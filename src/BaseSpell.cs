/*
 * Base behaviour for a character's spell component. Active looks up sibling AnimationController,
 * Character and SpineEventHandler components and subscribes to the handler's start-dead, damage
 * and end-dead actions. GetTargetes fills a list with opposing transforms in horizontal range, and
 * OnDamage sends each a damage message. When end-dead fires, the object is returned to its pool or
 * destroyed, and OnDisable removes the subscriptions. Active must run before these events can
 * reach the component, and before DeSpawnCollection reads character.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using UnityEngine;

public class BaseSpell : CharaterAbility
{
    protected float CoefficientScale = 4;
    private AnimationController animationCharacter;
    protected Character character;
    public List<Transform> multipleTargets = new List<Transform>();

    protected List<Transform> MultipleTargets
    {
        get { return multipleTargets; }
        set { multipleTargets = value; }
    }

    public AnimationController AnimationCharacter
    {
        get => animationCharacter;
        set => animationCharacter = value;
    }

    private SpineEventHandler characterEventHandle;
    public SpineEventHandler CharacterEventHandle
    {
        get => characterEventHandle;
        set => characterEventHandle = value;
    }
    
    /// <summary>
    /// Each call re-reads the components and adds the handlers again, so calling it twice on one
    /// object makes each event run its handler twice.
    /// </summary>
    public virtual void Active(KindOfEnemy kindOfEnemy,Vector2 point)
    {   
        AnimationCharacter = GetComponent<AnimationController>();
        character = GetComponent<Character>();
        CharacterEventHandle = GetComponent<SpineEventHandler>();
        if (CharacterEventHandle != null)
        {
            CharacterEventHandle.ActionStartDead+=OnStartDead;
            CharacterEventHandle.ActionDamage+=OnDamage;
            CharacterEventHandle.ActionEndDead+=OnEndDead;
        }
    }
    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
    } 
    /// <summary>
    /// Clears the list first, so it holds only this query's results. Enemy casters search player
    /// positions and player casters search enemy positions. Any other kind leaves the list empty.
    /// </summary>
    protected void GetTargetes(List<Transform> targets,IECharacterLand[] characterTargetAttacks,KindOfEnemy kindOfEnemy,float rangeAttack)
    {
        targets.Clear();
        if (kindOfEnemy == KindOfEnemy.Enemy)
        {
            foreach (var characterTarget in characterTargetAttacks)
            {
                foreach (var item in Gamemanager.Instance.PlayerDataPosition[characterTarget])
                {
                    // Range is inclusive and checks x only: with this x at 5 and range 2,
                    // transforms from x 3 to 7 qualify whatever their y. A transform already in
                    // targets is skipped.
                    if (!item.ExistInList(targets) && item.position.x>=transform.position.x-rangeAttack && item.position.x<=transform.position.x+rangeAttack)
                    {
                        targets.Add(item);

                    }
                }
            }
        }else if (kindOfEnemy == KindOfEnemy.Player)
        {
            foreach (var characterTarget in characterTargetAttacks)
            {
                foreach (var item in Gamemanager.Instance.EnemyDataPosition[characterTarget])
                {
                    if (!item.ExistInList(targets) && item.position.x>=transform.position.x-rangeAttack && item.position.x<=transform.position.x+rangeAttack)
                    {
                        targets.Add(item);

                    }
                }
            }
        }
    }
    /// <summary>
    /// Pooled despawn happens only when a LeanIdentifiExecutable is present with IsCollectDespawn
    /// set; every other case destroys the object.
    /// </summary>
    protected virtual void DeSpawnCollection()
    {
        LeanIdentifiExecutable Identify = this.GetComponent<LeanIdentifiExecutable>();
        if (Identify)
        {
            if(Identify.IsCollectDespawn)
            {
                if (character.Data.KindOfEnemy == KindOfEnemy.Enemy)
                {
                    GuiLevelController.Instance.poolEnemyGameplanExe.
                        GetPoolExecutable((int)character.Data.IdEnemy,"Enemy").DespawnPrefab(Identify.Identifi);
                }else
                {
                    GuiLevelController.Instance.poolPlayerExe.GetPoolExecutable(
                        (int) character.Data.IdEnemy, "Enemy").DespawnPrefab(Identify.Identifi);
                }
                
            }else Destroy(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public virtual void OnStartDead()
    {
      
    }
    
    public virtual void OnDamage()
    {
        // Iterates a copy, so the list can change while messages are sent without breaking the
        // loop.
        foreach (var character in MultipleTargets.ToArray())
        {
            MessageDispatcher.SendMessage(gameObject,character.gameObject, EventID.OnDamage.ToString(), this.character, 
                EnumMessageDelay.IMMEDIATE);
        }
    }

    public virtual void OnEndDead()
    {
        if (this.gameObject != null)
        {
            DeSpawnCollection();   
        }
    }

    protected virtual void OnDisable()
    {
        // The null-conditional covers a handler that was never found or Active never having run.
        // Re-enabling does not subscribe again unless Active is called.
        if (CharacterEventHandle?.ActionStartDead != null)
        { 
            CharacterEventHandle.ActionStartDead-=OnStartDead;
        }

        if (CharacterEventHandle?.ActionDamage != null)
        {
            CharacterEventHandle.ActionDamage-=OnDamage;
        }

        if (CharacterEventHandle?.ActionEndDead != null)
        {
            CharacterEventHandle.ActionEndDead-=OnEndDead;
        }
    }
}
