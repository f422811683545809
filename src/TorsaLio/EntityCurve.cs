/*
 * Moves an entity along a 2D path built from animation curves, for hit reactions
 * (PlayCurveAnimation) and projectiles (PlayProjectileAnimation). Both entry points start through
 * Play, which loads segment 0 of a CurveData and sets that segment's length to the input duration
 * times the segment's scale. Each frame, SampleUpdate advances _factor by deltaTime/duration, and
 * Sample turns the curve values into _position, the per-frame delta _move and the offset from the
 * start _real_move. When the factor leaves 0..1, the next segment is loaded until _loop segments
 * have run; then the end delegate fires and playback stops. Callers read move, real_move and
 * rotate after each SampleUpdate.
 */
using UnityEngine;

namespace TorsaLio
{
	public class EntityCurve
	{
		/// <summary>
		/// Curve id set by the last Play* call; IsAirPlaying checks it, and SampleUpdate resets it
		/// to 0 when playback ends.
		/// </summary>
		public int _curve_type;

		private CurveData _curve_data;

		private AnimationCurve _curve_x;

		private AnimationCurve _curve_y;

		private Vector2 _position;

		/// <summary>
		/// Start and end of the arc: Sample multiplies each curve value by (_to - _from) on its
		/// axis, so a curve value acts as a fraction of the distance or height.
		/// </summary>
		private Vector2 _from;

		private Vector2 _to;

		private float _duration;

		/// <summary>
		/// Duration as passed to Play; each segment's _duration is this times that segment's
		/// _scale.
		/// </summary>
		private float _input_duration;

		/// <summary>
		/// The duration the cached _amount_per_delta was computed for.
		/// </summary>
		private float _temp_duration;

		private float _scale;

		private float _amount_per_delta;

		/// <summary>
		/// Set to 1 for every hit curve and to 0 for kDrop; when it is 0, the final segment's
		/// target height becomes 5 after the bounding delegate fires.
		/// </summary>
		private float _bounding_coefficient;

		private int _loop;

		/// <summary>
		/// Index of the next segment to load; Play loads segment 0 and sets it to 1, so it also
		/// counts the segments started so far.
		/// </summary>
		private int _looping_index;

		private bool _is_shooting;

		private bool _is_play;

		private float _factor;

		private Vector2 _move;

		/// <summary>
		/// Offset from the start point (_position plus _from), unlike _move, which is the change
		/// since the previous sample.
		/// </summary>
		private Vector2 _real_move;

		private Quaternion _rotate;

		private System.Action _end_delegate;

		private System.Action _bounding_delegate;

		public float factor => _factor;

		public Vector2 move => _move;

		public Vector2 real_move => _real_move;

		public Quaternion rotate => _rotate;

		public System.Action end_delegate
		{
			set
			{
				_end_delegate = value;
			}
		}

		public System.Action bounding_delegate
		{
			set
			{
				_bounding_delegate = value;
			}
		}

		/// <summary>
		/// Factor gained per second, 1/_duration, recomputed only when _duration changes; a zero or
		/// negative duration gives 1000, which pushes the factor past 1 on the first frame. E.g. a
		/// duration of 0.5 gives 2, so the factor reaches 1 after half a second.
		/// </summary>
		public float amount_per_delta
		{
			get
			{
				float duration = _duration;
				if (_temp_duration != duration)
				{
					_temp_duration = duration;
					_amount_per_delta = ((duration > 0f) ? (1f / duration) : 1000f);
				}
				return _amount_per_delta;
			}
		}

		/// <summary>
		/// Drops both delegates before clearing; ClearCurve alone keeps them.
		/// </summary>
		public void Init()
		{
			_end_delegate = null;
			_bounding_delegate = null;
			ClearCurve();
		}

		/// <summary>
		/// Stops playback and zeroes the positions and outputs; the curve data, the loop counters
		/// and the delegates keep their values.
		/// </summary>
		public void ClearCurve()
		{
			_from.x = 0f;
			_from.y = 0f;
			_to.x = 0f;
			_to.y = 0f;
			_factor = 0f;
			_position = Vector2.zero;
			_move = Vector2.zero;
			_real_move = Vector2.zero;
			_is_play = false;
		}

