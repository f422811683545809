/*
 * Animates a full-screen UI Image's alpha to fade in or out, with a second timer that decides when
 * the image stops blocking raycasts. Begin or Screen set the direction, speed and starting alpha
 * and enable the component. Update then steps both alphas by frame time. On a fade-in, once the
 * image is almost transparent, Update turns the image and the component off and notifies
 * ScriptController.
 */
using UnityEngine;
using UnityEngine.UI;


public class Fade : MonoBehaviour
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private float _duration = 0.55f;
    private float _fade_speed;
    private float _alpha;
    private int _fade_dir;

    [SerializeField]
    private float _duration_collider = 0.55f;
    private float _collider_speed;
    private float _collider_alpha;
    private int _collider_dir;

    public void Begin(bool fade_in)
    {
        // Speed is alpha per second. The default 0.55 s gives about 1.82, so a fade-in from 1
        // reaches the 0.05 cut-off after roughly 0.52 s.
        _fade_speed = (1.0f / _duration);

        if (fade_in == true)
        {
            _fade_dir = -1;
            _alpha = 1f;
        }
        else
        {
            _fade_dir = 1;
            _alpha = 0f;
        }

        Color color = _image.color;
        color.a = _alpha;
        _image.color = color;

        this.enabled = true;
        _image.enabled = true;

        _collider_speed = (1.0f / _duration_collider);

        if (fade_in == true)
        {
            _collider_dir = -1;
            _collider_alpha = 1f;
        }
        else
        {
            _collider_dir = 1;
            _collider_alpha = 0f;
        }

        // Input stays blocked until the collider timer falls to 0.05 on a fade-in. A fade-out
        // leaves input blocked.
        _image.raycastTarget = true;
    }

    public void Screen(Color screen_color)
    {
        Color color = screen_color;
        color.a = 1f;
        _image.color = color;

        // Starts opaque with an upward direction, so Update keeps the screen covered in this
        // colour until Begin is called.
        _fade_speed = 1f;
        _fade_dir = 1;
        _alpha = 1f;

        this.enabled = true;
        _image.enabled = true;

        _collider_speed = 1f;
        _collider_dir = 1;
        _collider_alpha = 1f;
        _image.raycastTarget = true;
    }

    void Update()
    {
        // Returns early while the image is off, for example after a finished fade-in.
        if( _image.enabled == false )
        {
            return;
        }

        _alpha += _fade_dir * _fade_speed * Time.deltaTime;
        _alpha = Mathf.Clamp01(_alpha);

        Color color = _image.color;
        color.a = _alpha;
        _image.color = color;

        _collider_alpha += _collider_dir * _collider_speed * Time.deltaTime;
        _collider_alpha = Mathf.Clamp01(_collider_alpha);

        if(_collider_dir == -1)
        {
            if(_collider_alpha <= 0.05f)
            {
                _image.raycastTarget = false;
            }
        }

        if (_fade_dir == -1)
        {
            if (_image.color.a <= 0.05f)
            {
                this.enabled = false;
                _image.enabled = false;

                TorsaLio.ScriptController.OnEndFadeIn();
            }
        }
    }
}
