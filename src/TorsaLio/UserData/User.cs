/*
 * Holds the signed-in player's account state: currency balances, stage progress, hero summaries
 * and the active Hero. SetUserInfo copies a server UserInfo into these fields, derives the cleared
 * stage ID and fills hero nicknames. ChooseHero then builds the active Hero, which Update advances
 * every frame. GetHero builds a separate Hero from local save data without making it active.
 * ItemSortDnCompareNormal orders equipment entries for sorted item lists.
 */
using System.Collections.Generic;
using UnityEngine;

using TorsaLio.GameServer;
using TorsaLio.UserData;
using static Define;

namespace TorsaLio.UserData {
    public class User : MonoBehaviour {
        static User _instance;
        /// <summary>
        /// Returns null when no GameObject named "User" exists. Otherwise it adds a User component
        /// to that object and caches it for later calls.
        /// </summary>
        public static User instance {
            get {
                if (_instance == null) {
                    var go = GameObject.Find("User");
                    if (go == null) {
                        return null;
                    }
                    _instance = go.AddComponent<User>();
                }

                return _instance;
            }
        }

        public long _user_id;

        /// <summary>
        /// Each balance lives in a SecurityData.CUInt and is read and written only through its
        /// Value in the properties below.
        /// </summary>
        SecurityData.CUInt _gold;

        SecurityData.CUInt _ruby;

        SecurityData.CUInt _topaz;

        SecurityData.CUInt _mileage;

        SecurityData.CUInt _pstone;

        public string _session_key;

        public long _account_id;

        public string _ds_user_name;


        public List<SimpleHero> _simple_heroes;

        public Hero _selected_hero;

        public List<int> _stage_id_list;
        private int _clear_stage_id;
        private double _last_interval;
        /// <summary>
        /// Stored and returned as-is; nothing here uses it.
        /// </summary>
        private int _last_select_servant;

        public int last_select_servant {
            get { return _last_select_servant; }
            set { _last_select_servant = value; }
        }

        /// <summary>
        /// Unity calls this every frame. It forwards the tick to the active hero once ChooseHero
        /// has created one.
        /// </summary>
        private void Update() {
            if(_selected_hero != null) {
                _selected_hero.Update();
            }
        }
        public uint gold {
            get { return _gold.Value; }
            set {
                _gold.Value = value;
            }
        }

        public uint ruby {
            get { return _ruby.Value; }
            set {
                _ruby.Value = value;
            }
        }

        public uint topaz {
            get { return _topaz.Value; }
            set {
                _topaz.Value = value;
            }
        }

        public uint mileage {
            get { return _mileage.Value; }
            set {
                _mileage.Value = value;
            }
        }

        public uint pstone {
            get { return _pstone.Value; }
            set {
                _pstone.Value = value;
            }
        }

        /// <summary>
        /// Read-only outside; recomputed on each SetUserInfo call.
        /// </summary>
        public int clear_stage_id {
            get {
                return _clear_stage_id;
            }
        }

