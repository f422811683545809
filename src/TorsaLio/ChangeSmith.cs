/*
 * Switches between the blacksmith sub-screens: upgrade, evolution, compose, set-option carving,
 * mix and trans. Each public method starts a coroutine. The coroutine starts the fade, clears
 * popups and waits for the end of the frame. It then opens the smith scene when coming from town,
 * or calls PopScene otherwise, and opens the target. For four of the six targets it also calls
 * SmithSetting on that scene's component.
 */
using UnityEngine;
using System.Collections;

namespace TorsaLio
{
    public class ChangeSmith : MonoBehaviour
    {
        //장비 강화 UI로 변경
        public void ChangeToUpgrade()
        {
            // Starts at once with no precondition; only the enchant and mix entries check hero
            // data first.
            StartCoroutine(CoroutineUpgrade());
        }

        IEnumerator CoroutineUpgrade()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            // Resuming after the frame has rendered separates the fade start from the scene
            // change.
            yield return new WaitForEndOfFrame();
            // From town, the smith scene goes in first so the target opens above it; from
            // elsewhere PopScene is called before opening the target.
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kSmith);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }
                

            Hub.scene_mgr.ChangeScene(SceneIndex.kSmithUpgrade);

            // The opened scene must carry SmithMainUpgrade, otherwise GetComponent returns null
            // and this throws.
            Hub.scene_mgr.current_scene.GetComponent<SmithMainUpgrade>().SmithSetting();
        }

        //장비 진화 UI로 변경
        public void ChangeToEvolution()
        {
            StartCoroutine(CoroutineEvolution());
        }

        IEnumerator CoroutineEvolution()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kSmith);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            // The evolution button opens the kSmithPromotion scene and sets it up through
            // SmithMainEvolution.
            Hub.scene_mgr.ChangeScene(SceneIndex.kSmithPromotion);
            Hub.scene_mgr.current_scene.GetComponent<SmithMainEvolution>().SmithSetting();
        }

        //장비 합성 UI로 변경
        public void ChangeToCustomize()
        {
            // The customize entry opens the kSmithCompose scene and sets it up through
            // SmithMainCustomize.
            StartCoroutine(CoroutineCustomize());
        }

        IEnumerator CoroutineCustomize()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kSmith);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            Hub.scene_mgr.ChangeScene(SceneIndex.kSmithCompose);
            Hub.scene_mgr.current_scene.GetComponent<SmithMainCustomize>().SmithSetting();
        }

        //장비 수식 각인 UI로 변경
        public void ChangeToEnchant()
        {
            // With a count of zero nothing happens: there is no fade and no message, and the
            // button simply does nothing.
            if (Hub.user._selected_hero.GetItemSetOptionDataListCount() > 0)
            {
                StartCoroutine(CoroutineEnchant());
            }
        }

        IEnumerator CoroutineEnchant()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kSmith);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            // Set-option carving gets no SmithSetting call here, so it must set itself up.
            Hub.scene_mgr.ChangeScene(SceneIndex.kSmithSetOptionCarving);
        }

        //장비 재료 제련 UI로 변경
        public void ChangeToMix()
        {
            // Like enchant, mix is reachable only when the selected hero's mix list count is above
            // zero.
            if (Hub.user._selected_hero.GetItemMixListCount() > 0)
            {
                StartCoroutine(CoroutineMix());
            }
        }

        IEnumerator CoroutineMix()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kSmith);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            // Mix, like enchant, opens without a SmithSetting call.
            Hub.scene_mgr.ChangeScene(SceneIndex.kSmithMix);
        }

        //장비 재료 환원 UI로 변경
        public void ChangeToTrans()
        {                
            StartCoroutine(CoroutineTrans());
        }

        IEnumerator CoroutineTrans()
        {
            Hub.fade.Begin(true);

            SceneManager.instance.ClearPopup1();

            yield return new WaitForEndOfFrame();
            if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kSmith);
            }
            else
            {
                Hub.scene_mgr.PopScene();
            }

            Hub.scene_mgr.ChangeScene(SceneIndex.kSmithTrans);
            // The trans scene must carry SmithMainTrans, or GetComponent returns null and this
            // throws.
            Hub.scene_mgr.current_scene.GetComponent<SmithMainTrans>().SmithSetting();
        }
    }
}
