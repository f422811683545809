/*
 * Collects a hero's battle figures: the client's hero level and gear, maximum and current HP and
 * MP, per-skill peak values, and the highest normal and critical attack values.
 */
using System;


using ExcelSheetData;

namespace TorsaLio.GameServer
{
    public class InGameBattleCount
    {
        //계정 정보
        public int client_hero_level = 0;
        /// <summary>
        /// An array rather than a List, like skill_list; null until filled.
        /// </summary>
        public GameBattleItem[] client_equipment_item_list = null;
        public GameBattleItem client_pet_item = null;

        //최대 체력 & 마력

        public float hero_max_hp = 0.0f;
        public float hero_max_mp = 0.0f;

        //배틀 중 체력 & 마력
        public float hero_cur_hp = 0.0f;
        public float hero_cur_mp = 0.0f;

        //HIT
        public GameBattleSkill[] skill_list = null;

        //애니메이션 공격
        public float default_attack_max = 0.0f;
        public float default_critical_attack_max = 0.0f;
        public float skill_attack_max = 0.0f;
        public float skill_critical_attack_max = 0.0f;
    }

    /// <summary>
    /// Compact item description used inside the battle counts: id, data id, level and grade.
    /// </summary>
    public class GameBattleItem
    {
        public Int64 item_id = 0;
        public int item_data_id = 0;
        public int item_level = 0;
        public int item_grade = 0;
    }

    /// <summary>
    /// Per-skill maximum attack and spell values, each with a critical variant.
    /// </summary>
    public class GameBattleSkill
    {
        public int skill_id = 0;
        public float max_attack = 0.0f;
        public float max_spell = 0.0f;
        public float max_critical_attack = 0.0f;
        public float max_critical_spell = 0.0f;
    }
}
