/*
 * Holds a hero's equipment, pet and consumable inventories and the equip presets, and keeps
 * derived state in step with them. ChangeInventory replaces whichever sections the server sent and
 * rebuilds presets through SetItemPresetInventory. It then clears stale new-item marks and calls
 * RefreshEquipItems, which re-links preset entries to inventory objects, takes the active preset
 * as _equip_items, recomputes the boss skill and updates the smithy and pet academy guide flags.
 * The sort methods copy an inventory into a list, sort it with a comparer and return a fresh
 * dictionary built in that order. AddSkillInventory merges skills and rebuilds the equipped skill
 * array from the active skill preset.
 */
using System.Collections.Generic;
using ExcelSheetData;
using TorsaLio.GameServer;

namespace TorsaLio.UserData
{
    // 인벤토리 (장비, 소비, 펫), 장착 프리셋, 정렬, 스킬
    public partial class Hero
    {
        /// <summary>
        /// Keyed by item_id. ChangeInventory clears and refills these same dictionary objects, so
        /// anything holding a reference to one sees the new contents.
        /// </summary>
        public Dictionary<long, EquipmentItem> _item_inventory = new Dictionary<long, EquipmentItem>();
        public Dictionary<long, PetItem> _pet_item_inventory = new Dictionary<long, PetItem>();
        public Dictionary<long, ConsumableItem> _consumable_item_inventory = new Dictionary<long, ConsumableItem>();
        /// <summary>
        /// Slot capacities sent by the server; the IsXxxFull checks compare item counts against
        /// these.
        /// </summary>
        public int _item_inventory_size;
        public int _pet_inventory_size;
        public int _consumable_inventory_size;

        // 프리셋별 장착 아이템 (부위 -> 아이템), 그 중 선택된 프리셋이 _equip_items
        public Dictionary<ItemType, ItemBase>[] _preset_equip_items = new Dictionary<ItemType, ItemBase>[0];
        /// <summary>
        /// After RefreshEquipItems this is the same dictionary object as the active preset's entry,
        /// not a copy, so a write to one shows in the other.
        /// </summary>
        public Dictionary<ItemType, ItemBase> _equip_items = new Dictionary<ItemType, ItemBase>();
        public int _preset_size;
        public int _active_preset_idx;
        /// <summary>
        /// Falls back to 0 when no sent preset matches _active_preset_idx.
        /// </summary>
        int _active_preset_slot;                    // _active_preset_idx 프리셋의 _preset_equip_items 위치

        // 장착 요청(EquipItems)에 보낼 값
        public int _save_preset_idx;
        public List<long> _save_equipment_item_id_list = new List<long>();
        public long _save_pet_item_id;

        // 스킬
        public Dictionary<int, Skill> _skills = new Dictionary<int, Skill>();
        public List<SkillPreset> _skill_preset_list = new List<SkillPreset>();
        public int _active_skill_preset_idx;
        /// <summary>
        /// Indexed like the active skill preset's id list; a slot is null when that skill id is not
        /// in _skills.
        /// </summary>
        public Skill[] _equip_skill_list = new Skill[0];
        public Skill _boss_skill;                   // 세트 옵션으로 얻는 보스 스킬

        /// <summary>
        /// Set only by RefreshSmithGuideMark and RefreshPetAcademyGuideMark, and read through the
        /// properties below.
        /// </summary>
        bool _is_guide_smith_ui;
        bool _is_guide_pet_academy_ui;
        bool _is_guide_alchemy_ui;
        bool _is_guide_item_enchant_ui;

        public bool IsGuideSmithUI { get { return _is_guide_smith_ui; } }
        public bool IsGuidePetAcademyUI { get { return _is_guide_pet_academy_ui; } }
        public bool IsGuideAlchemyUI { get { return _is_guide_alchemy_ui; } }
        public bool IsGuideItemEnchantUI { get { return _is_guide_item_enchant_ui; } }

