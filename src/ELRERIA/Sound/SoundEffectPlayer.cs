using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace ELRERIA.Sound
{
    /// <summary>
    /// One pooled sound effect: after Delay it plays its clip LoopCount times (without end when
    /// IsLoop), stopping early once conditionStop returns true; each play fades in over FadeInTime
    /// and out over the last FadeOutTime seconds of the clip.
    /// </summary>
    public class SoundEffectPlayer : MonoBehaviour
    {
        public AudioSource Source { get; private set; }
        public int LoopCount;
        public float Volume;
        public float Delay;
        public float FadeInTime;
        public float FadeOutTime;
        public bool IsLoop;
        public Action OnStartBefore;
        public Action OnStart;
        public Action OnCompleted;
        public Action OnCompletedAfter;

        public void Init()
        {
            if (Source == null) Source = GetComponent<AudioSource>();
            if (Source == null) Source = gameObject.AddComponent<AudioSource>();
            Source.playOnAwake = false;
            Source.loop = false;
        }

        /// <summary>Plays on subscribe; emits once and completes when the sound has finished.</summary>
        public IObservable<Unit> Play(Func<bool> conditionStop) => Observable.FromCoroutine(() => Playing(conditionStop));

        private IEnumerator Playing(Func<bool> conditionStop)
        {
            bool stopped = false;
            OnStartBefore?.Invoke();
            if (Delay > 0) yield return new WaitForSeconds(Delay);
            Source.volume = Volume;
            OnStart?.Invoke();
            for (int i = 0; !stopped && (IsLoop || i < LoopCount); i++)
            {
                Source.Play();
                float begun = Time.unscaledTime, length = Source.clip != null ? Source.clip.length : 0f;
                do
                {
                    float played = Time.unscaledTime - begun;
                    Source.volume = Volume * Mathf.Clamp01(Mathf.Min(FadeInTime > 0 ? played / FadeInTime : 1f, FadeOutTime > 0 ? (length - played) / FadeOutTime : 1f));
                    yield return null;
                    stopped = conditionStop != null && conditionStop();
                } while (!stopped && Source.isPlaying);
            }
            Source.Stop();
            OnCompleted?.Invoke();
            OnCompletedAfter?.Invoke();
        }
    }
}
