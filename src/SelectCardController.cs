/*
 * A card slot in the scrolling deck that tells taps from drags. A tap either opens the card's view
 * or fills the shared card-select panel with this card. It then scrolls the card into view and
 * places the panel over it once scrolling settles. It can also run a looping punch rotation that
 * blocks clicks while it plays.
 */
using Minevik;
using DG.Tweening;
using System;
using UnityEngine;

public class SelectCardController : SelectItemController
{
    public CardButtonController CardButton;
    /// <summary>
    /// Kept so the running rotation can be completed or killed from outside.
    /// </summary>
    public Sequence sequencePunchRotate;

    public override void TaskOnClick()
    {
        if (this.SkipTaskOnClickMethod)
            return;
        // Movement of more than one world unit on either axis since touch start counts as a drag:
        // only the click sound is suppressed and nothing opens.
        if (this.CheckingTouch && this.TempGesture != null && (Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).x - this.PositionOnTouch.x) > 1.0 || Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).y - this.PositionOnTouch.y) > 1.0))
            this.IsSkipPlaySound = true;
        else if (this.SkipSelect)
            this.CardButton.TaskOnClickView();
        else
            this.UseCard();
    }

    public void UseCard()
    {
        // Locked cards ignore taps.
        if (this.CardButton.isCardLocked)
            return;
        Singleton<GuiMenuController>.Instance.CardUI.CardSelect.InitialCardDrag(this.CardButton.EnemyLevel, this.CardButton.EnemyId, this.CardButton.CurrentCard, this.CardButton.TargetCard, this.CardButton.Energy, this.CardButton.KindCard, this.CardButton.CharacterType, this.CardButton.CharacterSubType);
        // The last argument allows upgrading when enough cards are held and the level is below
        // max. Example: 10 of 10 cards at level 3 of 5 gives true.
        Singleton<GuiMenuController>.Instance.CardUI.CardSelect.GetComponent<CardSelectController>().Setup(() => this.CardButton.TaskOnClickView(), () => Singleton<GuiMenuController>.Instance.CardUI.SetupSwapUseCard(this.CardButton.EnemyLevel, this.CardButton.EnemyId, this.CardButton.CurrentCard, this.CardButton.TargetCard, this.CardButton.Energy, this.CardButton.KindCard, this.CardButton.CharacterType, this.CardButton.CharacterSubType), Singleton<Gamemanager>.Instance.GetCoinNeedUpgradeNextLevel(this.CardButton.EnemyId, this.CardButton.EnemyLevel), this.CardButton.CurrentCard >= this.CardButton.TargetCard && this.CardButton.EnemyLevel < Singleton<Gamemanager>.Instance.GetCardMaxLevel(this.CardButton.EnemyId));
        this.SetupPosition();
    }

    private void SwitchCardSelect(bool state)
    {
        Singleton<GuiMenuController>.Instance.CardUI.CardSelect.gameObject.SetActive(state);
        BaseButton componentInChildren = Singleton<GuiMenuController>.Instance.CardUI.CardSelect.GetComponentInChildren<BaseButton>();
        // Rebuilds the release animation on the panel's button each time the panel is toggled.
        componentInChildren.CreateSequence(componentInChildren.ReleaseScale, componentInChildren.DurationRelease, componentInChildren.Vibrato, componentInChildren.Elasticity, componentInChildren.ReleaseAniamtionCurve);
    }

    /// <summary>
    /// Async void, so it is fire-and-forget: the panel appears only after DoneSnapScollCard turns
    /// true, and it is moved to wherever the card sits at that moment.
    /// </summary>
    private async void SetupPosition()
    {
        this.Caculate();
        await UniRx.Async.UniTask.WaitUntil((Func<bool>)(() => Singleton<GuiMenuController>.Instance.CardUI.DoneSnapScollCard));
        Singleton<GuiMenuController>.Instance.CardUI.CardSelect.transform.position = this.transform.position;
        this.SwitchCardSelect(true);
    }

    private void Caculate()
    {
        if (!this.FollowSnap)
            return;
        float distanceLeft = UltiGenerics.DistanceNoAbs((Vector2)this.transform.position, (Vector2)Singleton<GuiMenuController>.Instance.CardUI.TargetLeft.position);
        float distanceRight = UltiGenerics.DistanceNoAbs((Vector2)this.transform.position, (Vector2)Singleton<GuiMenuController>.Instance.CardUI.TargetRight.position);
        // The width the content can scroll, used to turn a pixel offset into a normalized position
        // from 0 to 1.
        float scrollableWidth = Singleton<GuiMenuController>.Instance.CardUI.ScrollEx.content.rect.width - Singleton<GuiMenuController>.Instance.CardUI.ScrollEx.viewport.rect.width;
        float halfWidth = this.transform.GetComponent<RectTransform>().rect.width / 2f;
        // The 0.001 tolerance keeps a card sitting exactly on the left target from triggering a
        // scroll.
        if (distanceLeft < -0.000999999974737875)
        {
            Singleton<GuiMenuController>.Instance.CardUI.SetDoneScrollSnap(false);
            // Scrolls over 0.1 s to a normalized x. Example: local x 500, half width 100,
            // scrollable width 1600 gives 400 / 1600 = 0.25.
            Singleton<GuiMenuController>.Instance.CardUI.ScrollTweener.Scroll(new Vector2(Mathf.Abs(this.transform.localPosition.x - halfWidth) / scrollableWidth, 0.0f), 0.1f);
        }
        else
        {
            // On the right side, no scroll happens unless the card passes the right target and its
            // local x exceeds the fixed offset; that offset then replaces the half width in the
            // formula.
            if (distanceRight <= 0.000999999974737875 || this.transform.localPosition.x <= 277.991394042969)
                return;
            Singleton<GuiMenuController>.Instance.CardUI.SetDoneScrollSnap(false);
            Singleton<GuiMenuController>.Instance.CardUI.ScrollTweener.Scroll(new Vector2(Mathf.Abs(this.transform.localPosition.x - 277.991394042969f) / scrollableWidth, 0.0f), 0.1f);
        }
    }

    public Sequence CreateSequenceRotate(
      Vector3 value,
      float duration,
      int vibrato,
      float elasticity,
      Ease easeCurve,
      Action onSequencePlay = null,
      Action onSequenceComplete = null)
    {
        // Taps are ignored until the sequence completes.
        this.SkipTaskOnClickMethod = true;
        this.sequencePunchRotate = DOTween.Sequence();
        this.sequencePunchRotate.Append((Tween)this.transform.DOPunchRotation(value, duration, vibrato, elasticity).SetEase<Tweener>(easeCurve));
        // With infinite loops the sequence never completes by itself; OnComplete runs only when
        // something completes it, e.g. through the returned sequence.
        this.sequencePunchRotate.SetLoops<Sequence>(-1, LoopType.Restart);
        this.sequencePunchRotate.SetRelative<Sequence>(false);
        this.sequencePunchRotate.OnPlay<Sequence>((TweenCallback)(() =>
       {
           Action action = onSequencePlay;
           if (action == null)
               return;
           action();
       }));
        this.sequencePunchRotate.OnComplete<Sequence>((TweenCallback)(() =>
       {
           this.SkipTaskOnClickMethod = false;
           Action action = onSequenceComplete;
           if (action != null)
               action();
           // Resets the rotation and kills the sequence so the tilt does not remain after it
           // stops.
           this.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
           this.sequencePunchRotate.Kill();
       }));
        this.sequencePunchRotate.Play<Sequence>();
        return this.sequencePunchRotate;
    }
}
