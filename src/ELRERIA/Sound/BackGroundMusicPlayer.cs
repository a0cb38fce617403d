/*
 * Drives one AudioSource through a delayed, faded-in play and reports its start and end through
 * OnStart and OnCompleted. Init must run first, since every other member uses the source it finds
 * or adds. Play, FadeOut and Stop all go through Run, which keeps at most one coroutine alive, so
 * each call cancels whatever the previous one started. CurrentState follows the coroutine and the
 * pause calls: Await during the delay, Playing from the first sound, then Pause or Stop.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ELRERIA.Sound
{
    /// <summary>
    /// Plays one background track on its AudioSource: after Delay it starts, fades in over
    /// FadeInTime and, unless IsLoop, calls OnCompleted when the clip ends.
    /// </summary>
    public class BackGroundMusicPlayer : MonoBehaviour
    {
        public float FadeInTime;
        public float FadeOutTime;
        public float WaitTimeFadeOut;
        public AudioClip Clip;
        public bool IsLoop;
        public float Delay;
        public float Volume = 1f;
        public Action OnStart;
        public Action OnCompleted;

        private AudioSource source;
        /// <summary>
        /// The one running coroutine of Play or FadeOut, or null after Stop.
        /// </summary>
        private Coroutine routine;

        public ESoundPlayState CurrentState { get; private set; }
        public bool IsPlaying => CurrentState == ESoundPlayState.Playing;

        public void Init()
        {
            source = GetComponent<AudioSource>();
            if (source == null) source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            CurrentState = ESoundPlayState.Stop;
        }

        public void ChangeCurrentState(ESoundPlayState state) => CurrentState = state;

        public void Play() => Run(Playing());

        public void Stop()
        {
            Run(null);
            source.Stop();
            CurrentState = ESoundPlayState.Stop;
        }

        public void Pause()
        {
            if (CurrentState != ESoundPlayState.Playing) return;
            source.Pause();
            CurrentState = ESoundPlayState.Pause;
        }

        public void Resume()
        {
            if (CurrentState != ESoundPlayState.Pause) return;
            source.UnPause();
            CurrentState = ESoundPlayState.Playing;
        }

        /// <summary>After waitTime, lowers the volume to 0 over duration, then stops the source.</summary>
        public void FadeOut(float duration, float waitTime) => Run(FadingOut(duration, waitTime));

        private void Run(IEnumerator next)
        {
            // Stopping first means a FadeOut during Play ends the play routine, so its OnCompleted
            // does not run and CurrentState stays as it was.
            if (routine != null) StopCoroutine(routine);
            routine = next == null ? null : StartCoroutine(next);
        }

        private IEnumerator Playing()
        {
            CurrentState = ESoundPlayState.Await;
            if (Delay > 0) yield return new WaitForSeconds(Delay);
            source.clip = Clip;
            source.loop = IsLoop;
            // With a fade-in the clip starts silent and Fade raises it to Volume; without one it
            // starts at Volume.
            source.volume = FadeInTime > 0 ? 0 : Volume;
            source.Play();
            CurrentState = ESoundPlayState.Playing;
            OnStart?.Invoke();
            yield return Fade(Volume, FadeInTime);
            while (CurrentState == ESoundPlayState.Pause || source.isPlaying) yield return null;
            // Reached once the wait above ends: a paused source reports isPlaying false, so the
            // Pause state keeps the wait going, while a looping clip keeps isPlaying true and
            // never gets here on its own.
            CurrentState = ESoundPlayState.Stop;
            OnCompleted?.Invoke();
        }

        private IEnumerator FadingOut(float duration, float waitTime)
        {
            if (waitTime > 0) yield return new WaitForSeconds(waitTime);
            yield return Fade(0, duration);
            source.Stop();
        }

        private IEnumerator Fade(float target, float duration)
        {
            float from = source.volume;
            // Volume moves linearly with elapsed time: from 1 to 0 over 2 seconds gives 0.75 at
            // 0.5 seconds. A duration of 0 or less skips the loop.
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                source.volume = Mathf.Lerp(from, target, t / duration);
                yield return null;
            }
            // Sets the exact target, since the last step of the loop stops short of it.
            source.volume = target;
        }
    }
}
