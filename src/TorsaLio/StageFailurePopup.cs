/*
 * Shows the stage-failure result popup. Open loads it from an asset bundle, parents it under the
 * main canvas popup node and notifies the game world. Start then decides whether the play-again
 * button appears and fills in a random growth tip. Every button handler leaves the network session
 * (the town one only when connected), routes the game world to a destination and destroys the
 * popup. Destroying the popup stops the BGM through OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class StageFailurePopup : MonoBehaviour
    {
        // bundle, resource
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "05_result_fail";

        [SerializeField]
        private GameObject _again_button;
        [SerializeField]
        private Text _power_up_txt;

        /// <summary>
        /// Filled from the BGM player preference when Open runs.
        /// </summary>
        private float _bgm_volume;
        public static void Open()
        {
            // The loaded object is used directly as the popup instance, and the parent path must
            // exist in the scene. Otherwise GameObject.Find returns null and the next line throws.
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            StageFailurePopup as_popup = obj.GetComponent<StageFailurePopup>();
            // sound
            as_popup._bgm_volume = PlayerPrefs.GetFloat("BGM");
            Hub.game_world.OnRuntimeLoadedInSceneHelp(as_popup.gameObject);
        }

        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            if (Hub.game_world.IsCanPlayAgain())
            {
                _again_button.SetActive(true);
            }
            else
            {
                _again_button.SetActive(false);
            }
            string[] power_up_txt = { "kGrowUpGuide01", "kGrowUpGuide02", "kGrowUpGuide03", "kGrowUpGuide04", "kGrowUpGuide05", "kGrowUpGuide06", "kGrowUpGuide07", "kGrowUpGuide08" };
            // With int bounds, Random.Range excludes the maximum, so rand is 0 to 7 and any of the
            // eight keys can be picked.
            int rand = Random.Range(0, power_up_txt.Length);
            _power_up_txt.text = Hub.data_mgr.GetTextHelp(power_up_txt[rand]);
        }

        void OnDestroy()
        {
            // Runs on every destruction, so each button path below also ends the BGM.
            Hub.sound_mgr.StopBGM(0.0f);
        }

        public void OnClickTown()
        {
            // Only this path checks the connection before leaving; the other handlers call Leaved
            // unconditionally.
            if (Hub.net_socket_client.is_connected) { Hub.net_socket_client.Leaved(); }
            Hub.game_world.GoToTown();
            Destroy(gameObject);
        }

        public void OnClickConfirm()
        {
            Hub.net_socket_client.Leaved();
            Hub.game_world.GoToFailedLobby();
            Destroy(gameObject);
        }
        public void OnClickAgain()
        {
            Hub.net_socket_client.Leaved();
            Hub.game_world.GotoPlayAgain();
            Destroy(gameObject);
        }
        public void OnClickShop()
        {
            Hub.net_socket_client.Leaved();
            Hub.game_world.OnClickShop();
            Destroy(this.gameObject);
        }
        public void OnClickPetArcademy()
        {
            Hub.net_socket_client.Leaved();
            Hub.game_world.OnClickPetArcademy();
            Destroy(this.gameObject);
        }

        public void OnClickAlchemy()
        {
            Hub.net_socket_client.Leaved();
            Hub.game_world.OnClickAlchemy();
            Destroy(this.gameObject);
        }

        public void OnClickSkill()
        {
            Hub.net_socket_client.Leaved();
            Hub.game_world.OnClickSkill();
            Destroy(this.gameObject);
        }

        public void OnClickSmith()
        {
            Hub.net_socket_client.Leaved();
            Hub.game_world.OnClickSmith();
            Destroy(this.gameObject);
        }
    }
}
