/*
 * Switches the camera between two zoom levels stored in Hub.camera_zoom_value. The value's parity
 * picks which of two GameObjects is shown. Each click flips the value between 0 and 1, then eases
 * the main camera's field of view over about one second toward the matching entry of
 * Hub.camera_fieldOfView.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace TorsaLio
{
    public class CamControl : MonoBehaviour
    {
        [SerializeField] private GameObject x1_object;
        [SerializeField] private GameObject x2_object;

        /// <summary>
        /// Lerp factor from 0 to 1 that SetShadow grows by deltaTime. Each click resets it to 0, so
        /// the ease starts over.
        /// </summary>
        private float _speed = 0;

        private void Start()
        {
            this.Setting();
        }

        private void Update()
        {
        }

        /// <summary>
        /// 시작시세팅
        /// </summary>
        public void Setting()
        {
            if(Hub.camera_zoom_value % 2 == 0)
            {
                this.x1_object.SetActive(true);
                this.x2_object.SetActive(false);
            }
            else
            {
                this.x1_object.SetActive(false);
                this.x2_object.SetActive(true);
            }    
        }

        public void OnClickCamera()
        {
            // (v + 1) % 2 maps 0 to 1 and 1 to 0. A stored value of 5 would give 0.
            Hub.camera_zoom_value = (Hub.camera_zoom_value + 1) % 2;
            _speed = 0;

            if(Hub.camera_zoom_value % 2 == 0)
            {
                this.x1_object.SetActive(true);
                this.x2_object.SetActive(false);
            }
            else
            {
                this.x1_object.SetActive(false);
                this.x2_object.SetActive(true);
            }    

            StartCoroutine(this.SetShadow());
        }

        public IEnumerator SetShadow()
        {
            while(true)
            {
                _speed += Time.deltaTime;
                _speed = Mathf.Clamp01(_speed);

                // Each frame lerps from the current field of view, and _speed keeps rising, so the
                // view converges on the target. It lands on the target exactly when _speed reaches
                // 1.
                Hub.main_camera.fieldOfView = Mathf.Lerp(Hub.main_camera.fieldOfView, Hub.camera_fieldOfView[Hub.camera_zoom_value], _speed);
                // The visible world size depends on field of view, so the handler's view extents
                // are refreshed every frame of the ease.
                Hub.game_world.camera_handler.ResetZoom();

                // Reached once about one second of deltaTime has built up.
                if(_speed == 1)
                    break;

                yield return null;
            }
        }
    }
}
