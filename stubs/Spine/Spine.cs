// Stand-in for the Spine runtime (namespace Spine): skeleton data holding animations (name,
// duration, events at times), and an AnimationState that plays them on tracks and raises each
// animation event as the track time passes it. Nothing is posed or drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>List whose backing array is exposed; here Items is always exactly Count long.</summary>
    public class ExposedList<T>
    {
        public T[] Items = new T[0];

        internal int Count => Items.Length;

        internal void Add(T item)
        {
            var a = new T[Items.Length + 1];
            Array.Copy(Items, a, Items.Length);
            a[Items.Length] = item;
            Items = a;
        }
    }

    public class EventData
    {
        public string name;
        public string Name => name;
        public EventData(string name) { this.name = name; }
    }

    public class Event
    {
        public EventData data;
        public EventData Data => data;
        internal readonly float time;
        public Event(float time, EventData data) { this.time = time; this.data = data; }
    }

    public class Animation
    {
        public string name;
        public float duration;
        public string Name => name;
        public float Duration { get => duration; set => duration = value; }
        internal List<Event> events = new List<Event>();   // sorted by time

        public Animation(string name, float duration) { this.name = name; this.duration = duration; }
    }

    public class SkeletonData
    {
        /// <summary>Default length of an animation that is played but was never defined.</summary>
        internal const float DefaultDuration = 1f;

        public ExposedList<Animation> animations = new ExposedList<Animation>();
        public ExposedList<Animation> Animations => animations;

        internal Animation FindAnimation(string name)
        {
            foreach (var a in animations.Items) if (a.name == name) return a;
            return null;
        }

        /// <summary>
        /// Defines (or redefines) an animation: its length in seconds and its events as (name, time).
        /// This is where a scene or test gives a skeleton the animations its project asset would hold.
        /// </summary>
        public Animation AddAnimation(string name, float duration, params (string name, float time)[] events)
        {
            var a = FindAnimation(name);
            if (a == null) { a = new Animation(name, duration); animations.Add(a); }
            a.duration = duration;
            var list = new List<Event>();
            foreach (var (n, t) in events ?? Array.Empty<(string, float)>()) list.Add(new Event(t, new EventData(n)));
            list.Sort((x, y) => x.time.CompareTo(y.time));
            a.events = list;
            return a;
        }

        /// <summary>The named animation; one never defined is made on the fly with the default length and no events.</summary>
        internal Animation FindOrCreate(string name) => FindAnimation(name) ?? AddAnimation(name, DefaultDuration);
    }

    public class Skeleton
    {
        internal SkeletonData data;
        internal string skinName;
        internal float r = 1, g = 1, b = 1, a = 1;
        internal Skeleton(SkeletonData data) { this.data = data; }
    }

    /// <summary>One animation playing on a track.</summary>
    public class TrackEntry
    {
        internal Animation animation;
        internal bool loop;
        internal float lastTime = -1;
        internal bool completed;

        /// <summary>Seconds this entry has played; set it to jump ahead.</summary>
        public float TrackTime { get; set; }
    }

    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationState
    {
        internal SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>Raised for each animation event the playing track passes.</summary>
        public event TrackEntryEventDelegate Event;

        internal AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { animation = data.FindOrCreate(animationName), loop = loop };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        internal TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        internal void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        internal void ClearTracks() => tracks.Clear();

        /// <summary>Advances every track by delta seconds and raises the events passed on the way.</summary>
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null) continue;
                entry.TrackTime += delta;
                RaiseEvents(i, entry);
            }
        }

        void RaiseEvents(int track, TrackEntry entry)
        {
            float from = entry.lastTime, to = entry.TrackTime;
            entry.lastTime = to;
            if (to <= from) return;
            var anim = entry.animation;
            float d = anim.duration;
            if (!entry.loop || d <= 0)
            {
                if (entry.completed) return;
                float end = Math.Min(to, Math.Max(d, 0));
                foreach (var e in anim.events.ToArray())
                {
                    if (e.time > from && e.time <= end && !Fire(track, entry, e)) return;
                }
                if (to >= d) entry.completed = true;
                return;
            }
            int first = from < 0 ? 0 : (int)Math.Floor(from / d);
            int last = (int)Math.Floor(to / d);
            for (int k = first; k <= last; k++)
            {
                foreach (var e in anim.events.ToArray())
                {
                    float at = k * d + e.time;
                    if (at > from && at <= to && !Fire(track, entry, e)) return;
                }
            }
        }

        /// <summary>Raises one event; false when a handler replaced or cleared the entry.</summary>
        bool Fire(int track, TrackEntry entry, Event e)
        {
            Event?.Invoke(entry, e);
            return GetCurrent(track) == entry;
        }
    }
}
