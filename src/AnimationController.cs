/*
 * Drives the animations of a Spine skeleton on a Unity object. On Awake it caches each animation's
 * name and its duration scaled by the skeleton's time scale, in two parallel arrays that share the
 * skeleton data's animation order. Clips are played by setting the skeleton's loop flag and then
 * its animation name. The chained overloads use MEC's Timing.CallDelayed with the cached durations
 * to switch to follow-up clips, so those durations must be current when a chain starts.
 */
using System;
using MEC;
using UnityEngine;
using Spine;

public class AnimationController:MonoBehaviour
{
    public float[] AnimationDuration;
    public string[] AnimationName;
    private Spine.Unity.SkeletonAnimation skeletonAnimation;
	protected int _length;
	
	public Spine.Unity.SkeletonAnimation SkeletonCharacter {
		get {
			return skeletonAnimation;
		}
        set 
        {
            skeletonAnimation=value;
        }
	}

	[HideInInspector] public string AttackName = "Attack";
	[HideInInspector] public string IdleName    = "Idle";
	[HideInInspector] public string MoveName    = "Move";
	[HideInInspector] public string DeadName    = "Dead";
	[HideInInspector] public string SpawnName    = "Spawn";
	[HideInInspector] public string SummonName    = "Summon";
	[HideInInspector] public string SkillName    = "Skill";



    public bool IsMixGroupAnimationMove;

    void Awake()
	{ 
		InitAnimation();
		
	}
	public void InitAnimation()
	{
		SkeletonCharacter =  gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
		// _length bounds every loop over the two arrays and is set only here, so
		// UpdateAnimationDuration and the lookups depend on InitAnimation having run first.
		_length = SkeletonCharacter.skeletonDataAsset.GetSkeletonData(true).Animations.Items.Length;
		AnimationDuration = new float[_length];
		AnimationName = new string[_length];
		for(int i = 0; i < _length; i++)
        {
			// Dividing by timeScale gives the duration in real time: a 2-second clip at timeScale
			// 0.5 caches 4.
			AnimationDuration[i] = SkeletonCharacter.skeletonDataAsset.GetSkeletonData(true).Animations.Items[i].Duration/SkeletonCharacter.timeScale ;
			AnimationName[i] = SkeletonCharacter.skeletonDataAsset.GetSkeletonData(true).Animations.Items[i].Name;
        }
	}
		
	/// <summary>
	/// Recomputes the cached durations after timeScale changes. The three-argument
	/// PlayAnimationWithName changes timeScale without calling this.
	/// </summary>
	public virtual void UpdateAnimationDuration()
	{
		for(int i = 0; i < _length; i++)
        {
			AnimationDuration[i] = SkeletonCharacter.skeletonDataAsset.GetSkeletonData(true).Animations.Items[i].Duration/SkeletonCharacter.timeScale ;
			AnimationName[i] = SkeletonCharacter.skeletonDataAsset.GetSkeletonData(true).Animations.Items[i].Name;
        }
	}

    public virtual void PlayAttack()
    {
        IsLoop(false);
        SkeletonCharacter.AnimationName = AttackName;
    }

    public virtual void PlaySummon()
    {
        IsLoop(false);
        SkeletonCharacter.AnimationName = SummonName;
    }
    public virtual void PlayIdle()
    {
        // Idle is played only when the skeleton has a clip with IdleName. The other Play methods
        // set the name without this check.
        if(CheckExistAniamtion(IdleName))
        {
        IsLoop(true);
        SkeletonCharacter.AnimationName = IdleName;
        }
    }


    public virtual void PlayMove()
    {
        if(IsMixGroupAnimationMove)
        {
           // Sets the clip directly on track 0 with looping and starts it part way through, at the
           // cached duration times the Character's delayMoveAnimRate: a 1.2-second clip with a
           // rate of 0.5 starts at 0.6 seconds. This needs a Character component on the same
           // object, and it leaves the skeleton's loop field untouched.
           SkeletonCharacter.AnimationState.SetAnimation (  0, MoveName, true).TrackTime = (this.GetDurationAnimation(MoveName))* gameObject.GetComponent<Character>().delayMoveAnimRate;
        }
        else
        {
        IsLoop(true);
        SkeletonCharacter.AnimationName = MoveName;
        }
    }

    public virtual void PlayDeath(bool isLoop = true)
    {
        IsLoop(isLoop);
        SkeletonCharacter.AnimationName = DeadName;
    }

    private void IsLoop(bool isLoop)
    {
        SkeletonCharacter.loop = isLoop;
    }

    public void PlayAnimationWithName(string nameAnim)
    {
        SkeletonCharacter.AnimationName = nameAnim;
    }
    public void PlayAnimationWithName(string nameAnim, bool isLoop)
    {
        IsLoop(isLoop);
        PlayAnimationWithName(nameAnim);
    }

    public void PlayAnimationWithName(string nameAnim, bool isLoop,float timeScale)
    {
        IsLoop(isLoop);
         SkeletonCharacter.timeScale = timeScale;
        PlayAnimationWithName(nameAnim);
    }

    public CoroutineHandle PlayAnimationWithName(string _nameAnim, bool _isLoop, string _nextAnimation, bool _nextIsLoop)
    {
        IsLoop(_isLoop);
        SkeletonCharacter.AnimationName = _nameAnim;
        // The switch waits for the first clip's cached duration. A name missing from the cache
        // gives a delay of 0.
        return Timing.CallDelayed(GetDurationAnimation(_nameAnim), () =>
        {
             IsLoop(_nextIsLoop);
            SkeletonCharacter.AnimationName = _nextAnimation;
        });
    }
    public CoroutineHandle PlayAnimationWithName(string _nameAnim, bool _isLoop, string _nextAnimation, bool _nextIsLoop, string _nextAnimation2, bool _nextIsLoop2)
    {
        IsLoop(_isLoop);
        SkeletonCharacter.AnimationName = _nameAnim;
        // Only the outer delay's handle is returned. The inner delay for the third clip is created
        // inside the callback, so killing the returned handle after the second clip has started
        // does not stop the third.
        CoroutineHandle chserver =Timing.CallDelayed(GetDurationAnimation(_nameAnim), () =>
        {
             IsLoop(_nextIsLoop);
            SkeletonCharacter.AnimationName = _nextAnimation;
            Timing.CallDelayed(GetDurationAnimation( _nextAnimation), () =>
            {
                IsLoop(_nextIsLoop2);
                SkeletonCharacter.AnimationName = _nextAnimation2;
            });
            
        });
        return chserver;
    }
    public bool CheckExistAniamtion(string nameAnimation)
    {
        for (int i = 0; i < _length; i++)
        {
            if (AnimationName[i] == nameAnimation)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A linear search that returns the first match, or 0 when the name is not cached.
    /// </summary>
    public float GetDurationAnimation(string animationName)
    {
        for (int i = 0; i < _length; i++)
        {
            if (AnimationName[i] == animationName)
            {
                return AnimationDuration[i];
            }
        }
        return 0;
    }


    public void PlayAnimationWithNameInArrayAnimationName()
    {
        // The integer overload of Range excludes its upper bound, so the index runs from 0 to
        // Length minus 1.
        int random = UnityEngine.Random.Range(0, AnimationName.Length);
        PlayAnimationWithName(AnimationName[random]);
    }



}