		/// <summary>
		/// Advances one frame and returns true while playing. When the factor passes 1, or the
		/// duration is 0, the segment is sampled at its clamped end. Playback then either ends,
		/// because all _loop segments are done, or loads the next segment with position and factor
		/// back at zero.
		/// </summary>
		public bool SampleUpdate()
		{
			if (!_is_play)
			{
				return false;
			}
			float num = Time.deltaTime;
			_ = Time.time;
			_factor += amount_per_delta * num;
			if (_duration == 0f || _factor > 1f || _factor < 0f)
			{
				_factor = Mathf.Clamp01(_factor);
				Sample(_factor);
				// _looping_index counts segments already started, so reaching _loop means the one
				// just finished was the last. E.g. with _loop 2: Play starts segment 0 (index 1),
				// the first overflow loads segment 1 (index 2), and the second overflow ends
				// playback.
				if (_looping_index >= _loop)
				{
					if (_end_delegate != null)
					{
						_end_delegate();
					}
					_curve_type = 0;
					_move = Vector2.zero;
					_real_move = Vector2.zero;
					_is_play = false;
					return false;
				}
				// Fires once, at the switch into the final segment, before that segment is loaded.
				if (_bounding_delegate != null && _looping_index == _loop - 1)
				{
					_bounding_delegate();
					if (_bounding_coefficient == 0f)
					{
						_to.y = 5f;
					}
				}
				// Each new segment measures from a zero origin with _from.y at 0, so _real_move no
				// longer includes the starting stand height, and the next _move is a delta from
				// this new origin.
				_position = Vector2.zero;
				_factor = 0f;
				_from.y = 0f;
				// Reads every array at _looping_index, so each per-segment array in CurveData
				// needs at least _loop entries.
				_curve_x = _curve_data._animation_curve_x[_looping_index];
				_curve_y = _curve_data._animation_curve_y[_looping_index];
				_scale = _curve_data._scale[_looping_index];
				_duration = _input_duration * _scale;
				_looping_index++;
			}
			else
			{
				Sample(_factor);
			}
			return true;
		}

		/// <summary>
		/// Evaluates both curves at factor and scales them by the span on each axis; _move is the
		/// difference from the previous _position, meant to be added to a position each frame.
		/// </summary>
		private void Sample(float factor)
		{
			float x = _position.x;
			float y = _position.y;
			float num = _curve_x.Evaluate(factor);
			float num2 = _curve_y.Evaluate(factor);
			_position.x = num * (_to.x - _from.x);
			_position.y = num2 * (_to.y - _from.y);
			if (_is_shooting)
			{
				// The frame's delta, with x and y swapped, is measured against Vector2.up to give
				// the shot's Z rotation.
				Vector2 normalized = new Vector2(_position.y - y, _position.x - x).normalized;
				float num3 = ContAngle(Vector2.up, normalized);
				_rotate = Quaternion.Euler(new Vector3(0f, 0f, num3));
			}
			_move = new Vector2(_position.x - x, _position.y - y);
			_real_move = new Vector2(_position.x + _from.x, _position.y + _from.y);
		}

		/// <summary>
		/// Shared start for both public entry points: loads segment 0 and resets the factor and the
		/// rate cache, without firing any delegate. Shooting curves start at height 0; hit curves
		/// start at stand_y_pos.
		/// </summary>
		private void Play(CurveData curve_data, float distance, float stand_y_pos, float max_height, float duration, bool is_shooting)
		{
			_curve_data = curve_data;
			_loop = _curve_data._loop_count;
			_looping_index = 0;
			_factor = 0f;
			// With _temp_duration at 0, the first read of amount_per_delta recomputes the rate,
			// unless _duration is also 0, in which case the preset 1000 is used.
			_amount_per_delta = 1000f;
			_temp_duration = 0f;
			_input_duration = duration;
			_curve_x = _curve_data._animation_curve_x[_looping_index];
			_curve_y = _curve_data._animation_curve_y[_looping_index];
			_scale = _curve_data._scale[_looping_index];
			_duration = _input_duration * _scale;
			_looping_index++;
			_from.x = 0f;
			_from.y = (is_shooting ? 0f : stand_y_pos);
			_to.x = distance;
			_to.y = max_height;
			_position = Vector2.zero;
			// Sets the starting sample at factor 0, so the first frame's _move is measured from
			// the curve's start and not from zero.
			_position.x = _curve_x.Evaluate(_factor) * (_to.x - _from.x);
			_position.y = _curve_y.Evaluate(_factor) * (_to.y - _from.y);
			_is_shooting = is_shooting;
			_is_play = true;
		}

		/// <summary>
		/// Looks up the curve type for the hit state in the fixed table, works out a target height
		/// and a duration, and plays the curve; states outside the table do nothing. Distance is
		/// force times the size type's _behit_distance, with force halved for curve types 1, 3 and
		/// 7.
		/// </summary>
		public void PlayCurveAnimation(BeHitState state, float force, float height, float stand_y_pos, ExcelSheetData.SizeType size_type)
		{
			int[] array = new int[10] { 0, 6, 7, 3, 4, 5, 7, 3, 1, 1 };
			int num = (int)state;
			if (num >= 0 && num <= array.Length - 1)
			{
				_curve_type = array[(int)state];
				_bounding_coefficient = 1f;
				CurveData curveData = CurveManager.instance.GetCurveData(_curve_type);
				int num2 = (int)size_type;
				float num3 = height;
				float num4 = curveData._duration;
				float force2 = force;
				if (_curve_type == 3 || _curve_type == 1 || _curve_type == 7)
				{
					force2 = force * 0.5f;
				}
				// States below index 4 scale the height by the size type's _behit_height factor.
				if ((int)state < 4)
				{
					num3 *= Values._behit_height[num2];
				}
				if (state == BeHitState.kAirHit)
				{
					num3 = curveData._height;
				}
				// kAirUpper keeps the height as an absolute value and raises it to stand_y_pos + 1
				// if it is lower; every other state adds stand_y_pos to the height.
				if (state == BeHitState.kAirUpper)
				{
					if (num3 < stand_y_pos)
					{
						num3 = stand_y_pos + 1f;
					}
				}
				else
				{
					num3 += stand_y_pos;
				}
				// These states use the current stand height as the target and start from 0.
				if (state == BeHitState.kAirStop || state == BeHitState.kDrop)
				{
					num3 = stand_y_pos;
					stand_y_pos = 0f;
					if (state == BeHitState.kDrop)
					{
						_bounding_coefficient = 0f;
					}
				}
				// State 0 and kKnockBack keep the curve's own duration; every other state takes
				// its duration from the timeline curve by height.
				if (state != 0 && state != BeHitState.kKnockBack)
				{
					num4 = GetDuration(num3);
				}
				Play(curveData, force2 * Values._behit_distance[num2], stand_y_pos, num3, num4, is_shooting: false);
			}
		}

