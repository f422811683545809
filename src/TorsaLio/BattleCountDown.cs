/*
 * Loads the countdown prefab from an asset bundle and parents it under the in-game HUD. It then
 * counts three seconds down by frame time, shows the whole seconds left, and destroys its own
 * object when the time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 경기 시작 전 3, 2, 1 카운트다운. 다 세면 스스로 닫힌다.
    public class BattleCountDown : MonoBehaviour
    {
        private const string kBundlePath = "05_ingame_hud";
        private const string kResourcePath = "battle_countdown";
        private const int kCount = 3;

        [SerializeField] private Text _count_text;

        private float _time;

        public static BattleCountDown OpenArena()
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            obj.transform.SetParent(GameObject.Find(HierarchyPath.kInGameHud2).transform, false);

            BattleCountDown count_down = obj.GetComponent<BattleCountDown>();
            count_down._time = kCount;
            count_down.Refresh();
            return count_down;
        }

        void Update()
        {
            _time -= Time.deltaTime;
            if (_time <= 0.0f)
            {
                Destroy(gameObject);
                return;
            }
            Refresh();
        }

        /// <summary>
        /// CeilToInt shows 3 while the time is in (2, 3] and 1 while it is in (0, 1]. A 0 is never
        /// shown, because Update destroys the object before refreshing.
        /// </summary>
        private void Refresh()
        {
            if (_count_text != null)
                _count_text.text = Mathf.CeilToInt(_time).ToString();
        }
    }
}
