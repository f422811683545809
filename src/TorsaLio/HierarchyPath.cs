/*
 * Holds fixed slash-separated object paths that say where each part of the scene sits. UI paths
 * fall under two roots, UI/Canvas and UI/Canvas2. Each root has a max_size_guide holding a Canvas,
 * with z_left and z_right guides beside it. Scene content, header, decal and the first popup layer
 * hang off the first root. The later popup layers, the save-error popup, broadcast, tutorial, fade
 * and loading hang off the second.
 */
namespace TorsaLio
{
    public class HierarchyPath
    {
        // Scene System Structure
        public const string kMaxSizeGuide1    = "UI/Canvas/max_size_guide/z_left";
        public const string kMaxSizeGuide2    = "UI/Canvas/max_size_guide/z_right";
        public const string kMaxSizeGuide3    = "UI/Canvas2/max_size_guide/z_left";
        public const string kMaxSizeGuide4    = "UI/Canvas2/max_size_guide/z_right";

        /// <summary>
        /// These four contain no '/', so each names a single object rather than one nested under a
        /// parent.
        /// </summary>
        public const string kGameWorld                = "GameWorld";
        public const string kObjectPool               = "ObjectPool";
        public const string kUsers                    = "User";
        public const string kAnimationEventManager    = "AnimationEventManager";

        public const string kCutScene    = "UI/Canvas/max_size_guide/Canvas/CutScene";
        public const string kScene       = "UI/Canvas/max_size_guide/Canvas/Scene";
		public const string kHeader      = "UI/Canvas/max_size_guide/Canvas/Header";
		public const string kDecal       = "UI/Canvas/max_size_guide/Canvas/Decal";
        public const string kPopupRoot   = "UI/Canvas/max_size_guide/Canvas/Popup";
        /// <summary>
        /// Popups are split over both roots: the first layer under Canvas, and the second and third
        /// layers under Canvas2.
        /// </summary>
        public const string kPopupRoot2  = "UI/Canvas2/max_size_guide/Canvas/Popup";
        public const string kPopupRoot3  = "UI/Canvas2/max_size_guide/Canvas/Popup2";
        public const string kPopupRootSaveError  = "UI/Canvas2/max_size_guide/Canvas/SaveErrorPopup";
        public const string kBroadcast  = "UI/Canvas2/max_size_guide/Canvas/Broadcast";
        public const string kTutorial   = "UI/Canvas2/max_size_guide/Canvas/Tutorial";
        public const string kFade       = "UI/Canvas2/max_size_guide/Canvas/Fade";
        public const string kLoading    = "UI/Canvas2/max_size_guide/Canvas/Loading";
        public const string kNetLoading    = "UI/Canvas2/max_size_guide/Canvas/NetLoading";

        /// <summary>
        /// The two HUD paths differ only in their root canvas.
        /// </summary>
        public const string kInGameHud = "UI/Canvas/max_size_guide/Canvas/Hud";
        public const string kInGameHud2 = "UI/Canvas2/max_size_guide/Canvas/Hud";

        public const string kPatchStart = "UI/Canvas/max_size_guide/Canvas/AssetBundlesPatch";
    }
}
