/*
 * Builds and fills the grid of sprite emote buttons for emotes the user has found but has not
 * placed in the deck. Init creates one button per such emote under RootFindEmoteController and
 * then refreshes the layouts; a static flag means it does this only while the flag is unset.
 * Initialization then walks the found emotes, skips those in the deck and gives each remaining
 * emote to the next button in order. SetUp, UpdateData and UpdateEmoteCard are virtual so that
 * EmoteDeckController can use skeleton icons instead.
 */
using System;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EmoteController : MonoBehaviour
{
    public bool IsEmoteDeck;

    /// <summary>
    /// ShowIf displays this prefab field in the inspector only while IsEmoteDeck is false, because
    /// HasEmoteDeck returns the inverse of that flag.
    /// </summary>
    [ShowIf(nameof(HasEmoteDeck))]
    public EmoteButtonController EmotePrefabs;

    private BaseEmoteButton[] emoteButtons;

    [SerializeField]
    private RectTransform rootFindEmoteController;

    private int count;

    public BaseEmoteButton[] EmoteButtons
    {
        get
        {
            return emoteButtons;
        }

        set
        {
            emoteButtons = value;
        }
    }

    public RectTransform RootFindEmoteController
    {
        get
        {
            return rootFindEmoteController;
        }

        set
        {
            rootFindEmoteController = value;
        }
    }

    public int Count
    {
        get
        {
            return count;
        }

        set
        {
            count = value;
        }
    }

    protected bool HasEmoteDeck()
    {
        return !IsEmoteDeck;
    }

    protected virtual void Awake()
    {
        Init();
    }

    public virtual void Init()
    {
        // The flag is set first, so this block runs once and later calls keep the existing buttons
        // until something clears StaticDatagame.IsFetchEmote.
        if (!StaticDatagame.IsFetchEmote)
        {
            StaticDatagame.IsFetchEmote = true;
            // Old children are removed before new buttons are added, so the grid holds exactly
            // Count buttons.
            UltiGenerics.RemoveChildOfTransform(RootFindEmoteController);
            this.Count = UserDatabaseController.GetNumberEmoteFoundNotExistInEmoteDeck();
            EmoteButtons = new EmoteButtonController[this.Count];
            for (int i = 0; i < this.Count; i++)
            {
                this.EmoteButtons[i] = Instantiate(EmotePrefabs, Vector3.zero, Quaternion.identity);
                EmoteButtons[i].transform.SetParent(RootFindEmoteController, false);
            }
            Singleton<GuiMenuController>.Instance.EmoteUI.GridRefresh.Refresh();
            Singleton<GuiMenuController>.Instance.EmoteUI.RootRefresh.Refresh();
        }
    }

    public virtual void Initialization()
    {
        Init();
        List<EmoteData> dataEmoteFoundNotExistInEmoteDeck = UserDatabaseController.GetEmoteFounds();
        int countEmote = 0;

        // Buttons are filled in order, so the number of found emotes outside the deck must not
        // exceed the Count that Init read from the database.
        foreach (var item in dataEmoteFoundNotExistInEmoteDeck)
        {
            if (UserDatabaseController.IsEmoteInDeck(item.emotionId))
                continue;
            // The sprite index is the emote id minus one.
            EmoteButtons[countEmote].InitEmote(item.emotionId, item.packId, false, Singleton<CharacterAssets>.Instance.EmoteSpriteData.Data[item.emotionId - 1]);
            countEmote++;
        }
    }

    public virtual void SetUp(int index, int emoteId, int emotePackId, UnityEngine.Object icon, bool isLock, bool active = true)
    {
        // A button set inactive is only hidden and keeps its old ids, because UpdateData is
        // skipped.
        this.EmoteButtons[index].gameObject.SetActive(active);
        if (!active)
        {
            return;
        }
        UpdateData(index, emoteId, emotePackId, icon, isLock);
    }

    public virtual void UpdateData(int index, int emoteId, int emotePackId, UnityEngine.Object icon, bool isLock)
    {
        // An icon that is not a Sprite becomes null through the as cast.
        this.EmoteButtons[index].InitEmote(emoteId, emotePackId, isLock, icon as Sprite);
    }

    public virtual void UpdateEmoteCard(int emoteId, int emotePackId, UnityEngine.Object icon, bool isLock)
    {
        // Only the first button with a matching id is updated. If no button matches, nothing
        // changes.
        for (int i = 0; i < EmoteButtons.Length; i++)
        {
            if (EmoteButtons[i].EmoteId == emoteId)
            {
                EmoteButtons[i].InitEmote(emoteId, emotePackId, isLock, icon as Sprite);
                break;
            }
        }
    }
}
