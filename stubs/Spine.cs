// Stand-in for the Spine runtime (Spine and Spine.Unity): skeleton animations that have no art.
// Every animation lasts AnimationState.AnimationDuration seconds; when it ends, Complete fires.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    // The handler of AnimationState.Complete.
    public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

    // The skeleton's colour and pose.
    public class Skeleton
    {
        Color _color = new Color(1f, 1f, 1f, 1f);

        public void SetColor(Color color)
        {
            _color = color;
        }

        public void SetToSetupPose()
        {
            // No bones here: the setup pose is the only pose.
        }
    }

    // Plays one animation per track and reports each completed loop.
    public class AnimationState
    {
        // How long every animation lasts, in seconds.
        public const float AnimationDuration = 0.5f;

        // What plays on one track.
        class TrackEntry
        {
            public string name;
            public bool loop;
            public float time;
            public int loopCount;
            public bool done;
        }

        readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public event CompleteDelegate Complete;

        // Starts the named animation on the track from time 0.
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry();
            entry.name = animationName;
            entry.loop = loop;
            _tracks[trackIndex] = entry;
        }

        // The name of what plays on the track (a finished one-shot stays on its last frame), or null.
        public string GetCurrentName(int trackIndex)
        {
            TrackEntry entry;
            if (_tracks.TryGetValue(trackIndex, out entry))
            {
                return entry.name;
            }
            return null;
        }

        // Advances every track by delta seconds and fires Complete at each end of an animation.
        public void Update(float delta)
        {
            List<int> indices = new List<int>(_tracks.Keys);
            indices.Sort();
            foreach (int index in indices)
            {
                TrackEntry entry;
                if (!_tracks.TryGetValue(index, out entry) || entry.done)
                {
                    continue;
                }
                entry.time += delta;
                // A small tolerance keeps frame-summed float time from missing an end by a frame.
                // Stops as soon as a handler replaces the entry: the new one starts from time 0.
                while (!entry.done && entry.time + 0.0001f >= AnimationDuration * (entry.loopCount + 1))
                {
                    entry.loopCount++;
                    if (!entry.loop)
                    {
                        entry.done = true;
                    }
                    CompleteDelegate handlers = Complete;
                    if (handlers != null)
                    {
                        handlers(this, index, entry.loopCount);
                    }
                    TrackEntry now;
                    if (!_tracks.TryGetValue(index, out now) || now != entry)
                    {
                        break;
                    }
                }
            }
        }
    }
}

namespace Spine.Unity
{
    // The skeleton data of a character (no content here).
    public class SkeletonDataAsset : ScriptableObject
    {
    }

    // Draws a skeleton built from skeletonDataAsset.
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        // Exists before any Awake; each copy gets its own.
        [System.NonSerialized]
        public Spine.Skeleton skeleton = new Spine.Skeleton();

        // Rebuilds the skeleton for the current skeletonDataAsset.
        public virtual void Initialize(bool overwrite)
        {
            skeleton = new Spine.Skeleton();
        }
    }

    // A SkeletonRenderer that plays animations, advanced once a frame.
    public class SkeletonAnimation : SkeletonRenderer
    {
        // The same object as AnimationState; each copy gets its own.
        [System.NonSerialized]
        public Spine.AnimationState state = new Spine.AnimationState();

        // Whether the starting animation loops.
        public bool loop;

        // The starting animation, played again by a copy.
        [SerializeField]
        string _animationName;

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        // What plays on track 0; setting it starts that animation looping.
        public string AnimationName
        {
            get { return state.GetCurrentName(0); }
            set
            {
                _animationName = value;
                state.SetAnimation(0, value, true);
            }
        }

        // A fresh skeleton and a fresh state: the old state's Complete handlers are dropped.
        public override void Initialize(bool overwrite)
        {
            base.Initialize(overwrite);
            state = new Spine.AnimationState();
        }

        void Awake()
        {
            if (!string.IsNullOrEmpty(_animationName) && state.GetCurrentName(0) == null)
            {
                state.SetAnimation(0, _animationName, loop);
            }
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
