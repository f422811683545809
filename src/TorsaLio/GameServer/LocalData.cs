/*
 * Keeps the current user's save data and the selected hero's save data in static caches and reads
 * them from files on first use. The user cache is keyed by Hub.user._user_id and reloaded when
 * that id changes, which also drops the hero cache. The hero getter then calls GetHero, which
 * reuses the cache when hero_id and data_id match and otherwise reads the file or builds a new
 * hero with NewHero. Missing collections are filled in after each read, so callers can use them
 * without null checks. Save writes both objects back and skips the hero when no hero is selected.
 */
using System.Collections.Generic;
using AssetBundles;
using JsonFx.Json;
using TorsaLio.UserData;

namespace TorsaLio.GameServer
{
    // 스팀판 로컬 저장 데이터. 유저 데이터는 "{user_id}_user_data.sav", 영웅 데이터는 "{user_id}_{영웅 data_id}.sav"
    // (LoginScene.OnClickResetSaveData 가 올리는 파일들)에 암호화된 json 으로 둔다.
    public static class LocalData
    {
        /// <summary>
        /// Starts at -1 with _user_save null, so the first access always reads the file.
        /// </summary>
        static long _loaded_user_id = -1;
        static UserSaveData _user_save = null;
        static HeroSaveData _hero_save = null;

        // 현재 유저의 저장 데이터
        public static UserSaveData _user_save_data
        {
            get
            {
                if (_user_save == null || _loaded_user_id != Hub.user._user_id)
                {
                    _loaded_user_id = Hub.user._user_id;
                    _user_save = Read<UserSaveData>(UserFileName()) ?? new UserSaveData();
                    if (_user_save._user_info == null)
                        _user_save._user_info = new UserInfo();
                    if (_user_save._user_info._integrated_data == null)
                        _user_save._user_info._integrated_data = new IntegratedData();
                    if (_user_save._user_info._clear_achievement_data == null)
                        _user_save._user_info._clear_achievement_data = new Dictionary<string, AchievementValueData>();
                    if (_user_save._user_info.collection_item_dic == null)
                        _user_save._user_info.collection_item_dic = new Dictionary<string, string>();
                    _hero_save = null;
                }
                return _user_save;
            }
        }

        // 선택한 영웅의 저장 데이터
        public static HeroSaveData _hero_save_data
        {
            get
            {
                // On a user change, _user_save_data sets _hero_save to null, so the cache check in
                // GetHero misses and the new user's hero file is read.
                UserSaveData user_save = _user_save_data; // 유저가 바뀌면 영웅 데이터도 다시 읽는다
                var selected = Hub.user._selected_hero;
                // With no hero selected both ids are 0, and Save then skips the hero file.
                long hero_id = selected != null ? selected._hero_id : 0;
                int data_id = selected != null ? selected._data_id : 0;

                // Storing the result here is what makes the next call a cache hit; GetHero itself
                // does not set the cache.
                _hero_save = GetHero(hero_id, data_id);
                return _hero_save;
            }
        }

        public static HeroSaveData GetHero(long hero_id, int data_id)
        {
            if (_hero_save != null && _hero_save._hero.hero_id == hero_id && _hero_save._hero.data_id == data_id)
                return _hero_save;

            // The file is named by data_id alone, so a stored hero with a different hero_id is
            // thrown away and replaced by a new one.
            HeroSaveData save = Read<HeroSaveData>(HeroFileName(data_id));
            if (save == null || save._hero == null || save._hero.hero_id != hero_id)
                save = NewHero(hero_id, data_id);

            // Saves without these collections get empty ones, so later Clear, Add and lookup calls
            // never see null.
            if (save._hero_integrated_data == null)
                save._hero_integrated_data = new HeroIntegratedData();
            if (save._hero_integrated_data.Raid_Clear_ID_List == null)
                save._hero_integrated_data.Raid_Clear_ID_List = new List<int>();
            if (save._clear_raid_time_data == null)
                save._clear_raid_time_data = new Dictionary<string, RaidClearTime>();
            if (save._released_model_id_list == null)
                save._released_model_id_list = new List<int>();
            if (save._stage_inven.story_stage_list == null)
                save._stage_inven.story_stage_list = new List<StoryStage>();
            return save;
        }

