/*
 * Turns EasyTouch touches on this UI object into a click, with optional scale animations. OnEnable
 * subscribes to EasyTouch's static touch events, and OnDisable and OnDestroy remove them; touch
 * down runs TaskDown, which starts a press tween toward PressScale, and touch up runs TaskUp. With
 * punch and both animations on, TaskUp waits for the press tween to finish, resets the scale and
 * plays a punch tween whose start raises the click callbacks and whose end raises
 * TaskCLickComplete; otherwise the click callbacks fire at once. IsPress and isDonePress carry the
 * state that orders press before release.
 */
using System;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ELRERIA;
using UniRx;
using NaughtyAttributes;
using ByteSheep.Events;
using UniRx.Async;

namespace Minevik
{
	public class BaseButton : MonoBehaviour
    {
        #region Property
        /// <summary>
        /// ShowIf only hides fields in the inspector; whether they apply at runtime is decided by
        /// the checks in TaskDown and TaskUp.
        /// </summary>
        [ShowIf("IsUsingPunch")]
        public bool IsPressAnimation = true;
        [ShowIf("IsPressAnimation")]
        [BoxGroup("Press")]
        public float PressScale = 0.95f;
        [ShowIf("IsPressAnimation")]
        [BoxGroup("Press")]
        public float DurationPress = 0.05f;
        [ShowIf("IsPressAnimation")]
        [BoxGroup("Press")]
        public Ease EasePress = Ease.OutCubic;

        [ShowIf("IsUsingPunch")]
        public bool IsReleaseAnimation = true;
        [ShowIf("IsReleaseAnimation")]
        [BoxGroup("Release")]
        public Vector2 ReleaseScale = new Vector2(0.05f, 0.05f);
        [ShowIf("IsReleaseAnimation")]
        [BoxGroup("Release")]
        public float Elasticity = 0.5f;
        [ShowIf("IsReleaseAnimation")]
        [BoxGroup("Release")]
        public int Vibrato = 1;
        [ShowIf("IsReleaseAnimation")]
        [BoxGroup("Release")]
        public float DurationRelease = 0.2f;
        #endregion

        #region Variable
        public bool IsPlaySoundOnClick;
        [ShowIf("IsPlaySoundOnClick")]
        public AudioSEStruct Audio;
        public AdvancedEvent OnClick;
        /// <summary>
        /// Callers append to these delegates; TaskCLickComplete is raised only on the animated
        /// release path.
        /// </summary>
        public Action TaskClick;
        public Action TaskCLickComplete;
        public bool IsUsingPunch;
        [ShowIf("IsReleaseAnimation")]
        [BoxGroup("Release")]
        public AnimationCurve ReleaseAniamtionCurve;

        protected Sequence sequencePress;
        protected Sequence sequenceRelease;

        /// <summary>
        /// isPress is true from an animated press until touch up; isDonePress turns false when the
        /// press tween plays and true when it completes.
        /// </summary>
        private bool isPress;
        protected bool isDonePress;

        private Gesture tempGesture;

        private bool isSkipPlaySound;
        #endregion

        #region Property        
        /// <summary>
        /// Set by On_TouchStart for touches that begin over UI on this object.
        /// </summary>
        public Gesture TempGesture
        {
            get { return tempGesture; }
            set { tempGesture = value; }
        }

        public bool IsSkipPlaySound
        {
            get => isSkipPlaySound;
            set => isSkipPlaySound = value;
        }

        protected bool IsPress
        {
            get => isPress;
            set => isPress = value;
        }
        #endregion

        #region Enable & Disable 
        public virtual void OnEnable()
        {
            EasyTouch.On_TouchStart += On_TouchStart;
            EasyTouch.On_TouchDown += On_TouchDown;
            EasyTouch.On_TouchUp += On_TouchUp;
        }

        public void OnDisable()
        {
            UnsubscribeEvent();
        }

        private void UnsubscribeEvent()
        {
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchDown -= On_TouchDown;
            EasyTouch.On_TouchUp -= On_TouchUp;
        }

        /// <summary>
        /// Tweens the scale to an absolute uniform value; the sequence kills itself after running
        /// its completion callback.
        /// </summary>
        protected Sequence CreateSequencePressButton(float value, float duration, Action onSequenceStart = null, Action onSequenceComplete = null)
        {
            sequencePress = DOTween.Sequence();

            sequencePress.Append(transform.DOScale(value, duration).SetEase(EasePress));
            sequencePress.SetLoops(1);
            sequencePress.SetRelative(false);
            sequencePress.OnPlay(() => { onSequenceStart?.Invoke(); });
            sequencePress.OnComplete(() =>
            {
                onSequenceComplete?.Invoke();
                sequencePress.Kill(false);
            });
            sequencePress.Play();

            return sequencePress;
        }

