/*
 * Replays a touch effect where the left mouse button is pressed, placed through the UI camera. The
 * instance property finds or creates a hierarchy object named TouchEffect and adds this component
 * to it. Load must then be called to create the effect under the popup root, because Update does
 * nothing while no effect is loaded.
 */
using UnityEngine;

namespace TorsaLio
{
    // 화면을 누른 자리에 터치 이펙트를 다시 튼다.
    public class TouchEffect : MonoBehaviour
    {
        const string kHierarchyPath = "TouchEffect";
        const string kBundlePath = "00_common";
        const string kResourcePath = "touch_effect";

        static TouchEffect _instance;

        public static TouchEffect instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = GameObject.Find(kHierarchyPath);
                    if (go == null)
                    {
                        go = new GameObject(kHierarchyPath);
                    }
                    _instance = go.AddComponent<TouchEffect>();
                }
                return _instance;
            }
        }

        ReplayTouchEffect _effect = null;

        public void Load()
        {
            GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            // The effect is parented under the third popup root, so it is drawn with that popup
            // layer.
            go.transform.SetParent(GameObject.Find(HierarchyPath.kPopupRoot3).transform, false);
            _effect = go.GetComponent<ReplayTouchEffect>();
        }

        void Update()
        {
            if (_effect != null && Input.GetMouseButtonDown(0))
            {
                Vector3 position = Hub.GetUICamera().ScreenToWorldPoint(Input.mousePosition);
                // Only x and y come from the pointer; the effect keeps its own z, so its depth is
                // unchanged.
                _effect.transform.position = new Vector3(position.x, position.y, _effect.transform.position.z);
                _effect.Replay();
            }
        }
    }
}
