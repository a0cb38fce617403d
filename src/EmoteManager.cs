/*
 * Coordinates the emote screen. It owns the deck, collection and not-found controllers and
 * refreshes all three through UpdateEmote. SetupSwapUseEmote starts a swap mode: it hides the
 * scroll view, shows the chosen emote in EmoteToMove, and makes each filled deck slot rotate and
 * listen for a click. SwapCard exchanges the clicked slot's emote with the chosen one in the deck
 * row, in the saved deck and in the collection grid. CancleSwapEmote then ends the mode and
 * restores the scroll view.
 */
using Minevik;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class EmoteManager : MonoBehaviour
{
    public EmoteDeckController EmoteDeckController;
    public EmoteController EmoteCollectionController;
    public EmoteNotFoundController EmoteNotFoundController;
    public EmoteButtonController EmoteSelect;
    public EmoteButtonController EmoteToMove;
    public ScrollRectEx ScrollEx;
    public ScrollRectTweener ScrollTweener;
    public Transform TargetRight;
    public Transform TargetLeft;
    public Sprite SlotEmoteAvaiable;
    public Sprite SlotEmoteEmpty;
    private bool doneSnapScollCard = true;

    public RefreshLayout RootRefresh;
    public RefreshLayout GridRefresh;
    public bool DoneSnapScollCard
    {
        get
        {
            return doneSnapScollCard;
        }

        set
        {
            doneSnapScollCard = value;
        }
    }

    public void UpdateEmote()
    {
        EmoteCollectionController.Initialization();
        EmoteNotFoundController.Initialization();
        EmoteDeckController.Initialization();
    }

    public void SetupSwapUseEmote(int emoteId, int emotePackId, Sprite icon)
    {
        ScrollEx.viewport.gameObject.SetActive(false);
        ScrollEx.horizontalScrollbar.gameObject.SetActive(false);
        Singleton<GuiMenuController>.Instance.CardUI.Title.SetTerm(StaticDatagame.KeyEmoteReplaced);
        EmoteToMove.InitEmote(emoteId, emotePackId, false, icon);
        EmoteToMove.gameObject.SetActive(true);

        int countEmoteDeck = UserDatabaseController.GetEmoteDeck().Count;
        // Only slots holding deck entries are armed, because the deck fills its slots from index
        // 0.
        for (int i = 0; i < countEmoteDeck; i++)
        {
            var selectEmote = EmoteDeckController.EmoteButtons[i].GetComponent<SelectEmoteController>();
            selectEmote.CreateSequenceRotate(Vector3.forward, 0.2f, 1, 0, Ease.OutQuad, null, null);

            // The handler is appended here, and CancleSwapEmote resets TaskClick to null, which
            // removes every handler added in this loop.
            selectEmote.TaskClick += () => { SwapCard(selectEmote); };
        }
    }

    void SwapCard(SelectEmoteController selectEmote)
    {
        // The slot's current emote is read before SetUp overwrites it, so that it can move into
        // the collection.
        int emoteBefore = selectEmote.EmoteButton.EmoteId;
        int emotePackBefore = selectEmote.EmoteButton.EmotePackId;
        // The exchange is skipped when the slot's id is -1, but the swap mode still ends below.
        if (selectEmote.EmoteButton.EmoteId != -1)
        {
            // The deck position comes from the saved deck, looked up by emote id, not from the
            // button's place in the row.
            var indexEmote = UserDatabaseController.GetIndexEmoteInDeck(selectEmote.EmoteButton.EmoteId);
            EmoteDeckController.SetUp(indexEmote, EmoteToMove.EmoteId, EmoteToMove.EmotePackId, Singleton<CharacterAssets>.Instance.EmoteSkeletonData.GetSkeletonDataWithIdEnemy(EmoteToMove.EmoteId), false);

            //Update and save deck
            UserDatabaseController.UpdateEmoteDeck(indexEmote, EmoteToMove.EmoteId);

            //Update collection
            int indexEmoteCollectionFind = 0;
            // Finds the collection button that currently shows the incoming emote; that button
            // then takes the displaced emote. Index 0 is used when no button matches.
            for (int i = 0; i < EmoteCollectionController.EmoteButtons.Length; i++)
            {
                if (EmoteCollectionController.EmoteButtons[i].EmoteId == EmoteToMove.EmoteId)
                {
                    indexEmoteCollectionFind = i;
                    break;
                }
            }
            // For example, moving emote 5 into a slot holding emote 2 sets the collection button
            // that showed emote 5 to emote 2, using sprite entry 1.
            EmoteCollectionController.UpdateData(indexEmoteCollectionFind, emoteBefore, emotePackBefore, Singleton<CharacterAssets>.Instance.EmoteSpriteData.Data[emoteBefore - 1], false);

            EmoteDeckController.IsUpdateEmoteDeck = true;
        }

        CancleSwapEmote();
        EmoteToMove.gameObject.SetActive(false);
    }

    public void CancleSwapEmote()
    {
        int countEmoteDeck = UserDatabaseController.GetEmoteDeck().Count;
        for (int i = 0; i < countEmoteDeck; i++)
        {
            var selectEmote = EmoteDeckController.EmoteButtons[i].GetComponent<SelectEmoteController>();
            // Calls the rotation sequence's onComplete callback directly to end the rotation, then
            // clears the slot's click handlers.
            selectEmote.sequencePunchRotate.onComplete();
            selectEmote.TaskClick = null;
        }
        ActiveScroll();
    }

    public void ActiveScroll()
    {
        ScrollEx.viewport.gameObject.SetActive(true);
        ScrollEx.horizontalScrollbar.gameObject.SetActive(true);
        Singleton<GuiMenuController>.Instance.CardUI.Title.SetTerm(StaticDatagame.KeyEmoteCollection);
    }

    void OnEnable()
    {
        EmoteToMove.gameObject.SetActive(false);
        // Each time the screen is enabled, the swap preview is hidden and the scroll returns to
        // its start over 0.12 seconds.
        ScrollTweener.Scroll(Vector2.zero, 0.12f);
    }

    public void SetDoneScrollSnap(bool active)
    {
        DoneSnapScollCard = active;
    }
}
