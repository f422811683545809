/*
 * Entry screen for the smith and alchemy menus. Each button opens the feature as a popup when the
 * previous scene was the town, or otherwise changes to the matching full scene. Update keeps the
 * enchant guide mark in step with the selected hero's guide flag.
 */
using ExcelSheetData;

using UnityEngine;
using UnityEngine.UI;


namespace TorsaLio
{
    /// <summary>
    /// 연금술 외부 진입씬
    /// </summary>
    public class AlchemyScene : BaseScene
    {
        [SerializeField] private GameObject _enchant_guide_mark;

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();

            // Polled every frame, so the mark follows the flag without any event.
            UpdateGuideUI(_enchant_guide_mark, Hub.user._selected_hero.IsGuideItemEnchantUI);
        }

        private void UpdateGuideUI(GameObject guide_ui, bool is_guide)
        {
            // SetActive is called only when the object's state differs from the flag.
            if (is_guide)
            {
                if (guide_ui.activeSelf == false)
                    guide_ui.SetActive(true);
            }
            else
            {
                if (guide_ui.activeSelf == true)
                    guide_ui.SetActive(false);
            }
        }

        public void OnClickEnchant()
        {
            // Coming from the town the feature opens as a popup; from anywhere else the whole
            // scene changes.
            if (SceneManager.instance._last_scene == SceneIndex.kTown)
                SmithMainEnchantPopup.Open();
            else
                Hub.scene_mgr.ChangeScene(SceneIndex.kSmithSetOptionCarving);
        }

        //장비교체
        public void OnClickEquipChange()
        {
            if (SceneManager.instance._last_scene == SceneIndex.kTown)
                AlchemyEquipChangeScenePopup.Open();
            else
                Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemyEquipChange);
        }
        public void OnClickPartsChange()
        {
            if (SceneManager.instance._last_scene == SceneIndex.kTown)
                AlchemyPartsChangeScenePopup.Open();
            else
                Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemyPartsChange);
        }
        public void OnClickSetOptionChange()
        {
            if (SceneManager.instance._last_scene == SceneIndex.kTown)
                AlchemySetOptionChangeScenePopup.Open();
            else
                Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemySetOptionChange);
        }

        public void OnClickOrbCarving()
        {

            if (SceneManager.instance._last_scene == SceneIndex.kTown)
                OrbCarvingScenePopup.Open();
            else
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kOrbCarving);

                // Relies on current_scene already being the orb carving scene when ChangeScene
                // returns, since SmithSetting is called on it right away.
                Hub.scene_mgr.current_scene.GetComponent<OrbCarvingScene>().SmithSetting();
            }
        }
    }
}