        // 서버가 보낸 인벤토리로 교체 (보낸 부분만)
        public void ChangeInventory(ItemInventory item_inven)
        {
            // A null packet leaves everything unchanged, including the equipped items and guide
            // flags.
            if (item_inven == null)
                return;

            // A section is replaced only when present. A present section with a null item_list
            // empties that inventory, and a repeated item_id keeps the last item because the
            // indexer overwrites.
            if (item_inven.equipment_item_inventory != null)
            {
                _item_inventory.Clear();
                if (item_inven.equipment_item_inventory.item_list != null)
                {
                    foreach (EquipmentItem item in item_inven.equipment_item_inventory.item_list)
                        _item_inventory[item.item_id] = item;
                }
                _item_inventory_size = item_inven.equipment_item_inventory.item_slot_size;
            }

            if (item_inven.pet_item_inventory != null)
            {
                _pet_item_inventory.Clear();
                if (item_inven.pet_item_inventory.item_list != null)
                {
                    foreach (PetItem item in item_inven.pet_item_inventory.item_list)
                        _pet_item_inventory[item.item_id] = item;
                }
                _pet_inventory_size = item_inven.pet_item_inventory.item_slot_size;
            }

            if (item_inven.consumable_item_inventory != null)
            {
                _consumable_item_inventory.Clear();
                if (item_inven.consumable_item_inventory.item_list != null)
                {
                    foreach (ConsumableItem item in item_inven.consumable_item_inventory.item_list)
                        _consumable_item_inventory[item.item_id] = item;
                }
                _consumable_inventory_size = item_inven.consumable_item_inventory.item_slot_size;
            }

            // Presets are rebuilt only when sent; otherwise the old presets stay, and
            // RefreshEquipItems re-links them to the new inventory objects.
            if (item_inven.item_preset_inventory != null)
                SetItemPresetInventory(item_inven.item_preset_inventory);

            // Runs before RefreshEquipItems, so the preset items it reports are the objects the
            // presets held before re-linking.
            CleanNewItemCheck();
            RefreshEquipItems();
        }

        void SetItemPresetInventory(ItemPresetInventory preset_inven)
        {
            // A null preset list is treated as empty, which leaves no presets and an empty
            // _equip_items after the refresh.
            List<ItemPreset> preset_list = preset_inven.item_preset_list ?? new List<ItemPreset>();

            _preset_size = preset_inven.preset_size;
            _active_preset_idx = preset_inven.active_preset_idx;
            _preset_equip_items = new Dictionary<ItemType, ItemBase>[preset_list.Count];
            _active_preset_slot = 0;

            for (int i = 0; i < preset_list.Count; ++i)
            {
                // If several presets share the active index the last one wins; if none matches,
                // slot 0 stays selected.
                if (preset_list[i].preset_idx == _active_preset_idx)
                    _active_preset_slot = i;

                var equip_items = new Dictionary<ItemType, ItemBase>();
                if (preset_list[i].equipment_item_list != null)
                {
                    foreach (EquipmentItem item in preset_list[i].equipment_item_list)
                        equip_items[Hub.data_mgr.GetItemData(item.data_id).ItemType] = item;
                }
                // The pet is keyed under kPet directly, overwriting any equipment entry whose data
                // type resolved to kPet.
                if (preset_list[i].pet_item != null)
                    equip_items[ItemType.kPet] = preset_list[i].pet_item;

                _preset_equip_items[i] = equip_items;
            }
        }

