// Stand-in for the Spine runtime and its Unity renderer (Spine, Spine.Unity): no skeleton data
// exists, so nothing is posed or drawn. AnimationState keeps what each track plays, and the host
// raises a keyed animation event (such as "Step") with Raise, as the runtime would when it passes.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Event
    {
        public Event(float time, EventData data) { Time = time; Data = data; }
        public float Time { get; }
        public EventData Data { get; }
    }

    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public event EventDelegate Event;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return tracks[trackIndex] = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null; }

        public void Raise(int trackIndex, string eventName) { Event?.Invoke(this, trackIndex, new Spine.Event(0, new EventData(eventName))); }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        [NonSerialized] public AnimationState state = new AnimationState();
    }
}