		/// <summary>
		/// max_height is chosen so that segment 0's y curve at factor 0, times max_height, equals
		/// stand_y_pos. E.g. stand_y_pos 2 and a start value of 0.5 give max_height 4, so the first
		/// sample sits at y = 2. Duration is the data's duration times duration_rate.
		/// </summary>
		public void PlayProjectileAnimation(int curve, float duration_rate, float force, float stand_y_pos)
		{
			_curve_type = curve;
			CurveData projectileCurveData = CurveManager.instance.GetProjectileCurveData(_curve_type);
			float max_height = stand_y_pos / projectileCurveData._animation_curve_y[0].Evaluate(0f);
			float num = duration_rate;
			float duration = projectileCurveData._duration * num;
			Play(projectileCurveData, force, stand_y_pos, max_height, duration, is_shooting: true);
		}

		/// <summary>
		/// True only while playing curve types 1–5 or 7; types 0 and 6, and any other type, return
		/// false.
		/// </summary>
		public bool IsAirPlaying()
		{
			if (_curve_type == 1 || _curve_type == 2 || _curve_type == 3 || _curve_type == 4 || _curve_type == 5 || _curve_type == 7)
			{
				return _is_play;
			}
			return false;
		}

		public bool IsPlaying()
		{
			return _is_play;
		}

		/// <summary>
		/// Repeats the height and duration steps of PlayCurveAnimation without playing anything,
		/// and must be kept in step with it. It returns the input duration before any per-segment
		/// scale, not the sum over all segments, and 0 for states outside the table.
		/// </summary>
		public static float GetCurveTime(BeHitState state, float force, float height, float stand_y_pos, ExcelSheetData.SizeType size_type)
		{
			int[] array = new int[10] { 0, 6, 7, 3, 4, 5, 7, 3, 1, 1 };
			int num = (int)state;
			float result = 0f;
			if (num >= 0 && num <= array.Length - 1)
			{
				CurveData curveData = CurveManager.instance.GetCurveData(array[(int)state]);
				int num2 = (int)size_type;
				float num3 = height;
				float duration = curveData._duration;
				if ((int)state < 4)
				{
					num3 *= Values._behit_height[num2];
				}
				if (state == BeHitState.kAirHit)
				{
					num3 = curveData._height;
				}
				if (state == BeHitState.kAirUpper)
				{
					if (num3 < stand_y_pos)
					{
						num3 = stand_y_pos + 1f;
					}
				}
				else
				{
					num3 += stand_y_pos;
				}
				if (state == BeHitState.kAirStop || state == BeHitState.kDrop)
				{
					num3 = stand_y_pos;
				}
				if (state != 0 && state != BeHitState.kKnockBack)
				{
					duration = GetDuration(num3);
				}
				result = duration;
			}
			return result;
		}

		/// <summary>
		/// Divides the height by the timeline data's _height, evaluates the first x curve there and
		/// multiplies by the timeline duration; a height equal to _height evaluates the curve at 1.
		/// </summary>
		private static float GetDuration(float height)
		{
			CurveData timeLineData = CurveManager.instance.GetTimeLineData();
			return timeLineData._animation_curve_x[0].Evaluate(height / timeLineData._height) * timeLineData._duration;
		}

		/// <summary>
		/// Turns the unsigned 0–180 result of Vector2.Angle into 0–360, using the sign from
		/// AngleDir; a value that would land at 360 wraps to 0.
		/// </summary>
		private float ContAngle(Vector2 fwd, Vector2 target_dir)
		{
			float num = Vector2.Angle(fwd, target_dir);
			if (AngleDir(fwd, target_dir) < 0f)
			{
				num = 360f - num;
				if (num > 359.9999f)
				{
					num -= 360f;
				}
			}
			return num;
		}

		/// <summary>
		/// 2D cross-product sign; with fwd = up (0,1) it equals target_dir.x, which is negative
		/// when the target points left.
		/// </summary>
		private float AngleDir(Vector2 fwd, Vector2 target_dir)
		{
			return (0f - fwd.x) * target_dir.y + fwd.y * target_dir.x;
		}
	}
}
