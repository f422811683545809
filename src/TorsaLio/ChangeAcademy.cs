/*
 * Switches between the pet-academy sub-screens: upgrade, promote, combine and ability carving.
 * Each public method starts a coroutine that follows the same steps. It starts the fade and clears
 * popups, then waits until the frame has rendered. Next it either opens the academy scene, when
 * coming from town, or calls PopScene. Last it opens the target scene and calls SmithSetting on
 * that scene's component.
 */
using UnityEngine;
using System.Collections;

namespace TorsaLio
{
    public class ChangeAcademy : MonoBehaviour
    {
        // 펫 강화 UI로 변경
        public void ChangeToUpgrade()
        {
            // A coroutine is needed because the scene change must wait one frame past the fade
            // start.
            StartCoroutine(CoroutineUpgrade());
        }

        IEnumerator CoroutineUpgrade()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            // Resumes after the current frame has rendered, so the fade and popup clearing are in
            // place before any scene is changed.
            yield return new WaitForEndOfFrame();
            // Coming from town, the academy scene is opened first beneath the target; from any
            // other scene PopScene is called instead before the target opens.
            if(Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kPetAcademy);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }
                
            Hub.scene_mgr.ChangeScene(SceneIndex.kPetUpgrade);
                        
            // The new current scene must carry a PetUpgradeScene component; otherwise GetComponent
            // returns null and this call throws, leaving the fade already begun.
            Hub.scene_mgr.current_scene.GetComponent<PetUpgradeScene>().SmithSetting();
        }

        // 승급 UI로 변경
        public void ChangeToPromote()
        {
            StartCoroutine(CoroutinePromote());
        }

        IEnumerator CoroutinePromote()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kPetAcademy);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            Hub.scene_mgr.ChangeScene(SceneIndex.kPetPromote);
            // The same rule holds for the other targets: the opened scene must carry the component
            // named here, or the SmithSetting call throws.
            Hub.scene_mgr.current_scene.GetComponent<PetPromoteScene>().SmithSetting();
        }

        // 펫 합성 UI로 변경
        public void ChangeToCombine()
        {
            StartCoroutine(CoroutineCombine());
        }

        IEnumerator CoroutineCombine()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kPetAcademy);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            Hub.scene_mgr.ChangeScene(SceneIndex.kPetCombine);
            Hub.scene_mgr.current_scene.GetComponent<PetCombineScene>().SmithSetting();
        }

        // 어빌리티 각인 UI로 변경
        public void ChangeToCarving()
        {
            StartCoroutine(CoroutineCarving());
        }

        IEnumerator CoroutineCarving()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kPetAcademy);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            Hub.scene_mgr.ChangeScene(SceneIndex.kPetAbilityCarving);
            Hub.scene_mgr.current_scene.GetComponent<PetAbilityCarvingExScene>().SmithSetting();   
        }
    }
}
