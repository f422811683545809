/*
 * Debug camera zoom trigger: each digit key 0–9 picks the preset at the same index in _zoom_data
 * and passes its values to the CameraHandler on this GameObject. Start caches the handler once,
 * and Update polls the keys every frame.
 */
using UnityEngine;

namespace TorsaLio
{
    // 디버그용 카메라 줌인.
    public class CameraZoom : MonoBehaviour
    {
        private CameraHandler _camera_handler;
        [System.Serializable]
        public struct ZoomData
        {
            public float time;
            public float speed;
            public float size;
        }
        /// <summary>
        /// Indexed by digit key. Pressing a key whose index is past the array length throws
        /// IndexOutOfRangeException, so ten entries are needed to cover every key.
        /// </summary>
        public ZoomData[] _zoom_data;

        void Start()
        {
            _camera_handler = gameObject.GetComponent<CameraHandler>();
        }

        void Update()
        {
            // Arguments go as time, size, speed, which is not the struct's field order. Because of
            // the return, only the lowest-numbered key pressed in a frame fires.
            if (Input.GetKeyDown(KeyCode.Alpha0)) { _camera_handler.SetZoomEvent(_zoom_data[0].time, _zoom_data[0].size, _zoom_data[0].speed); return; }
            if (Input.GetKeyDown(KeyCode.Alpha1)) { _camera_handler.SetZoomEvent(_zoom_data[1].time, _zoom_data[1].size, _zoom_data[1].speed); return; }
            if (Input.GetKeyDown(KeyCode.Alpha2)) { _camera_handler.SetZoomEvent(_zoom_data[2].time, _zoom_data[2].size, _zoom_data[2].speed); return; }
            if (Input.GetKeyDown(KeyCode.Alpha3)) { _camera_handler.SetZoomEvent(_zoom_data[3].time, _zoom_data[3].size, _zoom_data[3].speed); return; }
            if (Input.GetKeyDown(KeyCode.Alpha4)) { _camera_handler.SetZoomEvent(_zoom_data[4].time, _zoom_data[4].size, _zoom_data[4].speed); return; }
            if (Input.GetKeyDown(KeyCode.Alpha5)) { _camera_handler.SetZoomEvent(_zoom_data[5].time, _zoom_data[5].size, _zoom_data[5].speed); return; }
            if (Input.GetKeyDown(KeyCode.Alpha6)) { _camera_handler.SetZoomEvent(_zoom_data[6].time, _zoom_data[6].size, _zoom_data[6].speed); return; }
            if (Input.GetKeyDown(KeyCode.Alpha7)) { _camera_handler.SetZoomEvent(_zoom_data[7].time, _zoom_data[7].size, _zoom_data[7].speed); return; }
            if (Input.GetKeyDown(KeyCode.Alpha8)) { _camera_handler.SetZoomEvent(_zoom_data[8].time, _zoom_data[8].size, _zoom_data[8].speed); return; }
            if (Input.GetKeyDown(KeyCode.Alpha9)) { _camera_handler.SetZoomEvent(_zoom_data[9].time, _zoom_data[9].size, _zoom_data[9].speed); return; }
        }
    }
}
