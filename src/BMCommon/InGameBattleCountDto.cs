/*
 * Declares three data classes with only public fields. InGameBattleCountDto nests ItemDto and
 * SkillDto as one pet item plus arrays of equipment items and skills.
 */
namespace BMCommon
{
    public class ItemDto
    {
        public long _item_id;
        public int _item_data_id;
        public int _item_level;
        public int _item_grade;
    }

    public class SkillDto
    {
        public int _skill_id;
        public float _max_attack;
        public float _max_spell;
        public float _max_critical_attack;
        public float _max_critical_spell;
    }

    /// <summary>
    /// The level, HP, MP and attack-maximum fields are value types, so each defaults to zero.
    /// </summary>
    public class InGameBattleCountDto
    {
        public int _client_hero_level;

        public float _hero_max_hp;
        public float _hero_max_mp;
        public float _hero_cur_hp;
        public float _hero_cur_mp;
        public float _default_attack_max;
        public float _default_critical_attack_max;
        public float _skill_attack_max;
        public float _skill_critical_attack_max;

        /// <summary>
        /// These reference fields have no initializers, so the item and both arrays stay null until
        /// a caller assigns them.
        /// </summary>
        public ItemDto _client_pet_item;
        public ItemDto[] _client_equipment_item_list;
        public SkillDto[] _skill_list;
    }
}