        // 저장 파일이 없는 영웅: 유저의 영웅 목록에 있는 값으로 새로 만든다.
        internal static HeroSaveData NewHero(long hero_id, int data_id)
        {
            HeroSaveData save = new HeroSaveData();
            if (Hub.user._simple_heroes != null)
            {
                // Scans the whole list, so when hero_id appears more than once the last match
                // wins.
                for (int i = 0; i < Hub.user._simple_heroes.Count; ++i)
                {
                    if (Hub.user._simple_heroes[i].hero_id == hero_id)
                        save._simple_hero = Hub.user._simple_heroes[i];
                }
            }

            save._hero = new Hero();
            save._hero.hero_id = hero_id;
            save._hero.data_id = data_id;
            // Without a matching summary the hero keeps its default nickname and level.
            if (save._simple_hero != null)
            {
                save._hero.nickname = save._simple_hero.nickname;
                save._hero.level = save._simple_hero.level;
            }

            save._item_inven = new ItemInventory();
            save._item_inven.equipment_item_inventory = new EquipmentItemInventory { item_list = new List<EquipmentItem>() };
            save._item_inven.consumable_item_inventory = new ConsumableItemInventory { item_list = new List<ConsumableItem>() };
            save._item_inven.pet_item_inventory = new PetItemInventory { item_list = new List<PetItem>() };
            save._item_inven.item_preset_inventory = new ItemPresetInventory { item_preset_list = new List<ItemPreset>() };
            save._skill_inven = new SkillInventory { skill_list = new List<Skill>(), skill_preset_list = new List<SkillPreset>() };
            save._stage_inven = new StoryStageInventory();
            save._global_variable = string.Empty;
            return save;
        }

        public static StageClearLevel GetStageClearLevel(int difficulty_level, int stage_data_id)
        {
            List<StoryStage> stage_list = _hero_save_data._stage_inven.story_stage_list;
            for (int i = 0; i < stage_list.Count; ++i)
            {
                // Stages with the id but no clear list are skipped, and a difficulty out of range
                // also falls through, so a list of 2 asked for difficulty 3 gives NONE.
                if (stage_list[i].data_id != stage_data_id || stage_list[i].clear_level_list == null)
                    continue;
                if (difficulty_level >= 0 && difficulty_level < stage_list[i].clear_level_list.Count)
                    return stage_list[i].clear_level_list[difficulty_level];
            }

            return StageClearLevel.STATE_CLEAR_LEVEL_NONE;
        }

        // 클리어한 공격대 목록
        public static List<int> GetRaidStageList()
        {
            return _hero_save_data._hero_integrated_data.Raid_Clear_ID_List;
        }

        public static bool IsCollectedOpenItem(int item_data_id)
        {
            // Keys are decimal strings, so item 1203 is looked up as "1203".
            return _user_save_data._user_info.collection_item_dic.ContainsKey(item_data_id.ToString());
        }

        public static void Save()
        {
            // Writing through the getters loads a changed user or hero before writing, and the
            // true flag matches the one used in Read.
            UtilityFile.WriteStringToFile(UserFileName(), JsonWriter.Serialize(_user_save_data), true);
            HeroSaveData hero = _hero_save_data;
            if (hero._hero.hero_id != 0)
                UtilityFile.WriteStringToFile(HeroFileName(hero._hero.data_id), JsonWriter.Serialize(hero), true);
        }

        static string UserFileName()
        {
            // User 42 gives "42_user_data.sav", and with hero data_id 3 HeroFileName gives
            // "42_3.sav".
            return Hub.user._user_id.ToString() + "_user_data.sav";
        }

        static string HeroFileName(int data_id)
        {
            return Hub.user._user_id.ToString() + "_" + data_id.ToString() + ".sav";
        }

        static T Read<T>(string file_name) where T : class
        {
            string text = UtilityFile.ReadStringFromFile(file_name, "", true);
            // A missing or empty file gives null, which callers turn into a fresh object.
            if (string.IsNullOrEmpty(text))
                return null;

            try
            {
                return JsonReader.Deserialize<T>(text);
            }
            catch (JsonDeserializationException e)
            {
                // Only deserialization errors are caught and logged; the caller then starts from a
                // fresh object, as it does for a missing file.
                UnityEngine.Debug.LogError("LocalData " + file_name + " : " + e.Message);
                return null;
            }
        }
    }
}
