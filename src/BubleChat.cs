using ELRERIA;
using MEC;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The speech bubble over a tower that shows the emotes its side sends, for ShowTime seconds.
/// </summary>
public class BubleChat : MonoBehaviour
{
    public GameObject Bubble;
    public SkeletonAnimation EmoteSkeleton;
    public float ShowTime = 2.5f;

    /// <summary>The clip every emote skeleton plays.</summary>
    private const string EmoteAnimation = "animation";
    private CoroutineHandle hideHandle;

    public void PlaySoundEmote(int emoteId)
    {
        // The emote sound table is indexed by emote id - 1.
        var sound = Singleton<CharacterAssets>.Instance.AudioData.Data[emoteId - 1];
        Singleton<SoundManager>.Instance.PlaySoundEffect(sound.Name, sound.Volume, sound.TimeDelay);
    }

    /// <summary>
    /// Shows emote emoteId. Emotes are looked up by id alone, as the emote deck does, so the pack
    /// does not change what is shown.
    /// </summary>
    public void ShowMessage(int packId, int emoteId)
    {
        // an emote roll of the tower's third kind is sent with emote 0: nothing to show
        if (emoteId < 1) return;
        EmoteSkeleton.skeletonDataAsset = Singleton<CharacterAssets>.Instance.EmoteSkeletonData.GetSkeletonDataWithIdEnemy(emoteId);
        EmoteSkeleton.Initialize(true);
        EmoteSkeleton.loop = true;
        EmoteSkeleton.AnimationName = EmoteAnimation;
        Bubble.SetActive(true);

        // A new emote restarts the time the bubble stays up.
        Timing.KillCoroutines(hideHandle);
        hideHandle = Timing.CallDelayed(ShowTime, () => Bubble.SetActive(false), gameObject);
    }
}