        // 프리셋의 아이템을 인벤토리의 같은 아이템으로 맞추고, 선택된 프리셋을 장착 아이템으로
        void RefreshEquipItems()
        {
            // Each preset entry is swapped for the inventory object with the same item_id and
            // kind, so presets share instances with the inventory. Entries not found in the
            // inventory keep the preset's own object.
            for (int i = 0; i < _preset_equip_items.Length; ++i)
            {
                // The keys are copied first because the loop writes back into the same dictionary
                // it walks.
                var types = new List<ItemType>(_preset_equip_items[i].Keys);
                foreach (ItemType type in types)
                {
                    ItemBase item = _preset_equip_items[i][type];
                    EquipmentItem equipment;
                    PetItem pet;
                    if (item is EquipmentItem && _item_inventory.TryGetValue(item.item_id, out equipment))
                        _preset_equip_items[i][type] = equipment;
                    else if (item is PetItem && _pet_item_inventory.TryGetValue(item.item_id, out pet))
                        _preset_equip_items[i][type] = pet;
                }
            }

            // An out-of-range slot, such as 0 when there are no presets, yields a new empty
            // dictionary instead of an index error.
            _equip_items = _active_preset_slot < _preset_equip_items.Length ? _preset_equip_items[_active_preset_slot] : new Dictionary<ItemType, ItemBase>();

            // Only a positive id creates a boss skill, built with just its data_id set; zero or
            // less clears it.
            int boss_skill_id = ItemBase.GetBossSkillID(new List<ItemBase>(_equip_items.Values));
            _boss_skill = boss_skill_id > 0 ? new Skill() { data_id = boss_skill_id } : null;

            // These read _equip_items, so they must run after it is reassigned above.
            RefreshStat();
            RefreshSmithGuideMark();
            RefreshPetAcademyGuideMark();
        }

        void CleanNewItemCheck()
        {
            // Marks are cleaned only for the selected hero and only once the checker has hero
            // data; otherwise nothing happens.
            if (Hub.user == null || Hub.user._selected_hero != this || NewItemChecker.Instance._hero_data == null)
                return;

            // Items are gathered from every preset, not only the active one, so an item used in
            // several presets appears more than once.
            var preset_equipments = new List<EquipmentItem>();
            var preset_pets = new List<PetItem>();
            for (int i = 0; i < _preset_equip_items.Length; ++i)
            {
                foreach (ItemBase item in _preset_equip_items[i].Values)
                {
                    if (item is EquipmentItem) preset_equipments.Add((EquipmentItem)item);
                    if (item is PetItem) preset_pets.Add((PetItem)item);
                }
            }

            NewItemChecker.Instance.CleanCheckEquipmentItem(new List<EquipmentItem>(_item_inventory.Values), preset_equipments);
            NewItemChecker.Instance.CleanCheckPetItem(new List<PetItem>(_pet_item_inventory.Values), preset_pets);
            NewItemChecker.Instance.CleanCheckConsumableItem(new List<ConsumableItem>(_consumable_item_inventory.Values));
        }

        static bool IsSameItem(ItemBase a, ItemBase b)
        {
            // The runtime type check keeps an equipment item and a pet with the same item_id from
            // matching, since the two kinds are keyed in separate dictionaries.
            return a != null && b != null && a.GetType() == b.GetType() && a.item_id == b.item_id;
        }

        // 어느 프리셋에든 장착되어 있는가
        public bool IsPresetItem(ItemBase item)
        {
            // Scans every slot of every preset; ItemSort and RefreshPetAcademyGuideMark call this
            // once per inventory item.
            for (int i = 0; i < _preset_equip_items.Length; ++i)
            {
                foreach (ItemBase equip_item in _preset_equip_items[i].Values)
                {
                    if (IsSameItem(equip_item, item))
                        return true;
                }
            }

            return false;
        }

        // 선택된 프리셋에 장착되어 있는가
        public bool IsActivePresetItem(ItemBase item)
        {
            foreach (ItemBase equip_item in _equip_items.Values)
            {
                if (IsSameItem(equip_item, item))
                    return true;
            }

            return false;
        }

        public bool IsInventoryFull()
        {
            // Uses >= so a count above capacity also reads as full; with a capacity of 0 even an
            // empty inventory is full.
            return _item_inventory.Count >= _item_inventory_size;
        }

        public bool IsPetInventoryFull()
        {
            return _pet_item_inventory.Count >= _pet_inventory_size;
        }

        public bool IsConsumableInventoryFull()
        {
            return _consumable_item_inventory.Count >= _consumable_inventory_size;
        }

        public bool IsHaveNewEquipmentItem()
        {
            // Without checker data no item can be reported new. The scan stops at the first new
            // item.
            if (NewItemChecker.Instance._hero_data == null)
                return false;

            foreach (long item_id in _item_inventory.Keys)
            {
                if (NewItemChecker.Instance.IsNewEquipmentItem(item_id))
                    return true;
            }

            return false;
        }

