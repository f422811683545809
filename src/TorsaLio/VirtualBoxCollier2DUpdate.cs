/*
 * Every frame, calls Utill.SetBoxCollider2DFromImage with the Image and BoxCollider2D on this
 * GameObject, both cached once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class VirtualBoxCollier2DUpdate : MonoBehaviour
    {
        Image _image;
        BoxCollider2D _box2d;

        void Start()
        {
            _image = GetComponent<Image>();
            _box2d = GetComponent<BoxCollider2D>();
        }

        void Update()
        {
            Utill.SetBoxCollider2DFromImage(_image, _box2d);
        }
    }
}
