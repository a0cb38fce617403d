/*
 * A singleton plays sound effects and background music by clip name. Clips from SoundAssetInScene
 * are indexed by their names into two dictionaries, and the enum overloads look them up with
 * ToString, so enum member names must match clip names. Each sound effect is rented from a pool,
 * configured, played, and returned to the pool when its play observable emits. Background music
 * goes through one shared player, which is stopped before each new track is set. Volumes and
 * on/off flags live in SoundData, which is loaded when the object is enabled and saved when it is
 * paused or disabled.
 */
using System;
using System.Collections.Generic;
using ELRERIA.Sound;
using ELRERIA.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UniRx;

namespace ELRERIA
{
    public class SoundManager : Singleton<SoundManager>
    {
        #region Variable


        private Dictionary<string, AudioClip> clipSoundEffectDicctionary = new Dictionary<string, AudioClip>();
        private Dictionary<string, AudioClip> clipBgmDicctionary = new Dictionary<string, AudioClip>();
        /// <summary>Param default </summary>
        private const bool DefaultParamIsLoop = true;
        private const float DefaultParamVolume = 1f;
        private const float DefaultParamDelay = 0f;
        private const float DefaultParamVolumeTotal = 1f;
        private const float DefaultParamVolumeBgm = 0.5f;
        private const float DefaultParamVolumeSe = 0.5f;

        public SoundEffectPlayer SoundEffectPrefab;
        public SoundScriptable SoundData;
        public SoundAssetInScene SoundAssetInScene;
        public BackGroundMusicPlayer mainBgmPlayer;
        private SoundEffectPool soundEffectPool;
        private bool isPaused;
        /// <summary>
        /// This is the key under which SoundData is saved and loaded.
        /// </summary>
        private string persisterName = "Tripz";

        public void InitSoundAssetInScene(SoundAssetInScene asset)
        {
            SoundAssetInScene = asset;
            InitilizeClipDictionary();
        }

        public float VolumeBGM
        {
            get
            {
                return SoundData.VolumeBGM;
            }
            set
            {
                // The setter clamps to 0..1, so 1.4 is stored as 1 and -0.2 as 0; VolumeTotal and
                // VolumeSe do the same.
                SoundData.VolumeBGM = Mathf.Clamp01(value);
            }
        }
        public float VolumeTotal
        {
            get
            {
                return SoundData.VolumeTotal;
            }
            set
            {
                SoundData.VolumeTotal = Mathf.Clamp01(value);
            }
        }
        public float VolumeSe
        {
            get
            {
                return SoundData.VolumeSe;
            }
            set
            {
                SoundData.VolumeSe = Mathf.Clamp01(value);
            }
        }

        #endregion
        #region Public Access

        /// <summary>
        /// This reports the state of the one shared BGM player, not of any sound effect.
        /// </summary>
        public bool IsPlayingBgm => mainBgmPlayer.IsPlaying;

        #endregion

        #region Method Unity

        protected override void Awake()
        {
            // base.Awake runs first so the singleton setup happens before the pool and players are
            // built. The clip dictionaries need SoundAssetInScene to be assigned already.
            base.Awake();
            SceneManager.sceneUnloaded += OnSceneUnloaded;
            soundEffectPool = new SoundEffectPool(SoundEffectPrefab, transform);
            mainBgmPlayer.Init();
            InitilizeClipDictionary();
        }
        private void InitilizeClipDictionary()
        {
            // Clearing first lets InitSoundAssetInScene rebuild from a new asset without clashing
            // with the previous keys.
            clipSoundEffectDicctionary.Clear();
            clipBgmDicctionary.Clear();

            for (int i = 0; i < SoundAssetInScene.SoundEffects.Length; i++)
            {
                // Dictionary.Add throws if two clips share a name, so clip names within each array
                // must be unique.
                clipSoundEffectDicctionary.Add(SoundAssetInScene.SoundEffects[i].name, SoundAssetInScene.SoundEffects[i]);
            }

            for (int i = 0; i < SoundAssetInScene.BackGroundMusics.Length; i++)
            {
                clipBgmDicctionary.Add(SoundAssetInScene.BackGroundMusics[i].name, SoundAssetInScene.BackGroundMusics[i]);
            }
        }