        public Sequence CreateSequence(Vector3 value, float duration, int vibrato, float elasticity,
            AnimationCurve easeCurve,
            Action onSequencePlay = null, Action onSequenceComplete = null)
        {
            sequenceRelease = DOTween.Sequence();

            // A punch scale oscillates by value and settles back on the scale it started from,
            // which is why TaskUp resets the scale first.
            sequenceRelease.Append(transform.DOPunchScale(value, duration, vibrato, elasticity).SetEase(easeCurve));
            sequenceRelease.SetLoops(1);
            sequenceRelease.SetRelative(false);
            sequenceRelease.OnPlay(() => { onSequencePlay?.Invoke(); });
            sequenceRelease.OnComplete(() =>
            {
                onSequenceComplete?.Invoke();
                sequenceRelease.Kill(false);
            });
            sequenceRelease.Play();

            return sequenceRelease;
        }

        /// <summary>
        /// Polls each Update until the release is registered and the press tween has completed,
        /// then runs action; being async void, the caller does not wait for it.
        /// </summary>
        private async void WaitPressDone(Action action)
        {
            await UniTask.WaitUntil(() => IsPress == false && isDonePress, PlayerLoopTiming.Update);

            action?.Invoke();
        }
        #endregion

        #region Action
        public virtual void TaskOnClick()
        {
        }

        private void OnDestroy()
        {
            UnsubscribeEvent();

            // Completing a still-running press tween jumps it to its end and runs its completion
            // callback before the object goes away.
            if (IsUsingPunch)
            {
                if (sequencePress != null && sequencePress.IsPlaying() && IsPress)
                {
                    sequencePress?.Complete();
                }
            }
        }

        public void CommingSoon()
        {
            Singleton<PopupImagniationController>.Instance.CommingSoon();
        }
        #endregion

        #region Touch
        public virtual void On_TouchStart(Gesture gesture)
        {
            if (gesture.isOverGui && gesture.pickedUIElement == gameObject)
            {
                TempGesture = gesture;
            }
        }

        public void On_TouchDown(Gesture gesture)
        {
            if (gesture.pickedUIElement == gameObject)
            {
                TaskDown();
            }
        }

        public virtual void On_TouchUp(Gesture gesture)
        {
            if (gesture.pickedUIElement == gameObject)
            {
                TaskUp();
            }
        }
        #endregion

        #region Callback
        public void TaskDown()
        {
            if (IsUsingPunch)
            {
                if (IsPressAnimation)
                {
                    // The guard makes a held touch start one press tween, not one per TaskDown
                    // call.
                    if (IsPress == false)
                    {
                        IsPress = true;

                        CreateSequencePressButton(PressScale, DurationPress, () => { isDonePress = false; },
                            () => { isDonePress = true; });
                    }
                }
            }
        }

        public void TaskUp()
        {
            // When the press animation never ran, IsPress stays false and this falls through to
            // the immediate click.
            if (IsUsingPunch && IsReleaseAnimation && IsPress)
            {
                IsPress = false;
                WaitPressDone(() =>
                {
                    try
                    {
                        // Undoes the pressed scale so the punch settles on 1 rather than
                        // PressScale.
                        transform.localScale = new Vector3(1, 1, 1);
                        CreateSequence(ReleaseScale, DurationRelease, Vibrato, Elasticity, ReleaseAniamtionCurve,
                            () =>
                            {
                                // In both paths the order is the virtual hook, the inspector
                                // event, TaskClick, then the optional sound, which IsSkipPlaySound
                                // can suppress.
                                TaskOnClick();
                                OnClick?.Invoke();
                                TaskClick?.Invoke();

                                if (IsPlaySoundOnClick && !IsSkipPlaySound)
                                {
                                    Singleton<SoundManager>.Instance.PlaySoundEffect(Audio.Name, Audio.Volume,
                                        Audio.TimeDelay);
                                }
                            },
                            () =>
                            {
                                TaskCLickComplete?.Invoke();
                            });
                    }
                    catch (Exception)
                    {
                    }
                });
                return;
            }

            TaskOnClick();
            OnClick?.Invoke();
            TaskClick?.Invoke();

            if (IsPlaySoundOnClick && !IsSkipPlaySound)
            {
                Singleton<SoundManager>.Instance.PlaySoundEffect(Audio.Name, Audio.Volume,
                    Audio.TimeDelay);
            }
        }
        #endregion
    }
}
