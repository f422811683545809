// Stand-in for spine-unity (Spine.Unity, Spine.Unity.AttachmentTools): the Skeleton* components, the data and
// atlas assets, the inspector attributes, and the skin tools src calls. Rendering is a plain stand-in: a
// component keeps its skeleton (built from blank data, see Spine.cs) and its AnimationState, which its Update
// advances by Time.deltaTime on the player loop and applies, as SkeletonAnimation does in Unity.
// SkeletonGraphic is a UI MaskableGraphic in Unity; here it derives from MonoBehaviour and keeps its own material.
using System;
using UnityEngine;

namespace Spine.Unity
{
    // A component's skeleton and animation state. Instantiate copies fields, so a copy sees another owner and
    // builds its own (in Unity a copy initializes its own skeleton too).
    internal sealed class SkeletonInstance
    {
        readonly object _owner;
        internal readonly Skeleton skeleton;
        internal readonly AnimationState state;

        SkeletonInstance(object owner)
        {
            _owner = owner;
            var data = new SkeletonData();
            skeleton = new Skeleton(data);
            state = new AnimationState(data);
        }

        internal static SkeletonInstance For(object owner, ref SkeletonInstance instance)
        {
            if (instance == null || instance._owner != owner) instance = new SkeletonInstance(owner);
            return instance;
        }

        internal void Advance(float delta)
        {
            state.Update(delta);
            state.Apply(skeleton);
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        SkeletonInstance _instance;
        internal SkeletonInstance Instance => SkeletonInstance.For(this, ref _instance);

        public Skeleton skeleton => Instance.skeleton;
        public Skeleton Skeleton => Instance.skeleton;
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public bool loop;

        public AnimationState state => Instance.state;
        public AnimationState AnimationState => Instance.state;
        // The animation playing on track 0, or null.
        public string AnimationName => Instance.state.GetCurrent(0)?.Animation.Name;

        void Update() => Instance.Advance(Time.deltaTime);
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        SkeletonInstance _instance;

        public AnimationState AnimationState => SkeletonInstance.For(this, ref _instance).state;
        public Material material { get; set; } = new Material(Shader.Find("Spine/SkeletonGraphic"));

        void Update() => SkeletonInstance.For(this, ref _instance).Advance(Time.deltaTime);
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData _data;
        internal SkeletonData Data => _data ?? (_data = new SkeletonData());
    }

    public class SpineAtlasAsset : ScriptableObject
    {
        Atlas _atlas;

        // A blank atlas whose page material (Spine's skeleton shader) is named after the asset.
        public Atlas GetAtlas()
        {
            if (_atlas == null)
                _atlas = new Atlas(new AtlasPage { rendererObject = new Material(Shader.Find("Spine/Skeleton")) { name = name } });
            return _atlas;
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color) => skeleton.color = color;
    }

    // Inspector pickers in Unity; here they only record their settings.
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAtlasRegion : Attribute
    {
        public readonly string atlasAssetField;
        public SpineAtlasRegion(string atlasAssetField) { this.atlasAssetField = atlasAssetField; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAttachment : Attribute
    {
        public readonly bool currentSkinOnly, returnAttachmentPath, placeholdersOnly;

        public SpineAttachment(bool currentSkinOnly = true, bool returnAttachmentPath = false, bool placeholdersOnly = false)
        {
            this.currentSkinOnly = currentSkinOnly; this.returnAttachmentPath = returnAttachmentPath; this.placeholdersOnly = placeholdersOnly;
        }

        // attachmentPath is "skin/slot/attachment"; null when it is not one or there is no data.
        public static Attachment GetAttachment(string attachmentPath, SkeletonDataAsset skeletonDataAsset)
        {
            if (string.IsNullOrEmpty(attachmentPath) || skeletonDataAsset == null) return null;
            string[] parts = attachmentPath.Split(new[] { '/' }, 3);
            if (parts.Length < 3) return null;
            SkeletonData data = skeletonDataAsset.Data;
            return data.FindSkin(parts[0]).GetAttachment(data.FindSlotIndex(parts[1]), parts[2]);
        }
    }
}

namespace Spine.Unity.AttachmentTools
{
    public static class AttachmentRegionExtensions
    {
        public static void SetRegion(this Attachment attachment, AtlasRegion region) => attachment.region = region;
    }

    public static class SkinUtilities
    {
        // Gives the skeleton a skin of its own: the default skin's attachments (if asked), then the current
        // skin's, shared or copied; applies the state's pose to it and returns it.
        public static Skin UnshareSkin(this Skeleton skeleton, bool includeDefaultSkin, bool unshareAttachments, AnimationState state = null)
        {
            var skin = new Skin("unshared skin");
            if (includeDefaultSkin) skeleton.data.DefaultSkin.CopyTo(skin, unshareAttachments);
            skeleton.Skin?.CopyTo(skin, unshareAttachments);
            skeleton.SetSkin(skin);
            state?.Apply(skeleton);
            return skin;
        }
    }

    public static class AtlasUtilities
    {
        // A copy of the skin whose attachments' regions all sit on one new page (blank texture, new material).
        public static Skin GetRepackedSkin(this Skin o, string newName, Shader shader, out Material outputMaterial, out Texture2D outputTexture)
        {
            outputTexture = Texture2D.Blank(newName);
            outputMaterial = new Material(shader) { name = newName, mainTexture = outputTexture };
            var page = new AtlasPage { rendererObject = outputMaterial };
            var skin = new Skin(newName);
            o.CopyTo(skin, true);
            foreach (Attachment a in skin.Attachments)
                if (a.region != null) a.region = new AtlasRegion { name = a.region.name, page = page };
            return skin;
        }
    }
}