        private void OnSceneUnloaded(Scene scene)
        {
            // Sound effects are stopped on scene unload only when this flag is set in SoundData.
            if(SoundData.IsChangeSceneStopSE)
            {
                StopSoundEffect();
            }
        }

        #endregion

        #region Public Method
        public SoundEffectPlayer PlaySoundEffect(SoundNameSE _soundName, float _volume = DefaultParamVolume, float _delay = DefaultParamDelay, Func<bool> conditionStop = null,
            Action _onStartBefore = null,
            Action _onStart = null,
            Action _onComplete = null,
            Action _onCompleteAfter = null
        )
        {
            if (_soundName == SoundNameSE.None)
            {
                return null;
            }
            // This is a single 2D play at the origin, with no infinite loop, one pass and no
            // fades.
            return PlaySoundEffect(_soundName.ToString(),_volume, _delay, false, 1, 0, 0, false, Vector3.zero, conditionStop, _onStartBefore, _onStart, _onComplete, _onCompleteAfter);
        }

        public SoundEffectPlayer PlaySoundEffectLoop(SoundNameSE _soundName, int _loopCount, float _volume = DefaultParamVolume, float _delay = DefaultParamDelay, Func<bool> conditionStop = null,
            Action _onStartBefore = null,
            Action _onStart = null,
            Action _onComplete = null,
            Action _onCompleteAfter = null
        )
        {
            if (_soundName == SoundNameSE.None)
            {
                return null;
            }
            return PlaySoundEffect(_soundName.ToString(),_volume, _delay, false, _loopCount, 0, 0, false, Vector3.zero, conditionStop,_onStartBefore, _onStart, _onComplete, _onCompleteAfter);
        }
        public SoundEffectPlayer PlaySoundEffectLoopInfinity(SoundNameSE _soundName, float _volume = DefaultParamVolume, float _delay = DefaultParamDelay, Func<bool> conditionStop = null,
          Action _onStartBefore = null,
            Action _onStart = null,
            Action _onComplete = null,
            Action _onCompleteAfter = null
        )
        {
            if (_soundName == SoundNameSE.None)
            {
                return null;
            }
            // The infinite flag is set and the count is left at 1; the player decides which of the
            // two wins.
            return PlaySoundEffect(_soundName.ToString(),_volume, _delay, true, 1, 0, 0, false, Vector3.zero, conditionStop, _onStartBefore, _onStart, _onComplete, _onCompleteAfter);
        }

        /// <summary>
        /// Unlike the other overloads, the default delay here is 1 rather than DefaultParamDelay.
        /// </summary>
        public SoundEffectPlayer PlaySoundEffectFadeInOut(SoundNameSE _soundName,
            float _fadeInTime, float _fadeOutTime, float _volume = DefaultParamVolume, float _delay = 1,Func<bool> conditionStop = null,
           Action _onStartBefore = null,
          Action _onStart = null,
          Action _onComplete = null,
          Action _onCompleteAfter = null
        )
        {
            if (_soundName == SoundNameSE.None)
            {
                return null;
            }
            return PlaySoundEffect(_soundName.ToString(), _volume, _delay, false, 1, _fadeInTime, _fadeOutTime, false, Vector3.zero, conditionStop,_onStartBefore,  _onStart, _onComplete, _onCompleteAfter);
        }

