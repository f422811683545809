/*
 * Holds an entity id and current and maximum hp, which Marshaler sends in three slots.
 */
namespace BMCommon
{
    public class MonsterInfoDto
    {
        public int _entity_id;
        public float _hp;
        public float _max_hp;
    }
}
