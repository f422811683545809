/*
 * Shows a popup about another arena player's hero. It loads its own prefab and fills in the name,
 * level, rank and score. It also places an idle hero model skinned with that hero's gear, builds
 * skill and equipment icons, and works out the displayed stats from the hero tables plus the
 * equipped items. Open is the entry point: it calls Setting before the component is enabled, and
 * Setting fills _equip_items once for CalculateStat and UpdateEquipItem to read. Closing goes
 * through the escape callback pushed in Open, and _is_escape_close_apply tells OnDestroy whether
 * that entry still has to be popped.
 */
using DG.Tweening;
using ExcelSheetData;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ArenaUserInfoPopup : MonoBehaviour
    {
        /// <summary>
        /// Asset bundle name and prefab name that Open loads to create the popup instance.
        /// </summary>
        private const string kBundlePath    = "09_arena";
        private const string kResourcePath  = "arena_userinfo_popup";

        /// <summary>
        /// Anchor under which the loaded hero model is parented; its layer is also copied onto that
        /// model.
        /// </summary>
        [SerializeField] private GameObject _hero_skin_obj = null;
        [SerializeField] private Image _back_image = null;
        [SerializeField] private Image _user_icon = null;
        [SerializeField] private Text _user_lv = null;
        [SerializeField] private Text _user_id = null;
        [SerializeField] private Text _user_ranking = null;
        [SerializeField] private Text _user_score = null;

        /// <summary>
        /// Item and skin frames: only one is shown at a time, and OnClickTab swaps them.
        /// </summary>
        [SerializeField] private GameObject _item_frame = null;
        [SerializeField] private GameObject _skin_frame = null;

        [Header("HeroItem")]
        [SerializeField] private GameObject _helmat_obj = null;
        [SerializeField] private GameObject _armor_obj = null;
        [SerializeField] private GameObject _weapon_obj = null;
        [SerializeField] private GameObject _necklace_obj = null;
        [SerializeField] private GameObject _belt_obj = null;
        [SerializeField] private GameObject _wing_obj = null;

        [Header("HeroItemSkin")]
        [SerializeField] private GameObject _skin_head_obj = null;
        [SerializeField] private GameObject _skin_body_obj = null;
        [SerializeField] private GameObject _skin_weapon_obj = null;
        [SerializeField] private GameObject _skin_wing_obj = null;
        [SerializeField] private GameObject _skin_accessory1_obj = null;
        [SerializeField] private GameObject _skin_accessory2_obj = null;

        [SerializeField] private Text _hp_text = null;
        [SerializeField] private Text _attack_text = null;
        [SerializeField] private Text _spell_text = null;
        [SerializeField] private Text _attack_def_text = null;
        [SerializeField] private Text _spell_def_text = null;

        [SerializeField] private Transform _skill_super = null;

        [Header("Tab")]
        [SerializeField] private TabButton[]    _tab_objs = new TabButton[(int)Category.kEnd];
        /// <summary>
        /// Parents for the normal skill icons, indexed by skill slot; slot 4 uses _skill_super
        /// instead.
        /// </summary>
        [SerializeField] private List<Transform> _skill_icon_list = new List<Transform>();

        /// <summary>
        /// One icon per slot type from kHelmet through kWing, created in Setting and shown or
        /// hidden by UpdateEquipItem.
        /// </summary>
        private Dictionary<ItemType, ItemIcon> _equip_icons = new Dictionary<ItemType, ItemIcon>();

        private Category            _selected_category = 0;

        /// <summary>
        /// Equipped items keyed by their table ItemType. When two equipped items share a type, the
        /// later one in the server list replaces the earlier one.
        /// </summary>
        private Dictionary<ItemType, UserData.ItemBase> _equip_items = new Dictionary<ItemType, UserData.ItemBase>();

        private EscapeManager _escape_manager { get; set; } = null;
        /// <summary>
        /// True while this popup's EscapeClose is still on the escape stack; cleared by EscapeClose
        /// just before it destroys the object.
        /// </summary>
        private bool _is_escape_close_apply { get; set; } = false;

        public static void Open(long ranking, int score, GameServer.ArenaHeroEquipment arena_hero_equipment)
        {
            // The loaded prefab is placed under the popup canvas with worldPositionStays false, so
            // it keeps its own local layout.
            var arena_popup = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            arena_popup.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            var script      = arena_popup.GetComponent<ArenaUserInfoPopup>();
            // Setting runs before enabled is set and before the escape callback is pushed, so all
            // content is filled in by the time the popup becomes active.
            script.Setting(ranking, score, arena_hero_equipment);
            script.enabled  = true;
            script._is_escape_close_apply = true;

            script._escape_manager = EscapeManager.instance;
            script._escape_manager.Push(script.EscapeClose);
        }

        private void Setting(long ranking, int score, GameServer.ArenaHeroEquipment arena_hero_equipment)
        {
            // Each tab gets OnClickTab as its callback and starts with index 0 (items) selected.
            // The frames keep their prefab visibility until a tab is clicked.
            for (int i = 0; i < _tab_objs.Length; ++i)
            {
                _tab_objs[i].Setting(i, OnClickTab);
                _tab_objs[i].SetSelected(0);
            }

            for (int i = 0; i < arena_hero_equipment.equipment_item_list.Count; ++i)
            {
                // The table entry is needed for its ItemType, which is the dictionary key. Items
                // whose IsEquip is false are skipped.
                var item_data = Hub.data_mgr.GetItemData(arena_hero_equipment.equipment_item_list[i].data_id);

                if (arena_hero_equipment.equipment_item_list[i].IsEquip())
                {
                    _equip_items[item_data.ItemType] = arena_hero_equipment.equipment_item_list[i] as UserData.ItemBase;
                }
            }

            // Walks the ItemType values from kHelmet to kWing inclusive. Any value in that range
            // with no case in GetEquipTransform gets a null parent.
            for (int i = (int)ItemType.kHelmet; i <= (int)ItemType.kWing; ++i)
            {
                _equip_icons[(ItemType)i] = ItemIcon.Create(GetEquipTransform((ItemType)i), OnClickItem);
            }

            var hero_data = Hub.data_mgr.GetHeroData(arena_hero_equipment.hero_data_id);
            _user_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroFaceIconBundlePath(), AssetBundlePath.GetHeroFaceIconPath((int)hero_data.Class));

            var hero_game_obj = AssetBundleManager.Load(AssetBundlePath.GetHeroClassPath(hero_data.Class), AssetBundlePath.GetHeroPrefabPath(hero_data.Class), false) as GameObject;
            // Applies the equipped items' skins to the fresh model before it is shown. The false
            // flag is passed through as given.
            Hub.game_world.UpdateHeroSkin(hero_game_obj, hero_data.Class, _equip_items, false);
            // The name is copied from the player's own hero object in the game world, and the
            // layer from the popup anchor.
            hero_game_obj.name  = Hub.game_world.hero_game_obj.name;
            hero_game_obj.layer = _hero_skin_obj.layer;
            hero_game_obj.transform.SetParent(_hero_skin_obj.transform, false);
            // Plays the idle animation looping on track 0.
            hero_game_obj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName.IndexToString(AnimationIndex.kIdle), true);

            _user_id.text           = arena_hero_equipment.nickname;
            _user_lv.text           = string.Format("Lv.{0}", arena_hero_equipment.level);
            _user_ranking.text      = string.Format(Hub.GetLang(GlobalText.kTh), ranking);
            // n0 adds group separators and no decimals, so a score of 12345 shows as 12,345 in an
            // English culture.
            _user_score.text        = string.Format(Hub.GetLang(GlobalText.kArenaPoint), score.ToString("n0"));

            // skill list
            for (int i = 0; i < arena_hero_equipment.skill_list.Count; ++i)
            {
                // A data_id of 0 or less marks an empty skill slot, and no icon is made for it.
                if (arena_hero_equipment.skill_list[i].data_id > 0)
                {
                    // Slot 4 is the special skill with its own parent. Every other filled slot i
                    // needs an entry at _skill_icon_list[i].
                    if (i == 4)
                    {
                        // 싱클 스킬
                        var skill = SkillIcon.Create(_skill_super, arena_hero_equipment.skill_list[i]);
                        skill.name_view = false;
                        skill.UpdateIcon();
                    }
                    else
                    {
                        // 일반 스킬
                        var skill = SkillIcon.Create(_skill_icon_list[i],arena_hero_equipment.skill_list[i]);
                        skill.name_view = false;
                        skill.UpdateIcon();
                    }
                }
            }

            // equip
            {
                // Both calls read _equip_items, which is fully filled earlier in this method.
                CalculateStat(arena_hero_equipment);
                UpdateEquipItem();
            }
        }

        public void OnClickItemTab()
        {
            OnClickTab(0);
        }

        public void OnClickSkinTab()
        {
            OnClickTab(1);
        }

        /// <summary> tab_type에 따른 Tab obj setting </summary>
        /// <param name="tab_type">0: Item, 1: Skin</param>
        private void OnClickTab(int tab_type)
        {
            for (int i = 0; i < _tab_objs.Length; ++i)
            {
                _tab_objs[i].SetSelected(tab_type);
            }

            // Tab 0 shows the item frame on a white background, and any other value shows the skin
            // frame on a yellow one.
            if (tab_type == 0)
            {
                _back_image.GetComponent<Image>().color = Color.white;

                _item_frame.SetActive(true);
                _skin_frame.SetActive(false);
            }
            else
            {
                _back_image.GetComponent<Image>().color = Color.yellow;

                _item_frame.SetActive(false);
                _skin_frame.SetActive(true);
            }
        }

        private void OnClickItem(ItemIcon item_icon)
        {
            // nothing
        }

        private void UpdateEquipItem()
        {
            // equip
            foreach(var icon in _equip_icons)
            {
                icon.Value.gameObject.SetActive(false);
            }

            foreach(var item in _equip_items)
            {
                // Only equip-type items get an icon, and their table ItemType must be a key in
                // _equip_icons, meaning kHelmet through kWing; any other key makes the dictionary
                // indexer throw.
                if(item.Value.IsEquipTypeItem() == true)
                {
                    var data = Hub.data_mgr.GetItemData(item.Value.data_id);
                    _equip_icons[data.ItemType].Init(item.Value);
                    _equip_icons[data.ItemType].gameObject.SetActive(true);
                }
            }
        }

        private void CalculateStat(GameServer.ArenaHeroEquipment arena_hero_equipment)
        {
            var stat                = new Stat();
            var hero_data           = Hub.data_mgr.GetHeroData(arena_hero_equipment.hero_data_id);
            var hero_growth_data    = Hub.data_mgr.GetHeroGrowthData(hero_data.Position);

            stat.Init();
            // Growing stats are base plus growth times level. For example, an HpMax of 100 with
            // growth 10 at level 5 gives 150.
            stat.Add(StatType.kHpMax,           hero_data.HpMax             + hero_growth_data.HpMax            * arena_hero_equipment.level);
            stat.Add(StatType.kAttack,          hero_data.Attack            + hero_growth_data.Attack           * arena_hero_equipment.level);
            stat.Add(StatType.kSpell,           hero_data.Spell             + hero_growth_data.Spell            * arena_hero_equipment.level);
            stat.Add(StatType.kAttackDefense,   hero_data.AttackDefense     + hero_growth_data.AttackDefense    * arena_hero_equipment.level);
            stat.Add(StatType.kSpellDefense,    hero_data.SpellDefense      + hero_growth_data.SpellDefense     * arena_hero_equipment.level);
            // Move speed, max damage rate and HP regen come from the hero table only and do not
            // scale with level.
            stat.Add(StatType.kMoveSpeed,       hero_data.MoveSpeed);
            stat.Add(StatType.kMaxDamageRate,   hero_data.MaxAttackRate);
            stat.Add(StatType.kHpRegen,         hero_data.HpRegen);

            foreach(var item in _equip_items)
            {
                // Each item may add to the stat as equipment, as a pet, or as both. Items that are
                // neither add nothing.
                var equipment = item.Value as UserData.EquipmentItem;
                if(equipment != null)
                {
                    equipment.ApplyStat(stat);
                }

                var pet = item.Value as UserData.PetItem;
                if(pet != null)
                {
                    pet.ApplyStat(stat);
                }
            }

            // Values are cast to int, which cuts off the fraction. HP is read through GetMaxHp
            // rather than Get(kHpMax).
            _hp_text.text           = ((int)stat.GetMaxHp()).ToString();
            _attack_text.text       = ((int)stat.Get(StatType.kAttack)).ToString();
            _spell_text.text        = ((int)stat.Get(StatType.kSpell)).ToString();
            _attack_def_text.text   = ((int)stat.Get(StatType.kAttackDefense)).ToString();
            _spell_def_text.text    = ((int)stat.Get(StatType.kSpellDefense)).ToString();
        }

        private Transform GetEquipTransform(ItemType item_type)
        {
            switch (item_type)
            {
                case ItemType.kHelmet:  return _helmat_obj.transform;
                case ItemType.kArmor:   return _armor_obj.transform;
                case ItemType.kWeapon:  return _weapon_obj.transform;
                // kPants is shown in the slot object named _necklace_obj.
                case ItemType.kPants:   return _necklace_obj.transform;
                case ItemType.kBelt:    return _belt_obj.transform;
                case ItemType.kWing:    return _wing_obj.transform;
                default:                return null;
            }
        }

        /// <summary> Call by events </summary>
        public void OnClickClose()
        {
            // While the escape entry is still registered, closing goes through EscapeManager.Run
            // instead of destroying the object directly.
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Run();
            }
            else
            {
                RunClose();
            }
        }

        private void RunClose()
        {
            Destroy(gameObject);
        }

        private void EscapeClose()
        {
            // The flag is cleared before Destroy so that OnDestroy does not pop the escape stack a
            // second time.
            _is_escape_close_apply = false;
            RunClose();
        }

        private void OnDestroy()
        {
            // Pops only when the object is destroyed while its escape entry is still registered,
            // for example when it is destroyed by some way other than EscapeClose.
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Pop();
            }
        }

        /// <summary>
        /// Tab ids used by TabButton and OnClickTab; kEnd is the tab count.
        /// </summary>
        private enum Category
        {
            kItem = 0,
            kSkin,

            kEnd
        }
    }
}
