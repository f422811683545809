// Stand-in for the Spine runtime (namespace Spine): Skeleton, Skin, Attachment, Atlas, AnimationState, TrackEntry.
// No Spine data (skeleton json, atlas, textures) is loaded here, so every skeleton is built from blank data
// that holds whatever slot, skin, attachment, atlas region or animation is asked for by name. A blank
// animation lasts BlankAnimationDuration (1 second). AnimationState runs for real: it keeps the entry set on
// each track, advances its time, and fires Complete when a non-looping entry reaches its end or a looping one
// wraps. The animation type is named TrackAnimation (not Animation) so that files importing both Spine and
// UnityEngine keep meaning UnityEngine.Animation.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    // What a skeleton is built from: blank, so names are added as they are asked for.
    internal sealed class SkeletonData
    {
        internal const float BlankAnimationDuration = 1f;
        readonly List<string> _slots = new List<string>();
        readonly Dictionary<string, Skin> _skins = new Dictionary<string, Skin>();
        readonly Dictionary<string, TrackAnimation> _animations = new Dictionary<string, TrackAnimation>();

        internal Skin DefaultSkin => FindSkin("default");

        internal int FindSlotIndex(string slotName)
        {
            if (slotName == null) return -1;
            int i = _slots.IndexOf(slotName);
            if (i < 0) { _slots.Add(slotName); i = _slots.Count - 1; }
            return i;
        }

        internal Skin FindSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException(nameof(skinName));
            if (!_skins.TryGetValue(skinName, out Skin s)) _skins[skinName] = s = new Skin(skinName) { blank = true };
            return s;
        }

        internal TrackAnimation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            if (!_animations.TryGetValue(animationName, out TrackAnimation a))
                _animations[animationName] = a = new TrackAnimation(animationName, BlankAnimationDuration);
            return a;
        }
    }

    public class Skeleton
    {
        internal readonly SkeletonData data;
        internal Color color = Color.white;
        // The pose last applied by an AnimationState (null: the setup pose).
        internal string posedAnimation;
        internal float posedTime;

        internal Skeleton(SkeletonData data) { this.data = data; }

        public Skin Skin { get; private set; }

        public int FindSlotIndex(string slotName) => data.FindSlotIndex(slotName);
        public void SetSkin(string skinName) => SetSkin(data.FindSkin(skinName));
        public void SetSkin(Skin newSkin) => Skin = newSkin;
        public void SetToSetupPose() { posedAnimation = null; posedTime = 0f; }
        // Blank data has no bones, so there are no world transforms to compute.
        public void UpdateWorldTransform() { }
    }

    public class Skin
    {
        internal readonly string name;
        // A skin of blank data: it holds a blank attachment for any slot and name asked for.
        internal bool blank;
        readonly Dictionary<(int slot, string name), Attachment> _attachments = new Dictionary<(int, string), Attachment>();

        public Skin(string name)
        {
            this.name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            if (_attachments.TryGetValue((slotIndex, name), out Attachment a)) return a;
            if (!blank || slotIndex < 0 || name == null) return null;
            return _attachments[(slotIndex, name)] = new Attachment(name);
        }

        public void SetAttachment(int slotIndex, string name, Attachment attachment)
        {
            if (attachment == null) throw new ArgumentNullException(nameof(attachment));
            _attachments[(slotIndex, name)] = attachment;
        }

        // Copies this skin's attachments into another (shared, or copied when copyAttachments).
        internal void CopyTo(Skin other, bool copyAttachments)
        {
            other.blank |= blank;
            foreach (var e in _attachments) other._attachments[e.Key] = copyAttachments ? e.Value.Copy() : e.Value;
        }
        internal IEnumerable<Attachment> Attachments => _attachments.Values;
    }

    public class Attachment
    {
        internal AtlasRegion region;
        internal Attachment(string name) { Name = name; }
        public string Name { get; }
        internal Attachment Copy() => new Attachment(Name) { region = region };
    }

    // A blank atlas: one page (its material is the rendererObject) and a region for any name asked for.
    public class Atlas
    {
        readonly AtlasPage _page;
        readonly Dictionary<string, AtlasRegion> _regions = new Dictionary<string, AtlasRegion>();

        internal Atlas(AtlasPage page) { _page = page; }

        public AtlasRegion FindRegion(string name)
        {
            if (name == null) return null;
            if (!_regions.TryGetValue(name, out AtlasRegion r)) _regions[name] = r = new AtlasRegion { name = name, page = _page };
            return r;
        }
    }

    public class AtlasPage
    {
        public object rendererObject;
    }

    public class AtlasRegion
    {
        internal string name;
        public AtlasPage page;
    }

    public class TrackAnimation
    {
        internal TrackAnimation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        public float Duration { get; }
    }

    public class TrackEntry
    {
        internal readonly bool loop;
        internal float trackTime;
        internal int completesFired;

        internal TrackEntry(TrackAnimation animation, bool loop)
        {
            Animation = animation; this.loop = loop; AnimationEnd = animation.Duration;
        }

        public TrackAnimation Animation { get; }
        public float AnimationEnd { get; }
        public bool IsComplete => trackTime >= AnimationEnd;

        // How many times the entry has completed by now: once at its end, or once per loop when looping.
        internal int Completes
        {
            get
            {
                if (!loop) return trackTime >= AnimationEnd ? 1 : 0;
                return AnimationEnd <= 0f ? completesFired + 1 : (int)(trackTime / AnimationEnd);
            }
        }
    }

    // Spine's animation event (fired by keys in animation data; blank data has none).
    public class Event { }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly SkeletonData _data;
        readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        internal AnimationState(SkeletonData data) { _data = data; }

        // Fired from Apply when an entry reaches its end (or wraps, when looping).
        public event TrackEntryDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(_data.FindAnimation(animationName), loop);
            while (_tracks.Count <= trackIndex) _tracks.Add(null);
            _tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < _tracks.Count ? _tracks[trackIndex] : null;

        public void ClearTracks() => _tracks.Clear();

        public void Update(float delta)
        {
            foreach (TrackEntry e in _tracks) if (e != null) e.trackTime += delta;
        }

        // Poses the skeleton with track 0's entry and fires the Complete events due since the last Apply.
        public bool Apply(Skeleton skeleton)
        {
            bool applied = false;
            foreach (TrackEntry e in _tracks.ToArray())
            {
                if (e == null) continue;
                if (!applied)
                {
                    skeleton.posedAnimation = e.Animation.Name;
                    skeleton.posedTime = e.loop && e.AnimationEnd > 0f ? e.trackTime % e.AnimationEnd : Math.Min(e.trackTime, e.AnimationEnd);
                    applied = true;
                }
                int due = e.Completes;
                while (e.completesFired < due && _tracks.Contains(e))
                {
                    e.completesFired++;
                    Complete?.Invoke(e);
                }
            }
            return applied;
        }
    }
}