        public SoundEffectPlayer PlaySoundEffect(string _soundName, float _volume, float _delay, bool _isLoopInfinity, int _loopCount, float _fadeInTime, float _fadeOutTime,bool _is3dSound, Vector3 _soundPosition,
            Func<bool> conditionStop, Action _onStartBefore,Action _onStart,Action _onComplete,Action _onCompleteAfter)
        {
            // When effects are disabled or the name is unknown, the method returns null and plays
            // nothing, so callers must handle null.
            if (SoundData.IsSoundEffect == false) 
            {
                return null;
            }
            if (clipSoundEffectDicctionary.ContainsKey(_soundName) == false)
            {
                return null;
            }
            AudioClip clip = clipSoundEffectDicctionary[_soundName];
            // In Unity's AudioSource, a spatialBlend of 1 is fully 3D and 0 is 2D; 3D sounds also
            // get linear distance rolloff.
            float spatialBlend = _is3dSound ? 1 : 0;
            // The player is kept for the caller when the rent hands it out at once.
            SoundEffectPlayer player = null;
            soundEffectPool.RentAsync().Subscribe(sound =>
            {
                player = sound;
                // Init runs before any property is assigned, so whatever it sets is overwritten by
                // the values below.
                sound.Init();
                sound.Source.clip = clip;
                sound.transform.position = _soundPosition;
                sound.Source.spatialBlend = spatialBlend;

                sound.Source.rolloffMode = _is3dSound
                    ? AudioRolloffMode.Linear
                    : AudioRolloffMode.Logarithmic;

                sound.LoopCount = _loopCount;
                sound.Volume = _volume;
                sound.Delay = _delay;
                sound.OnStartBefore = _onStartBefore;
                sound.OnStart = _onStart;
                sound.OnCompleted = _onComplete;
                sound.OnCompletedAfter = _onCompleteAfter;
                // The fade times are clamped to be non-negative and handed to the player.
                sound.FadeInTime = Mathf.Clamp(_fadeInTime, 0, float.MaxValue);
                // The upper bound is float.MaxValue, so this only removes negatives: -0.5 becomes
                // 0 and 2 stays 2.
                sound.FadeOutTime = Mathf.Clamp(_fadeOutTime, 0, float.MaxValue);
                sound.IsLoop = _isLoopInfinity;

                // The player goes back to the pool only when Play's observable emits;
                // conditionStop is passed through to decide an early stop.
                sound.Play(conditionStop).Subscribe(x =>
                {
                    soundEffectPool.Return(sound);
                });
            });
            // If the rent completes after this point, null is returned even though the effect
            // still plays.
            return player;
        }

        public void StopSoundEffect() 
        { 
        }

        public void PauseSoundEffect() { }

        public void ResumeSoundEffect()
        {
        }

        public BackGroundMusicPlayer PlayBackgroundMusic(SoundNameBGM _mainSoundName, bool _isLoop = DefaultParamIsLoop, float _volume = DefaultParamVolume, float _delay = DefaultParamDelay,
            Action _onMainStart = null,
            Action _onMainComplete = null
            )
        {
            return PlayBackgroundMusic(_mainSoundName.ToString(), _volume, _delay, _isLoop, 0, 0, _onMainStart, _onMainComplete);
        }
        public BackGroundMusicPlayer PlayBackgroundMusicFadeInOut(SoundNameBGM _mainSoundName,float _fadeInTime,float _fadeOutTime, bool _isLoop = DefaultParamIsLoop, float _volume = DefaultParamVolume, float _delay = DefaultParamDelay,
            Action _onMainStart = null,
            Action _onMainComplete = null
        )
        {
            return PlayBackgroundMusic(_mainSoundName.ToString(), _volume, _delay, _isLoop, _fadeInTime, _fadeOutTime ,_onMainStart, _onMainComplete);
        }
        public BackGroundMusicPlayer PlayIntro(SoundNameBGM _mainSoundName, bool _isLoop = DefaultParamIsLoop, float _volume = DefaultParamVolume, float _delay = DefaultParamDelay,
            Action _onMainStart = null,
            Action _onMainComplete = null
        )
        {
            return PlayBackgroundMusic(_mainSoundName.ToString(), _volume, _delay, _isLoop, 0, 0, _onMainStart, _onMainComplete);
        }
        public BackGroundMusicPlayer PlayIntroFadeInOut(SoundNameBGM _mainSoundName, float _fadeInTime, float _fadeOutTime, bool _isLoop = DefaultParamIsLoop, float _volume = DefaultParamVolume, float _delay = DefaultParamDelay,
            Action _onMainStart = null,
            Action _onMainComplete = null
        )
        {
            return PlayBackgroundMusic(_mainSoundName.ToString(), _volume, _delay, _isLoop, _fadeInTime, _fadeOutTime, _onMainStart, _onMainComplete);
        }

