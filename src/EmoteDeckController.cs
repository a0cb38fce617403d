/*
 * Drives the fixed deck row of skeleton emote slots. Init collects the EmoteButtonDeckController
 * children already placed under the root and creates none. Initialization fills the first slots
 * from the saved deck and blanks the rest. Unlike the base class, SetUp toggles only the icon, so
 * an empty slot stays visible and shows the empty-slot sprite.
 */
using UnityEngine;

public class EmoteDeckController : EmoteController
{
    private bool isUpdateEmoteDeck;

    public bool IsUpdateEmoteDeck
    {
        get
        {
            return isUpdateEmoteDeck;
        }

        set
        {
            isUpdateEmoteDeck = value;
        }
    }

    public override void Init()
    {
        // Unlike the base Init, this runs on every call, so Count always matches the current
        // children.
        EmoteButtons = RootFindEmoteController.GetComponentsInChildren<EmoteButtonDeckController>();
        Count = EmoteButtons.Length;
    }

    public override void Initialization()
    {
        Init();
        var datas = UserDatabaseController.GetEmoteDeck();
        // Exactly eight slots are written, so the root must hold at least eight deck buttons. With
        // three deck entries, for example, slots 0 to 2 are filled and slots 3 to 7 are blanked.
        for (int i = 0; i < 8; i++)
        {
            if (i < datas.Count)
            {
                SetUp(i, datas[i].emotionId, datas[i].packId, Singleton<CharacterAssets>.Instance.EmoteSkeletonData.GetSkeletonDataWithIdEnemy(datas[i].emotionId), false);
            }
            else
            {
                SetUp(i, -1, -1, null, false, false);
            }
        }
    }

    public override void SetUp(int index, int emoteId, int emotePackId, UnityEngine.Object icon, bool isLock, bool active = true)
    {
        (this.EmoteButtons[index] as EmoteButtonDeckController).Icon.gameObject.SetActive(active);
        // Blank slots keep their button active and only switch the frame to the empty sprite;
        // their stored ids are not rewritten.
        if (!active)
        {
            EmoteButtons[index].SlotImage.sprite = Singleton<GuiMenuController>.Instance.EmoteUI.SlotEmoteEmpty;
            return;
        }
        EmoteButtons[index].SlotImage.sprite = Singleton<GuiMenuController>.Instance.EmoteUI.SlotEmoteAvaiable;
        // The isLock argument is ignored, and InitEmoteSkeleton always leaves deck slots unlocked.
        UpdateData(index, emoteId, emotePackId, icon, false);
    }

    public override void UpdateData(int index, int emoteId, int emotePackId, UnityEngine.Object icon, bool isLock)
    {
        // The icon must be a SkeletonDataAsset; anything else becomes null through the as cast.
        this.EmoteButtons[index].InitEmoteSkeleton(emoteId, emotePackId, icon as Spine.Unity.SkeletonDataAsset);
    }

    public override void UpdateEmoteCard(int emoteId, int emotePackId, UnityEngine.Object icon, bool isLock)
    {
        for (int i = 0; i < EmoteButtons.Length; i++)
        {
            if (EmoteButtons[i].EmoteId == emoteId)
            {
                EmoteButtons[i].InitEmoteSkeleton(emoteId, emotePackId, icon as Spine.Unity.SkeletonDataAsset);
                break;
            }
        }
    }
}