        public bool IsHaveNewPetItem()
        {
            if (NewItemChecker.Instance._hero_data == null)
                return false;

            foreach (long item_id in _pet_item_inventory.Keys)
            {
                if (NewItemChecker.Instance.IsNewPetItem(item_id))
                    return true;
            }

            return false;
        }

        public int GetConsumableItemCount(int data_id)
        {
            // Sums number across every stack with this data_id, so split stacks add up; returns 0
            // when none is held.
            int count = 0;
            foreach (ConsumableItem item in _consumable_item_inventory.Values)
            {
                if (item.data_id == data_id)
                    count += item.number;
            }

            return count;
        }

        // 재료 개수: 재화 아이템은 가진 재화, 그 밖에는 소비 아이템 개수
        public int GetMaterialConsumableItemCount(int data_id)
        {
            // Currency types return the user's or hero's balance cast to int. An unknown data_id,
            // or any other type, falls back to counting consumable stacks.
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            if (item_data != null)
            {
                switch (item_data.ItemType)
                {
                    case ItemType.kGold:            return (int)Hub.user.gold;
                    case ItemType.kRuby:            return (int)Hub.user.ruby;
                    case ItemType.kTopaz:           return (int)Hub.user.topaz;
                    case ItemType.kMileage:         return (int)Hub.user.mileage;
                    case ItemType.kPstone:          return (int)Hub.user.pstone;
                    case ItemType.kTrophy:          return (int)_trophy;
                    case ItemType.kDimensionStone:  return (int)_dimension_stone;
                }
            }

            return GetConsumableItemCount(data_id);
        }

        // 재료 목록으로 만들 수 있는 개수
        public int GetItemCount(List<item_make_material> make_materials)
        {
            // -1 marks that no material has been counted yet. Each material with Num above 0
            // allows held / Num crafts by integer division and the smallest wins: holding 7 of A
            // needing 2 and 5 of B needing 3 gives 3 and 1, so 1. An empty list, or one where
            // every Num is 0 or less, gives 0.
            int make_count = -1;
            for (int i = 0; i < make_materials.Count; ++i)
            {
                if (make_materials[i].Num <= 0)
                    continue;

                int count = GetMaterialConsumableItemCount(make_materials[i].ItemID) / make_materials[i].Num;
                if (make_count < 0 || count < make_count)
                    make_count = count;
            }

            return make_count < 0 ? 0 : make_count;
        }

        // 룬 장착 목록: 해당 종류(룬/킹룬)의 소비 아이템, RuneEquipSortCompare 순
        public Dictionary<long, ConsumableItem> GetRuneConsumableItemList(ItemType item_type)
        {
            // Keeps only consumables whose data type equals item_type, then sorts them.
            var list = new List<KeyValuePair<long, ConsumableItem>>();
            foreach (KeyValuePair<long, ConsumableItem> pair in _consumable_item_inventory)
            {
                if (Hub.data_mgr.GetItemData(pair.Value.data_id).ItemType == item_type)
                    list.Add(pair);
            }
            list.Sort(new RuneEquipSortCompare());

            return ToDictionary(list);
        }

        public Dictionary<int, item_runeData> RuneMixSort(Dictionary<int, item_runeData> item_rune_data)
        {
            // Copies the entries so the caller's dictionary is left as it was, then returns a new
            // dictionary in sorted order.
            var list = new List<KeyValuePair<int, item_runeData>>(item_rune_data);
            list.Sort(new RuneMixSortCompare());

            return ToDictionary(list);
        }

