/*
 * Holds one hero's saved state as public fields with no logic: the hero, its item, skill and
 * story-stage inventories, raid records and item creation counters, tagged with a save-file
 * version.
 */
namespace TorsaLio.GameServer
{
    using System.Collections.Generic;

    public class HeroSaveData
    {
        public int _save_file_version;
        public TorsaLio.UserData.SimpleHero _simple_hero;
        public Hero _hero;
        public ItemInventory _item_inven;
        public SkillInventory _skill_inven;
        public StoryStageInventory _stage_inven;
        public int _sky_alter_clear_stage_data_id;
        public string _global_variable;
        public List<int> _released_model_id_list;
        public HeroIntegratedData _hero_integrated_data;
        public Dictionary<string, RaidClearTime> _clear_raid_time_data;
        public Dictionary<string, RaidEnterHeroData> _raid_enter_hero_data;
        public long _create_equipment_item_count;
        public long _create_pet_item_count;
        public long _create_consumable_item_count;
    }
}
