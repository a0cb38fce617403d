/*
 * Deck slot button that shows its emote as a Spine skeleton. When a filled slot is clicked, it
 * plays the emote's sound and animation once and ignores further clicks until the animation's
 * duration has passed.
 */
using MEC;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ELRERIA;

public class EmoteButtonDeckController : BaseEmoteButton
{
    [SerializeField]
    private SkeletonAnimation icon;
    private bool isPlaySound;
    private string nameSkeleton = "animation";

    public SkeletonAnimation Icon
    {
        get
        {
            return icon;
        }

        set
        {
            icon = value;
        }
    }

    public override void InitEmoteSkeleton(int emoteId, int emotePackId, SkeletonDataAsset icon)
    {
        base.InitEmoteSkeleton(emoteId, emotePackId, icon);
        this.Icon.skeletonDataAsset = icon;
        // Initialize(true) rebuilds the skeleton so that the newly assigned data asset takes
        // effect.
        this.Icon.Initialize(true);
    }

    public override void TaskOnClick()
    {
        // A hidden icon marks an empty slot, so the click is ignored.
        if (this.icon.gameObject.activeSelf)
        {
            if (isPlaySound)
                return;
            isPlaySound = true;
            // The sound entry index is the emote id minus one; for example, id 3 reads entry 2.
            var dataSound = Singleton<CharacterAssets>.Instance.AudioData.Data[EmoteId - 1];
            Singleton<SoundManager>.Instance.PlaySoundEffect(dataSound.Name, dataSound.Volume, dataSound.TimeDelay);
            this.icon.AnimationName = nameSkeleton;
            // After the animation's duration, the flag is cleared and the animation is removed, so
            // the next click can play again. The delayed call is tied to this button's GameObject.
            Timing.CallDelayed(Singleton<Gamemanager>.Instance.GetDurationAnimation(nameSkeleton, this.icon), () =>
            {
                isPlaySound = false;
                this.icon.AnimationName = null;
            }
            , this.gameObject);
        }
    }
}
