/*
 * Sprite-based emote button: after the base class stores the ids and lock state, it shows the
 * given sprite on its Icon image.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmoteButtonController : BaseEmoteButton
{
    [SerializeField]
    private Image icon;

    public Image Icon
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

    public override void InitEmote(int emoteId, int emotePackId, bool isEmoteLocked, Sprite icon)
    {
        base.InitEmote(emoteId, emotePackId, isEmoteLocked, icon);

        this.Icon.sprite = icon;
    }
}
