/*
 * Plays the open animation once on this object's Spine skeleton, then switches to the looping idle
 * animation when the open animation ends. Start must run before either Play call, because it
 * caches the skeleton.
 */
using Spine.Unity;
using UnityEngine;

public class ChestAnimationController : MonoBehaviour
{
	public string Idle = "Idle";
	public string OpenAniamtion = "animation2";
	public float TimeScale;
	public float TimeScaleIdle;

	SkeletonAnimation _skeleton;
	void Start()
	{
		_skeleton = GetComponent<SkeletonAnimation>();
	}
	public void PlayOpen(bool IsLoop = false)
	{
		_skeleton.loop = IsLoop;
		_skeleton.timeScale = TimeScale;
		_skeleton.AnimationName = OpenAniamtion;
		// The delay is the open animation's length as Gamemanager reports it, so idle starts just
		// as the open animation ends.
		MEC.Timing.CallDelayed(Singleton<Gamemanager>.Instance.GetDurationAnimation(OpenAniamtion, _skeleton), () => { PlayIdle(true); });

	}
	public void PlayIdle(bool IsLoop = true)
	{
		_skeleton.loop = IsLoop;
		_skeleton.timeScale = TimeScaleIdle;
		_skeleton.AnimationName = Idle;
	}
}
