// Stand-in for the Spine runtime and spine-unity (older API): only the members the game's scripts call.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public readonly string name;

        public EventData(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }

    public class Event
    {
        public readonly EventData Data;
        public readonly float Time;

        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }
    }

    public class Animation
    {
        public readonly string name;
        public readonly float duration;
        internal readonly List<Event> events;

        public Animation(string name, float duration, List<Event> events)
        {
            this.name = name;
            this.duration = duration;
            this.events = events;
        }
    }

    public class TrackEntry
    {
        public Animation animation;
        internal bool loop;
        internal float time;
        internal float lastTime = -1f;
        internal int completedLoops;
        internal bool done;
    }

    public class Skeleton
    {
        public bool flipX;
        public float r = 1, g = 1, b = 1, a = 1;

        public bool FlipX
        {
            get { return flipX; }
            set { flipX = value; }
        }

        /// <summary>The stand-in skeleton has no bones or slots, so there is no pose to reset.</summary>
        public void SetToSetupPose()
        {
        }
    }

    public class Skin
    {
        public readonly string name;

        public Skin(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Plays one animation per track. Only track 0 is advanced (by SkeletonAnimation.Update): it
    /// raises the animation's events at their times and Complete at each loop's end; a
    /// non-looping animation then holds its last frame.
    /// </summary>
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

        public event CompleteDelegate Complete;
        public event EventDelegate Event;

        /// <summary>Frame times are summed floats, so a time this close counts as reached.</summary>
        const float Epsilon = 1e-4f;

        readonly SkeletonDataAsset data;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        internal AnimationState(SkeletonDataAsset data)
        {
            this.data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry();
            entry.animation = data != null ? data.FindAnimation(animationName) : SkeletonDataAsset.BlankAnimation(animationName);
            entry.loop = loop;
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            tracks.TryGetValue(trackIndex, out entry);
            return entry;
        }

        /// <summary>
        /// Advances track 0. As in Spine, an event fires once the time passes it (lastTime &lt;
        /// event time &lt;= time, lastTime being -1 at the start of each loop); Complete fires at
        /// each loop's end. A handler that sets another animation stops the old one's processing.
        /// </summary>
        internal void Update(float delta)
        {
            TrackEntry entry = GetCurrent(0);
            if (entry == null || entry.done || delta <= 0f)
            {
                return;
            }
            float duration = entry.animation.duration;
            float from = entry.lastTime;
            float to = entry.time + delta;
            while (true)
            {
                bool reachedEnd = to + Epsilon >= duration;
                float segmentEnd = reachedEnd ? duration : to;
                foreach (Spine.Event e in entry.animation.events)
                {
                    if (e.Time > from + Epsilon && e.Time <= segmentEnd + Epsilon && Event != null)
                    {
                        Event(this, 0, e);
                        if (GetCurrent(0) != entry)
                        {
                            return;
                        }
                    }
                }
                if (!reachedEnd)
                {
                    entry.time = to;
                    entry.lastTime = to;
                    return;
                }
                entry.completedLoops++;
                if (entry.loop)
                {
                    to -= duration;
                    from = -1f;
                    entry.time = to;
                    entry.lastTime = -1f;
                }
                else
                {
                    entry.done = true;
                    entry.time = duration;
                    entry.lastTime = duration;
                }
                if (Complete != null)
                {
                    Complete(this, 0, entry.completedLoops);
                }
                // A zero-length loop completes once per update.
                if (!entry.loop || GetCurrent(0) != entry || duration <= 0f)
                {
                    return;
                }
            }
        }

        /// <summary>The name of the animation playing on track 0, or an empty string.</summary>
        public override string ToString()
        {
            TrackEntry entry = GetCurrent(0);
            return entry == null ? "" : entry.animation.name;
        }
    }
}

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
    }
}

namespace Spine.Unity.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
    }
}

/// <summary>
/// Spine skeleton data: each animation's duration and named events, read from
/// {"animations": {"walk": {"duration": 0.8, "events": [["attack1_1", 0.3]]}}}. An animation the
/// data lacks lasts 1 s with no events.
/// </summary>
public class SkeletonDataAsset : ScriptableObject
{
    readonly Dictionary<string, Spine.Animation> animations = new Dictionary<string, Spine.Animation>();

    public SkeletonDataAsset(string name, string json)
    {
        this.name = name;
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            JsonElement all;
            if (!doc.RootElement.TryGetProperty("animations", out all))
            {
                return;
            }
            foreach (JsonProperty anim in all.EnumerateObject())
            {
                float duration = 1f;
                JsonElement value;
                if (anim.Value.TryGetProperty("duration", out value))
                {
                    duration = value.GetSingle();
                }
                List<Spine.Event> events = new List<Spine.Event>();
                if (anim.Value.TryGetProperty("events", out value))
                {
                    foreach (JsonElement e in value.EnumerateArray())
                    {
                        events.Add(new Spine.Event(e[1].GetSingle(), new Spine.EventData(e[0].GetString())));
                    }
                }
                events.Sort((x, y) => x.Time.CompareTo(y.Time));
                animations[anim.Name] = new Spine.Animation(anim.Name, duration, events);
            }
        }
    }

    internal Spine.Animation FindAnimation(string animationName)
    {
        Spine.Animation animation;
        if (!animations.TryGetValue(animationName, out animation))
        {
            animation = BlankAnimation(animationName);
            animations[animationName] = animation;
        }
        return animation;
    }

    internal static Spine.Animation BlankAnimation(string animationName)
    {
        return new Spine.Animation(animationName, 1f, new List<Spine.Event>());
    }
}

/// <summary>
/// Plays a SkeletonDataAsset. state and skeleton are made on first use, so they work before Awake
/// and on inactive objects; Reset makes new ones from the current skeletonDataAsset (handlers
/// added to the old state stay there).
/// </summary>
public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string startingAnimation;
    public bool startingLoop;
    public float timeScale = 1;

    Spine.AnimationState _state;
    Spine.Skeleton _skeleton;

    public Spine.AnimationState state
    {
        get
        {
            if (_state == null)
            {
                Build();
            }
            return _state;
        }
    }

    public Spine.Skeleton skeleton
    {
        get
        {
            if (_skeleton == null)
            {
                Build();
            }
            return _skeleton;
        }
    }

    /// <summary>The name of the animation on track 0, or null.</summary>
    public string AnimationName
    {
        get
        {
            Spine.TrackEntry entry = state.GetCurrent(0);
            return entry == null ? null : entry.animation.name;
        }
    }

    public void Reset()
    {
        _state = null;
        _skeleton = null;
        Build();
    }

    void Build()
    {
        if (_skeleton == null)
        {
            _skeleton = new Spine.Skeleton();
        }
        if (_state == null)
        {
            _state = new Spine.AnimationState(skeletonDataAsset);
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                _state.SetAnimation(0, startingAnimation, startingLoop);
            }
        }
    }

    void Update()
    {
        state.Update(Time.deltaTime * timeScale);
    }
}
