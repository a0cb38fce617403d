/*
 * On a 2D trigger entry, this decides whether the touched collider should get an OnDamage message
 * from the owning Character, then plays a hit sound and shows an impact effect. Colliders tagged
 * "Spell" and colliders of the same enemy kind are ignored. A single-target attacker hits only
 * once, and only the first of its AI controller's MultipleTargets unless skipCheckTarget is set.
 * ResetIsAttackedValue clears these once-only flags.
 */
using UnityEngine;
using com.ootii.Messages;
using NaughtyAttributes;
using ELRERIA;

public class DamageOnTouch : MonoBehaviour
{
    public Character Character;

    [Header("Effect Hit")]
    public bool IsEffectHit;

    [ShowIf("IsEffectHit")]
    public ImpactEffect ImpactPrefab;

    //Audio
    [Header("Audio Hit")]
    public bool IsAudioHit;

    [ShowIf("IsAudioHit")]
    public AudioSEStruct Audio;

    [Space]
    public bool IsActiveObjectDiffirentBullet = false;

    #region Property
    private bool isAttacked = false;
    public bool IsAttacked
    {
        get
        {
            return isAttacked;
        }
        set
        {
            isAttacked = value;
        }
    }

    protected bool isPlayAudioHit;
    public bool IsPlayAudioHit
    {
        get
        {
            return isPlayAudioHit;
        }
        set
        {
            isPlayAudioHit = value;
        }
    }

    [Tooltip("true if want skip check dame to enemy diffect target in aicontroller")]
    [SerializeField] private bool skipCheckTarget = false;
    #endregion

    void Start()
    {
        IsAttacked = false;
        // Cached once at start. Colliding and ActiveImpactEffect use the flag on this controller
        // to decide when an impact effect is shown.
        impactEffectCharacter = Character?.GetComponent<ImpactEffectController>();
    }

    #region Check Collider
    public virtual void OnTriggerStay2D(Collider2D collider)
    {

    }

    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Spell")
            return;

        Colliding(collider);
    }
    #endregion

    #region Function Helper
    private ImpactEffectController impactEffectCharacter;

    protected virtual void Colliding(Collider2D collider)
    {
        if (Character != null)
        {
            // If the collider has no Character, kind is null, so it never matches the attacker's
            // kind and the hit goes ahead.
            var kind = collider.GetComponent<Character>()?.Data.KindOfEnemy;
            if(kind == Character.Data.KindOfEnemy)
            {
                return;
            }
            
            if (Character.Data.IsAttackMultiTarget)
            {

                // Clearing the flag on every contact lets ActiveImpactEffect show an effect for
                // each target a multi-target attacker touches.
                impactEffectCharacter.IsDisplayEffectHit = false;

                GetAttack(collider);
            }
            else
            {
                if (IsAttacked == false)
                {
                    // If skipCheckTarget is false, touching anything other than MultipleTargets[0]
                    // returns early, with no damage, sound or effect.
                    if (collider.gameObject.transform == Character.GetComponent<AiEnemyController>().MultipleTargets[0] || skipCheckTarget)
                    {
                        GetAttack(collider);
                        // This stays true until ResetIsAttackedValue runs, so later contacts
                        // return early.
                        IsAttacked = true;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        else
        {
            GetAttack(collider);
        }

        ActiveSoundEffect(collider);
        ActiveImpactEffect(collider);
    }

    public void ActiveSoundEffect(Collider2D collider)
    {
        if (!IsPlayAudioHit)
        {
            // The flag is set even when no sound plays, so only one attempt is made per reset.
            IsPlayAudioHit = true;
            if (IsActiveObjectDiffirentBullet || GetComponent<BulletIdentifier>())
            {

                SoundManager.Instance.PlaySoundEffect(Audio.Name, Audio.Volume, Audio.TimeDelay);
            }
        }
    }

    public void ActiveImpactEffect(Collider2D collider)
    {
        if (!impactEffectCharacter.IsDisplayEffectHit)
        {
            // A single-target attack shows one effect until something clears this flag on the
            // Character's controller.
            impactEffectCharacter.IsDisplayEffectHit = true;

            if (ImpactPrefab != null)
            {
                var impact = collider.GetComponent<ImpactEffectController>();
                impact?.Initialize(ImpactPrefab);
                impact?.Get(transform.position, true);
            }
        }

    }
    protected virtual void GetAttack(Collider2D collider)
    {
        // The Character is the sender, the touched object is the receiver, and the Character is
        // also passed as the message data.
        MessageDispatcher.SendMessage(Character.gameObject, collider.gameObject, EventID.OnDamage.ToString(), Character, EnumMessageDelay.IMMEDIATE);

        if (GetComponent<BulletIdentifier>() && collider.GetComponent<Character>()?.Data.KindOfEnemy != Character.Data.KindOfEnemy)
        {
            Destroy(gameObject);
        }
    }

    public void ResetIsAttackedValue()
    {
        // Call this before a new attack so the hit and audio checks allow another hit.
        IsAttacked = false;
        IsPlayAudioHit = false;
    }
    #endregion
}
