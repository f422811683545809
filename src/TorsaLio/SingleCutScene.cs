/*
 * Shows a cut-scene portrait for a set time. Init loads the asset named by data._cut_scene, reads
 * its Spine component and parents it under the UI cut-scene canvas. Proc counts down the duration
 * set by InitCutScene, and when it reaches zero it destroys the portrait's GameObject and returns
 * false so the caller releases the effect.
 */
using UnityEngine;
using Spine.Unity;

namespace TorsaLio
{
    public class SingleCutScene : SingleBase
    {
        public override void Init(SingleData data)
        {
            BaseEntity entity = Hub.game_world.FindEntity(data._entity_id);

            // Direction and scale are fixed at 1 for cut scenes.
            data._dir = 1.0f;
            data._scale = 1.0f;

            Hub.data_mgr.GetHeroData(entity.data_id);
            // 演出に使うキャラクター
            UnityEngine.Object obj = AssetBundleManager.Load(Hub.animation_event_mgr.GetBundleName(data._cut_scene), data._cut_scene, false, null);

            GameObject portrait_object = obj as GameObject;

            // When the loaded asset is not a GameObject nothing is shown, but the timer still runs
            // to the end.
            if (portrait_object != null)
            {
                data._skeleton_animation =
                    portrait_object.GetComponent<SkeletonAnimation>();

                // worldPositionStays false keeps the portrait's own local layout under the canvas
                // node.
                portrait_object.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/CutScene").transform, false);
            }
        }

        public override bool Proc(SingleData data, float delta_time)
        {
            data._process_timer -= delta_time;

            // カットシーンを消す。
            if (data._process_timer <= 0.0f)
            {

                if (data._skeleton_animation != null)
                {
                    Object.Destroy(data._skeleton_animation.gameObject);
                }

                return false;
            }
            return true;
        }

        public override void Exit(SingleData data)
        {
        }
    }
}
