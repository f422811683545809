/*
 * Carries ids and float hp, mp and contribution values; Marshaler sets their order on the wire.
 */
namespace BMCommon
{
    public class PlayerInfoDto
    {
        public long _hero_id;
        public ulong _unique_id;
        public float _hp;
        public float _max_hp;
        public float _mp;
        public float _max_mp;
        public float _contribution;
    }
}
