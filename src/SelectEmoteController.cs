/*
 * Handles taps on an emote card. Touch start records a world point and touch up stores the
 * gesture. TaskOnClick then ignores drags when CheckingTouch is set, forwards directly when
 * SkipSelect is set, and otherwise fills the shared EmoteSelect panel for an unlocked emote.
 * SetupPosition scrolls the card into view when FollowSnap is set, waits for the snap to finish,
 * and moves the panel onto the card. CreateSequenceRotate runs a looping punch rotation and blocks
 * clicks through SkipTaskOnClickMethod until the sequence completes.
 */
using Minevik;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using MEC;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Async;
using UnityEngine.UI;

public class SelectEmoteController : BaseButton
{
    public bool SkipSelect = false;
    public bool CheckingTouch = false;
    public bool FollowSnap = false;

    private Vector3 PositionOnTouch = Vector3.zero;
    public override void On_TouchStart(Gesture gesture)
    {
        // Only a touch that starts on this element records its start point. Depth 100 matches the
        // value used in TaskOnClick so the two points compare.
        if (gesture.isOverGui == true && gesture.pickedUIElement == this.gameObject)
        {
            TempGesture = gesture;
            PositionOnTouch = gesture.GetTouchToWorldPoint(100f);
        }
    }

    [HideInInspector]
    public bool SkipTaskOnClickMethod;
    public override void On_TouchUp(Gesture gesture)
    {
        if (gesture.pickedUIElement == this.gameObject)
        {
            TempGesture = gesture;
        }

        base.On_TouchUp(gesture);
        // Cleared after the base handler runs, so a value set during it does not carry to the next
        // touch.
        IsSkipPlaySound = false;
    }
    public BaseEmoteButton EmoteButton;

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod)
            return;
        if (CheckingTouch)
        {
            // Movement over 1 world unit on either axis counts as a drag. For example, a start x
            // of 2.0 and a release x of 3.5 differ by 1.5, so the click is dropped and its sound
            // is skipped.
            if (Math.Abs(TempGesture.GetTouchToWorldPoint(100f).x - PositionOnTouch.x) > 1f
                || Math.Abs(TempGesture.GetTouchToWorldPoint(100f).y - PositionOnTouch.y) > 1f)
            {
                IsSkipPlaySound = true;
                return;
            }
        }


        if (SkipSelect)
        {
            // Hands the tap straight to the emote button and bypasses the select panel.
            EmoteButton.TaskOnClick();
            return;
        }

        // Locked emotes do nothing here. Sprite data is indexed by EmoteId - 1, so emote id 1 uses
        // Data[0].
        if (!EmoteButton.IsEmoteLocked)
        {
            Singleton<GuiMenuController>.Instance.EmoteUI.EmoteSelect.InitEmote(
            EmoteButton.EmoteId,
            EmoteButton.EmotePackId,
            EmoteButton.IsEmoteLocked,
            Singleton<CharacterAssets>.Instance.EmoteSpriteData.Data[EmoteButton.EmoteId - 1]
            );
            // The confirm action swaps this emote into use. The lambda reads EmoteButton when it
            // is invoked, not when it is set up.
            Singleton<GuiMenuController>.Instance.EmoteUI.EmoteSelect.GetComponent<EmoteSelectData>().Setup(
                () =>
                {
                    Singleton<GuiMenuController>.Instance.EmoteUI.SetupSwapUseEmote(
                    EmoteButton.EmoteId,
                    EmoteButton.EmotePackId,
                    Singleton<CharacterAssets>.Instance.EmoteSpriteData.Data[EmoteButton.EmoteId - 1]
                    );
                },
                Singleton<CharacterAssets>.Instance.EmoteSpriteData.Data[EmoteButton.EmoteId - 1]);
            // An async void call, so TaskOnClick returns before the panel is positioned.
            SetupPosition();
        }
        
    }

    void SwitchEmoteSelect(bool state)
    {
        Singleton<GuiMenuController>.Instance.EmoteUI.EmoteSelect.gameObject.SetActive(state);
        BaseButton b = Singleton<GuiMenuController>.Instance.EmoteUI.EmoteSelect.GetComponentInChildren<BaseButton>();
        // Replays the release scale animation of the panel's first child button when it is shown.
        b.CreateSequence(b.ReleaseScale, b.DurationRelease, b.Vibrato, b.Elasticity, b.ReleaseAniamtionCurve);
    }
    async void SetupPosition()
    {
        Caculate();
        // Caculate sets the snap flag false when it starts a scroll, so this wait holds until that
        // scroll reports done before the panel is moved onto the card.
        await UniTask.WaitUntil(() => Singleton<GuiMenuController>.Instance.EmoteUI.DoneSnapScollCard == true, PlayerLoopTiming.Update);
        Singleton<GuiMenuController>.Instance.EmoteUI.EmoteSelect.transform.position = this.transform.position;
        SwitchEmoteSelect(true);
    }

    void Caculate()
    {
        if(FollowSnap == false)
        {
            return;
        }
        // Signed distances: a negative left value means the card lies past the left target, and a
        // positive right value means it lies past the right target.
        float LeftDistance = UltiGenerics.DistanceNoAbs(transform.position, Singleton<GuiMenuController>.Instance.EmoteUI.TargetLeft.position);
        float RightDistance = UltiGenerics.DistanceNoAbs(transform.position, Singleton<GuiMenuController>.Instance.EmoteUI.TargetRight.position);
        float TotalDistance = Singleton<GuiMenuController>.Instance.EmoteUI.ScrollEx.content.rect.width - Singleton<GuiMenuController>.Instance.EmoteUI.ScrollEx.viewport.rect.width;
        float halfWidth = transform.GetComponent<RectTransform>().rect.width / 2;
        // Scrolls to a normalized position of |localX - halfWidth| / (content - viewport width).
        // For example, x 300, half width 50, content 1200 and viewport 800 give 250 / 400 = 0.625
        // over 0.1 seconds.
        if (LeftDistance < -0.001f)
        {
            Singleton<GuiMenuController>.Instance.EmoteUI.SetDoneScrollSnap(false);
            Singleton<GuiMenuController>.Instance.EmoteUI.ScrollTweener.Scroll(
                new Vector2(Mathf.Abs(transform.localPosition.x- halfWidth) / TotalDistance, 0f),0.1f);
        }
        else if(RightDistance > 0.001f)
        {
            Singleton<GuiMenuController>.Instance.EmoteUI.SetDoneScrollSnap(false);
            Singleton<GuiMenuController>.Instance.EmoteUI.ScrollTweener.Scroll(
            new Vector2(Mathf.Abs(transform.localPosition.x - 235.3144f) / TotalDistance, 0f), 0.1f);
        }
    }

    public Sequence CreateSequenceRotate(Vector3 value, float duration, int vibrato, float elasticity, Ease easeCurve,
        Action onSequencePlay = null, Action onSequenceComplete = null)
    {
        SkipTaskOnClickMethod = true;
        sequencePunchRotate = DOTween.Sequence();
        sequencePunchRotate.Append(transform.DOPunchRotation(value, duration, vibrato, elasticity).SetEase(easeCurve));
        // With infinite loops, OnComplete runs only when something completes the sequence, and
        // clicks stay blocked until then.
        sequencePunchRotate.SetLoops(-1, LoopType.Restart);
        sequencePunchRotate.SetRelative(false);
        sequencePunchRotate.OnPlay(() =>
        {
            if (onSequencePlay != null)
                onSequencePlay();
        });
        sequencePunchRotate.OnComplete(() =>
        {
            SkipTaskOnClickMethod = false;
            if (onSequenceComplete != null)
            {
                onSequenceComplete();
            }
            transform.localRotation = new Quaternion(0, 0, 0, 0);
            sequencePunchRotate.Kill(false);
        });
        sequencePunchRotate.Play();
        return sequencePunchRotate;
    }
    /// <summary>
    /// The latest sequence from CreateSequenceRotate, reachable by callers that need to complete or
    /// kill it.
    /// </summary>
    public Sequence sequencePunchRotate;
}