        public BackGroundMusicPlayer PlayBackgroundMusic(string _mainSoundName, float _volume, float _delay = DefaultParamDelay, bool _isLoop = DefaultParamIsLoop, float _fadeInTime = 0, float _fadeOutTime = 0, Action _onMainStart = null,
            Action _onMainComplete = null)
        {
            // When BGM is disabled, or the name is not a known clip, the method returns null and
            // the current track keeps playing.
            if (SoundData.IsBgMusic == false) return null;

            AudioClip clip = null;
            if (clipBgmDicctionary.ContainsKey(_mainSoundName) == false)
            {
                return null;
            }
            // Only BGM volume is clamped here; for sound effects the volume is passed on
            // unchanged.
            _volume = Mathf.Clamp01(_volume);
            clip = clipBgmDicctionary[_mainSoundName];

            // StopBGM runs before the new fade times are set, so the old track fades out with its
            // own FadeOutTime.
            StopBGM();

            mainBgmPlayer.FadeInTime = _fadeInTime;
            mainBgmPlayer.FadeOutTime = _fadeOutTime;
            mainBgmPlayer.Clip = clip;
            mainBgmPlayer.IsLoop = _isLoop;
            mainBgmPlayer.Delay = _delay;
            mainBgmPlayer.Volume = _volume;
            mainBgmPlayer.OnStart = _onMainStart;
            mainBgmPlayer.OnCompleted = _onMainComplete;

            mainBgmPlayer.Play();
            // The same shared player instance is returned on every call, so a later track
            // reconfigures what earlier callers hold.
            return mainBgmPlayer;
        }

        /// <summary> Stops BGM that is playing </summary>
        public void StopBGM()
        {
            // Stopping an already stopped player does nothing.
            if (mainBgmPlayer.CurrentState == ESoundPlayState.Stop)
            {
                return;
            }
            // The state is set to Stop before the fade starts, so a second StopBGM call during the
            // fade returns early.
            mainBgmPlayer.ChangeCurrentState(ESoundPlayState.Stop);
            if (mainBgmPlayer.FadeOutTime > 0)
            {

                mainBgmPlayer.FadeOut(mainBgmPlayer.FadeOutTime, mainBgmPlayer.WaitTimeFadeOut);
            }
            else
            {
                mainBgmPlayer.Stop();
            }
        }
        public void PauseBGM()
        {
            mainBgmPlayer.Pause();
        }

        public void ResumeBGM()
        {
            mainBgmPlayer.Resume();
        }


        public string RandomBGM()
        {
            // The returned name comes from the same array the BGM dictionary is built from, so
            // PlayBackgroundMusic can look it up when the dictionary was built from the current
            // asset.
            return SoundAssetInScene.BackGroundMusics[RandomNumber.GenerateRandom(0, SoundAssetInScene.BackGroundMusics.Length - 1)].name;
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            isPaused = !hasFocus;
        }
        private void OnApplicationPause(bool pauseStatus)
        {
            // Settings are saved on pause as well as on disable, so they are written before the
            // app is backgrounded.
            UltiGenerics.SavePersident<SoundScriptable>(persisterName, SoundData);
            isPaused = pauseStatus;
        }
        private void OnEnable()
        {
            // OnEnable runs after Awake, so the saved settings overwrite SoundData's serialized
            // values before playback is normally requested.
            UltiGenerics.LoadPersident<SoundScriptable>(persisterName, SoundData);
        }
        private void OnDisable()
        {
            UltiGenerics.SavePersident<SoundScriptable>(persisterName, SoundData);
        }
        #endregion
    }
}
