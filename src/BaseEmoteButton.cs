/*
 * Holds the identity and lock state shared by every emote slot button. Subclasses override the
 * init methods to apply the visual icon, and TaskOnClick to react to presses. Controllers fill a
 * button through InitEmote when the icon is a sprite, or through InitEmoteSkeleton when it is a
 * Spine skeleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseEmoteButton : MonoBehaviour
{
    private int emoteId;
    private int emotePackId;

    [SerializeField]
    private Image slotImage;

    private bool isEmoteLocked;

    public int EmoteId
    {
        get
        {
            return emoteId;
        }

        set
        {
            emoteId = value;
        }
    }

    public int EmotePackId
    {
        get
        {
            return emotePackId;
        }

        set
        {
            emotePackId = value;
        }
    }

    public Image SlotImage
    {
        get
        {
            return slotImage;
        }

        set
        {
            slotImage = value;
        }
    }

    public bool IsEmoteLocked
    {
        get
        {
            return isEmoteLocked;
        }

        set
        {
            isEmoteLocked = value;
        }
    }

    /// <summary>
    /// Stores only the ids and the lock state. The icon argument is ignored here, and overriding
    /// subclasses apply it.
    /// </summary>
    public virtual void InitEmote(int emoteId, int emotePackId, bool isEmoteLocked, Sprite icon)
    {
        this.EmoteId = emoteId;
        this.EmotePackId = emotePackId;
        this.IsEmoteLocked = isEmoteLocked;
    }

    /// <summary>
    /// Skeleton slots are always marked unlocked, whatever their earlier state was.
    /// </summary>
    public virtual void InitEmoteSkeleton(int emoteId, int emotePackId, Spine.Unity.SkeletonDataAsset icon)
    {
        this.EmoteId = emoteId;
        this.EmotePackId = emotePackId;
        this.IsEmoteLocked = false;
    }

    /// <summary>
    /// Does nothing by default, so a plain button ignores clicks unless a subclass overrides this.
    /// </summary>
    public virtual void TaskOnClick()
    {
    }
}