        /// <summary>
        /// The ruby comparison must happen before the balances are overwritten below, or no change
        /// would ever be seen.
        /// </summary>
        public void SetUserInfo(UserInfo user_info, bool send_player_info = true) {
            bool is_changed_ruby = false;
            if(this.ruby != user_info.ruby) {
                is_changed_ruby = true;
            }

            // When the Steam API is initialized, the user ID comes from the local Steam account
            // instead of the server record.
            if (SteamManager.Initialized) {
                _user_id = (long)Steamworks.SteamUser.GetSteamID().m_SteamID;
            } else {
                _user_id = user_info.user_id;
            }

            gold = user_info.gold;
            ruby = user_info.ruby;
            topaz = user_info.topaz;
            mileage = user_info.mileage;
            pstone = user_info.pstone;
            _stage_id_list = user_info.stage_id_list;

            // Reset first so a null list leaves 0. Otherwise the last non-negative entry wins,
            // encoded as (index + 1) × 10000 + value. For [5, 3, -1], index 0 gives 10005, index 1
            // gives 20003, and -1 is skipped, so 20003.
            _clear_stage_id = 0;

            if(_stage_id_list != null) {
                for(int i = 0; i < _stage_id_list.Count; i++) {
                    if(_stage_id_list[i] >= 0) {
                        _clear_stage_id = (i + 1) * 10000 + _stage_id_list[i];
                    }
                }
            }

            // A null hero list keeps the previous _simple_heroes. Otherwise the server's list is
            // taken over and each entry's nickname is refilled from its data_id.
            if (user_info.simple_heroes != null) {
                _simple_heroes = user_info.simple_heroes;
                for (int i = 0; i < _simple_heroes.Count; ++i) {
                    _simple_heroes[i].nickname = Hero.GetHeroNickName(_simple_heroes[i].data_id);
                }
            }

            // The plugin's PlayerInfo is sent only when the caller allows it and the ruby balance
            // differed from the old value.
            if (send_player_info) {
                // #1. calraro
                {
                    if (is_changed_ruby) {
                        TorsaLio.CalraroPlugin.CalraroPluginManager.instance.PlayerInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a summary from a server hero but does not add it to _simple_heroes; the caller
        /// does that if needed.
        /// </summary>
        public SimpleHero CreateHero(GameServer.Hero new_hero) {
            var simple_hero = new SimpleHero();
            simple_hero.hero_id = new_hero.hero_id;
            simple_hero.data_id = new_hero.data_id;
            simple_hero.nickname = Hero.GetHeroNickName(simple_hero.data_id);
            simple_hero.level = new_hero.level;

            return simple_hero;
        }

        /// <summary>
        /// Replaces any previous active hero with a newly initialized one. Hub.game_world must be
        /// set up, because the tutorial pass runs right after Init.
        /// </summary>
        public void ChooseHero(GameServer.Hero hero, ItemInventory item_inven, SkillInventory skill_inven, StoryStageInventory stage_inven, AbyssBreakStageInventory abyss_break_inven, GuildEmblem guild_emblem, long server_time, string global_switch) {
            _selected_hero = new Hero();
            _selected_hero.Init(
                hero,
                item_inven,
                skill_inven,
                stage_inven,
                abyss_break_inven,
                guild_emblem,
                server_time,
                global_switch
            );

            // # temp tutorial
            {
                Hub.game_world.script_controller.DoTutorialPass();
            }
        }

        /// <summary>
        /// Loads the hero and its item, skill and stage inventories from local save data. It passes
        /// null for the abyss inventory and guild emblem, 0 for server time, and an empty global
        /// switch. The result is not stored in _selected_hero.
        /// </summary>
        public Hero GetHero(long hero_id, int data_id) {
            HeroSaveData hero_save_data = LocalData.GetHero(hero_id, data_id);
            var hero = hero_save_data._hero;
            var item_inven = hero_save_data._item_inven;
            var skill_inven = hero_save_data._skill_inven;
            var stage_inven = hero_save_data._stage_inven;

            Hero new_hero = new Hero();
            new_hero.Init(
                hero,
                item_inven,
                skill_inven,
                stage_inven,
                null,
                null,
                0,
                string.Empty
            );

            return new_hero;
        }
    }

    /// <summary>
    /// Sorts equipment entries descending by most keys. Entries whose data_id has no item data sort
    /// after those with data.
    /// </summary>
    public class ItemSortDnCompareNormal : IComparer<KeyValuePair<long, EquipmentItem>> {
        public int Compare(KeyValuePair<long, EquipmentItem> x, KeyValuePair<long, EquipmentItem> y) {
            ExcelSheetData.itemData item_x = Hub.data_mgr.GetItemData(x.Value.data_id);
            ExcelSheetData.itemData item_y = Hub.data_mgr.GetItemData(y.Value.data_id);

            // Keys in order: IsEquipSort high first, grade high first, level high first,
            // IsTypeSort low first, then data_id, set_option_id and item_id high first. E.g. equal
            // equip and grade values with levels 10 and 7 put the level 10 item first.
            if (item_x != null && item_y != null) {
                // item equip, not-equip
                if (x.Value.IsEquipSort() > y.Value.IsEquipSort()) {
                    return -1;
                } else if (x.Value.IsEquipSort() < y.Value.IsEquipSort()) {
                    return 1;
                }

                // grade
                if (x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) {
                    return -1;
                } else if (x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) {
                    return 1;
                }

                // level
                if (x.Value.level > y.Value.level) {
                    return -1;
                } else if (x.Value.level < y.Value.level) {
                    return 1;
                }


                // item type sort
                if (x.Value.IsTypeSort() > y.Value.IsTypeSort()) {
                    return 1;
                } else if (x.Value.IsTypeSort() < y.Value.IsTypeSort()) {
                    return -1;
                }

                // item_bases
                if (x.Value.data_id > y.Value.data_id) {
                    return -1;
                } else if (x.Value.data_id < y.Value.data_id) {
                    return 1;
                }

                // item set id
                if (x.Value.set_option_id > y.Value.set_option_id) {
                    return -1;
                } else if (x.Value.set_option_id < y.Value.set_option_id) {
                    return 1;
                }

                // item id
                if (x.Value.item_id > y.Value.item_id) {
                    return -1;
                } else if (x.Value.item_id < y.Value.item_id) {
                    return 1;
                }

                // Reached only when every key matches, which includes item_id.
                return 0;
            } else if (item_x != null) {
                return -1;
            } else if (item_y != null) {
                return 1;
            } else {
                return 0;
            }
        }
    }
}