        // 장비 정렬: UpOrder 는 오름차순, DownOrder 는 그 반대
        public Dictionary<long, EquipmentItem> ItemSort(ItemSortingPopup.SortingOrder sorting_order, ItemSortingPopup.SortingType sorting_type, bool is_except_equip)
        {
            // With is_except_equip, items in any preset are left out, not only those in the active
            // one.
            var list = new List<KeyValuePair<long, EquipmentItem>>();
            foreach (KeyValuePair<long, EquipmentItem> pair in _item_inventory)
            {
                if (is_except_equip == false || IsPresetItem(pair.Value) == false)
                    list.Add(pair);
            }

            // Records which way the chosen comparer sorts: the four named types sort up, the
            // default comparer sorts down.
            bool is_up_order = true;
            switch (sorting_type)
            {
                case ItemSortingPopup.SortingType.Level:
                    list.Sort(new ItemSortUpCompareLevel());
                    break;
                case ItemSortingPopup.SortingType.Type:
                    list.Sort(new ItemSortUpCompareType());
                    break;
                case ItemSortingPopup.SortingType.Magic:
                    list.Sort(new ItemSortUpCompareMagic());
                    break;
                case ItemSortingPopup.SortingType.GetTime:
                    list.Sort(new ItemSortUpCompareGetTime());
                    break;
                default:
                    list.Sort(new ItemSortDnCompareNormal());
                    is_up_order = false;
                    break;
            }

            // Reverses when the requested order differs from the comparer's: UpOrder with the
            // default comparer reverses, UpOrder with Level does not, and DownOrder with Level
            // does.
            if ((sorting_order == ItemSortingPopup.SortingOrder.UpOrder) != is_up_order)
                list.Reverse();

            return ToDictionary(list);
        }

        public Dictionary<long, PetItem> PetItemSort(ItemSortingPopup.SortingOrder sorting_order, ItemSortingPopup.SortingType sorting_type)
        {
            var list = new List<KeyValuePair<long, PetItem>>(_pet_item_inventory);
            switch (sorting_type)
            {
                case ItemSortingPopup.SortingType.Grade:
                    list.Sort(new PetSortUpCompareGrade());
                    break;
                case ItemSortingPopup.SortingType.Level:
                    list.Sort(new PetSortUpCompareLevel());
                    break;
                case ItemSortingPopup.SortingType.Type:
                    list.Sort(new PetSortUpCompareType());
                    break;
                case ItemSortingPopup.SortingType.Magic:
                    list.Sort(new PetSortUpCompareMagic());
                    break;
                case ItemSortingPopup.SortingType.GetTime:
                    list.Sort(new PetSortUpCompareGetTime());
                    break;
                default:
                    list.Sort(new PetSortUpCompareNormal());
                    break;
            }

            // Every pet comparer sorts up, so only DownOrder reverses.
            if (sorting_order == ItemSortingPopup.SortingOrder.DownOrder)
                list.Reverse();

            return ToDictionary(list);
        }

        public Dictionary<long, ConsumableItem> ConsumableItemSort(ItemSortingPopup.SortingOrder sorting_order, ItemSortingPopup.SortingType sorting_type)
        {
            // Same scheme as PetItemSort but with no Level or Magic case; those types fall to the
            // Normal comparer.
            var list = new List<KeyValuePair<long, ConsumableItem>>(_consumable_item_inventory);
            switch (sorting_type)
            {
                case ItemSortingPopup.SortingType.Grade:
                    list.Sort(new ConsumableItemSortUpCompareGrade());
                    break;
                case ItemSortingPopup.SortingType.Type:
                    list.Sort(new ConsumableItemSortUpCompareType());
                    break;
                case ItemSortingPopup.SortingType.GetTime:
                    list.Sort(new ConsumableItemSortUpCompareGetTime());
                    break;
                default:
                    list.Sort(new ConsumableItemSortUpCompareNormal());
                    break;
            }

            if (sorting_order == ItemSortingPopup.SortingOrder.DownOrder)
                list.Reverse();

            return ToDictionary(list);
        }

        static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(List<KeyValuePair<TKey, TValue>> list)
        {
            // Adds pairs in list order. Add throws on a duplicate key, which the callers avoid
            // because their pairs come from one dictionary's entries.
            var dic = new Dictionary<TKey, TValue>();
            foreach (KeyValuePair<TKey, TValue> pair in list)
                dic.Add(pair.Key, pair.Value);

            return dic;
        }

