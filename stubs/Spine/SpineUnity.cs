// Stand-in for spine-unity (namespace Spine.Unity): SkeletonDataAsset, SkeletonRenderer and
// SkeletonAnimation. A SkeletonAnimation keeps an AnimationState and advances it on the engine
// clock (EngineLoop.OnUpdate, Time.deltaTime × timeScale) while it is enabled and its GameObject is
// active, so animation events reach the game's handlers. Nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData skeletonData;

        /// <summary>The asset's skeleton data; a blank asset has no animations until some are added.</summary>
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null) skeletonData = new SkeletonData();
            return skeletonData;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public Skeleton skeleton;

        internal bool valid;
        internal SkeletonData data;
        SkeletonData ownData;   // used when no data asset is assigned

        void Awake() => Initialize(false);

        /// <summary>Builds the skeleton from the data asset; true rebuilds even if already built.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = true;
            data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : (ownData ??= new SkeletonData());
            skeleton = new Skeleton(data) { skinName = initialSkinName };
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;
        public bool loop;
        [SerializeField] string _animationName;

        Spine.AnimationState state;

        /// <summary>The animation state. Kept across Initialize(true), so handlers added to its events stay.</summary>
        public Spine.AnimationState AnimationState
        {
            get { Initialize(false); return state; }
        }

        /// <summary>Name of the animation on track 0. Setting it plays it with the current loop flag;
        /// setting the name already playing with the same loop flag does nothing; null or "" clears the track.</summary>
        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                var entry = state.GetCurrent(0);
                return entry == null ? null : entry.animation.name;
            }
            set
            {
                Initialize(false);
                if (_animationName == value)
                {
                    var entry = state.GetCurrent(0);
                    if (entry != null && entry.loop == loop) return;
                }
                _animationName = value;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            if (state == null) state = new Spine.AnimationState(data);
            state.data = data;
            state.ClearTracks();
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
            Clock.Add(this);
        }

        internal void Tick()
        {
            if (isActiveAndEnabled) state.Update(Time.deltaTime * timeScale);
        }

        /// <summary>Advances every live SkeletonAnimation once per frame.</summary>
        static class Clock
        {
            static readonly List<SkeletonAnimation> all = new List<SkeletonAnimation>();
            static bool hooked;

            internal static void Add(SkeletonAnimation s)
            {
                if (!hooked) { hooked = true; EngineLoop.OnUpdate += Update; }
                if (!all.Contains(s)) all.Add(s);
            }

            static void Update()
            {
                foreach (var s in all.ToArray())
                {
                    if (s == null) { all.Remove(s); continue; }   // destroyed
                    s.Tick();
                }
            }
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.r = color.r; skeleton.g = color.g; skeleton.b = color.b; skeleton.a = color.a;
        }
    }
}
