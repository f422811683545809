/*
 * Switches between the alchemy sub-screens: set-option carving, equipment change, parts change,
 * set-option change and orb carving. Each public method starts a coroutine. The coroutine begins
 * the fade, clears popups and waits for the end of the frame. It then opens the alchemy scene if
 * the last scene was town, or calls PopScene otherwise, and finally opens the target scene.
 */
using UnityEngine;
using System.Collections;

namespace TorsaLio
{
    public class ChangeAlchemy : MonoBehaviour
    {
        //연금술 장비 수식 각인(세트 옵션 각인) UI로 변경
        public void ChangeToAlchemyEnchant()
        {
            // There is no guard here, unlike the smith's enchant entry, which opens the same
            // kSmithSetOptionCarving scene only when the selected hero has set-option data.
            StartCoroutine(CoroutineAlchemyEnchant());
        }

        IEnumerator CoroutineAlchemyEnchant()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            // The wait lets the fade and popup clearing render before the scene stack changes.
            yield return new WaitForEndOfFrame();
            // Coming from town puts the alchemy scene in first, so the target opens above it;
            // otherwise PopScene runs before the target is opened.
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemy);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            // No SmithSetting call follows, so the scene must set itself up when opened.
            Hub.scene_mgr.ChangeScene(SceneIndex.kSmithSetOptionCarving);
        }

        //연금술 파츠 교체(장비 교체) UI로 변경
        public void ChangeToAlchemyEquipChange()
        {
            StartCoroutine(CoroutineAlchemyEquipChange());
        }

        IEnumerator CoroutineAlchemyEquipChange()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemy);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            // Like the enchant and parts-change targets, this scene gets no SmithSetting call.
            Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemyEquipChange);
        }

        //연금술 파츠 각인 변경 UI로 변경
        public void ChangeToAlchemyPartsChange()
        {
            StartCoroutine(CoroutineAlchemyPartsChange());
        }

        IEnumerator CoroutineAlchemyPartsChange()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemy);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemyPartsChange);
        }

        
        //연금술 세트 옵션 변경 UI로 변경
        public void ChangeToAlchemySetOptionChange()
        {
            StartCoroutine(CoroutineAlchemySetOptionChange());
        }

        IEnumerator CoroutineAlchemySetOptionChange()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemy);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemySetOptionChange);
        }

        //연금술 오브 각인 UI로 변경
        public void ChangeToAlchemyOrbCarving()
        {
            StartCoroutine(CoroutineAlchemyOrbCarving());
        }

        IEnumerator CoroutineAlchemyOrbCarving()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kAlchemy);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            // Orb carving is the only alchemy target given a SmithSetting call; the current scene
            // must then carry OrbCarvingScene, or GetComponent returns null and the call throws.
            Hub.scene_mgr.ChangeScene(SceneIndex.kOrbCarving);
            Hub.scene_mgr.current_scene.GetComponent<OrbCarvingScene>().SmithSetting();
        }
    }
}
