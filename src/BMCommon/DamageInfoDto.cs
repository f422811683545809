/*
 * Carries damage parameters as public fields with no constructor or logic, so each starts at zero,
 * false or a zero vector.
 */
namespace BMCommon
{
    public class DamageInfoDto
    {
        /// <summary>
        /// Fully qualified because this file has no UnityEngine using directive.
        /// </summary>
        public UnityEngine.Vector2 _position;
        public float _direction;
        public float _attack_power;
        public float _spell_power;
        public int _be_hit_state;
        public float _force;
        public float _height;
        public bool _critical;
        public float _attack_view_power;
        public float _spell_view_power;
        public int _skill_id;
    }
}