        // 대장간 안내: 장착 장비를 강화할 재료가 있을 때 / 연금: 연금 재료가 될 장비, 세트 옵션 세공할 장비가 있을 때
        public void RefreshSmithGuideMark()
        {
            // Equipped items decide the upgrade target and set option flags; entries that are not
            // equipment, such as the pet, are skipped.
            bool has_upgrade_target = false;
            bool has_set_option_item = false;
            foreach (ItemBase item in _equip_items.Values)
            {
                EquipmentItem equipment = item as EquipmentItem;
                if (equipment == null)
                    continue;
                if (equipment.IsCanUpgradeTarget())
                    has_upgrade_target = true;
                if (equipment.IsCanAlchemySetOptionChange())
                    has_set_option_item = true;
            }

            bool has_upgrade_material = false;
            bool has_alchemy_material = false;
            // Materials are looked for in the whole equipment inventory, including items that are
            // also equipped.
            foreach (EquipmentItem equipment in _item_inventory.Values)
            {
                if (equipment.IsCanUpgradeMaterial())
                    has_upgrade_material = true;
                if (equipment.IsCanAlchemyEquipChange())
                    has_alchemy_material = true;
            }

            // Smith needs both an equipped upgrade target and a material; alchemy needs only a
            // material; enchant needs an equipped set option item and at least one open set
            // option.
            _is_guide_smith_ui = has_upgrade_target && has_upgrade_material;
            _is_guide_alchemy_ui = has_alchemy_material;
            _is_guide_item_enchant_ui = has_set_option_item && GetItemSetOptionDataListCount() > 0;
        }

        // 펫 아카데미 안내: 장착 펫을 강화할 재료 펫(장착/잠금 아닌)이 있을 때
        public void RefreshPetAcademyGuideMark()
        {
            bool has_upgrade_target = false;
            ItemBase equip_pet;
            // The type check covers a non-pet stored under kPet; with no pet equipped the target
            // flag stays false.
            if (_equip_items.TryGetValue(ItemType.kPet, out equip_pet) && equip_pet is PetItem)
                has_upgrade_target = ((PetItem)equip_pet).IsCanUpgradeTarget();

            bool has_material = false;
            foreach (PetItem pet in _pet_item_inventory.Values)
            {
                // A material is any unlocked pet outside every preset, so the equipped pet itself
                // never counts.
                if (pet.is_lock == false && IsPresetItem(pet) == false)
                    has_material = true;
            }

            _is_guide_pet_academy_ui = has_upgrade_target && has_material;
        }

        // 스킬 인벤토리 반영 (받은 스킬은 추가/교체), 선택된 스킬 프리셋을 장착 스킬로
        public void AddSkillInventory(SkillInventory skill_inven)
        {
            // A null packet leaves skills and presets unchanged.
            if (skill_inven == null)
                return;

            if (skill_inven.skill_list != null)
            {
                // Skills are merged by data_id and never cleared, so skills missing from this
                // packet are kept.
                foreach (Skill skill in skill_inven.skill_list)
                    _skills[skill.data_id] = skill;
            }
            if (skill_inven.skill_preset_list != null)
                _skill_preset_list = skill_inven.skill_preset_list;
            // The active index is always overwritten, even when no preset list was sent.
            _active_skill_preset_idx = skill_inven.active_preset_idx;

            SkillPreset active_preset = null;
            for (int i = 0; i < _skill_preset_list.Count; ++i)
            {
                // If preset indexes repeat, the last match is used.
                if (_skill_preset_list[i].preset_idx == _active_skill_preset_idx)
                    active_preset = _skill_preset_list[i];
            }

            // No matching preset, or one without an id list, leaves no equipped skills.
            if (active_preset == null || active_preset.skill_data_id_list == null)
            {
                _equip_skill_list = new Skill[0];
                return;
            }

            _equip_skill_list = new Skill[active_preset.skill_data_id_list.Count];
            for (int i = 0; i < _equip_skill_list.Length; ++i)
            {
                Skill skill;
                _equip_skill_list[i] = _skills.TryGetValue(active_preset.skill_data_id_list[i], out skill) ? skill : null;
            }
        }
    }
}
