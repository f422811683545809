/*
 * Drives a sprite overlay's alpha every frame. FadeOut raises alpha to a depth given as a percent,
 * holds it for keep seconds, then fades back to zero. Once alpha is back at zero, Update
 * deactivates the object. ScreenEffect raises alpha to a depth on the UI sorting layer and holds
 * it there. The tint comes from a fixed palette chosen by index.
 */
using UnityEngine;

namespace TorsaLio {
public class FadeInOut : MonoBehaviour{

	private const float kFadeIn = -1f;
	private const float kFadeOut = 1f;

	private float _speed;
	private float _alpha;
	private float _fade_dir;
	private float _depth;

	private float _keep;
	private float _in_time;

	private int _default_layer;
	private int _ui_layer;

	private SpriteRenderer _sprite_renderer;

	Color[] colors = {
		Color.black,
		Color.white,
		Color.red,
		Color.blue,
		Color.yellow
	};

	void Awake(){
		_sprite_renderer = gameObject.GetComponent<SpriteRenderer>();
		_sprite_renderer.color = Color.clear;
		_default_layer = 0;
		_ui_layer = _sprite_renderer.sortingLayerID;
	}

	void Update () {
		if (!Proc()) {
			gameObject.SetActive(false);
		}
	}

	private bool Proc(){
		// Speed is 1/duration, so alpha would cross the full 0–1 range in duration seconds. For
		// example, a duration of 0.5 gives 2 per second, so depth 50 (alpha 0.5) is reached in
		// 0.25 s.
		_alpha += _fade_dir * _speed * Time.deltaTime ;
		_alpha = Mathf.Clamp(_alpha, 0f, _depth);

		Color color = _sprite_renderer.color ;
		color.a = _alpha ;
		_sprite_renderer.color = color ;

		// The exact comparisons below work because Clamp returns the bound itself once alpha
		// passes it.
		if (_fade_dir == kFadeIn) {
			if (_alpha == 0f) {
				return false;
			}
		} else if (_fade_dir == kFadeOut) {
			if (_alpha == _depth) {
				_keep -= Time.deltaTime;
				if(_keep <= 0f)
				{
					FadeIn(_in_time);
                }
            }
		}

		return true;
	}

	public void FadeIn(float duration){
		_fade_dir = kFadeIn;
		_speed = 1f / duration;
	}

	public void FadeOut(float depth, float duration, float keep, float in_time, int c){
		_fade_dir = kFadeOut;
		_depth = depth / 100f;
		_speed = 1f / duration;
		_keep = keep;
		_in_time = in_time;
		Color color = _sprite_renderer.color;
		color.r = colors[c].r;
		color.g = colors[c].g;
		color.b = colors[c].b;
		_sprite_renderer.color = color;
        _sprite_renderer.sortingLayerID = _default_layer ;
	}

	public void ScreenEffect(float depth, float duration, int c)
	{
		_fade_dir = kFadeOut;
		_depth = depth / 100f;
		_speed = 1f / duration;
		_keep = 3.4e+06f;
		Color color = _sprite_renderer.color;
		color.r = colors[c].r; 
		color.g = colors[c].g;
		color.b = colors[c].b;
		_sprite_renderer.color = color;
		_sprite_renderer.sortingLayerID = _ui_layer;
		if (_depth == 0)
		{
			FadeIn(_depth);
		}
	}
	
}

}
