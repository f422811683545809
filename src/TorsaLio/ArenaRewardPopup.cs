/*
 * Loads the arena ranking reward popup from its asset bundle and parents it under the popup
 * canvas; OnClose destroys the popup object, and there is no other setup or state.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TorsaLio
{
    public class ArenaRewardPopup : MonoBehaviour
    {

        private const string kBundlePath = "09_arena";
        private const string kResourcePath = "arena_ranking_reward_popup";

        public static void Open()
        {
            GameObject popup_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            popup_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
        }

        void OnClose()
        {
            Destroy(gameObject);
        }
    }
}
