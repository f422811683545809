/*
 * Serializable containers for animation curve sets. CurveData groups the per-axis curves, scale
 * values and timing, and Curve holds an indexed array of them for editing in the Inspector.
 */
using UnityEngine;

namespace TorsaLio
{
    [System.Serializable]
    public class CurveData
    {
        public int _loop_count;
        public float _height;
        public AnimationCurve[] _animation_curve_x;
        public AnimationCurve[] _animation_curve_y;
        public float[] _scale;
        public float _duration;
    }
    // 커브 데이터를 모음.
    // 0.behit 1.air_hit 2.-- 3.upper 4.air_stop 5.drop 6.knockback 7.knockdown
    public class Curve : MonoBehaviour
    {
        [HeaderAttribute("0.behit 1.air_hit 2.-- 3.upper 4.air_stop 5.drop 6.knockback 7.knockdown")]
        public CurveData[] _curve_data;
    }
}
