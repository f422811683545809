/*
 * Drives the equipment parts-change screen. It lists the selected hero's Legend-or-higher
 * equipment whose pool number appears in the alchemy chance data, lets the player pick one item,
 * shows the other items of that pool, and sends the change request to the game server. Init and
 * UpdateInvenItem rebuild the tab counts and the item grid. SetSelectItem and OnClickSelectItem
 * create or destroy the single selection icon that the grid marks, the change list and the run
 * button all read. OnClickRunAlchemy checks gold, ruby and pstone before confirming, and
 * ProcessReceivedMessage applies the server result, rebuilds the screen and reselects the changed
 * item.
 */
using ExcelSheetData;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    /// <summary>
    /// 아이템 부품 교체
    /// </summary>
    public class AlchemyPartsChangeScene : BaseScene, TorsaLio.GameServer.Stub
    {
        /// <summary>
        /// Passed to the grid in UpdateGridIconSetting, so grid icons on this screen never show the
        /// new-item thumbnail.
        /// </summary>
        private const bool _use_new_mark = false;

        //LeftFrame
        [Header("Left Frame")]
        [SerializeField] private GameObject _select_item_slot;
        /// <summary>
        /// Anchors for the change-list icons, indexed by placement order in RefreshChangeItemList,
        /// which places up to six icons.
        /// </summary>
        [SerializeField] private Transform[] _change_list_icon_root;
        [SerializeField] private ScrollRect _change_list_scrollrect;
        //Tab
        [Header("Tab")]
        [SerializeField] private GameObject[] _tab_objs;
        /// <summary>
        /// Indexed by the integer value of Category, like _tab_objs, so both arrays need entries at
        /// the kInvenWeapon, kInvenArmor and kInvenAccessory positions.
        /// </summary>
        [SerializeField] private Text[] _tab_count_text;
        /// <summary>
        /// Shown only when the current tab lists no items.
        /// </summary>
        [SerializeField] private Text _havenot_title;
        //ItemListContent
        [Header("Item List Content")]
        [SerializeField] private GameObject _infinite_scroll_obj;
        /// <summary>
        /// Both are fetched in Awake from _infinite_scroll_obj; the controller holds the item, lock
        /// and selection lists that the scroll rows display.
        /// </summary>
        private InfiniteScroll _infinite_scroll;
        private GridItemControllerLimited _grid_item_controller_limited;
        //Under
        [Header("Under Frame")]
        [SerializeField] private GameObject _cost_gold_icon;
        [SerializeField] private GameObject _cost_ruby_icon;
        [SerializeField] private Text _cost_text;
        [SerializeField] private Text _pstone_cost_text;
        [SerializeField] private GameObject _under_btn_lock;
        [SerializeField] private Image _run_btn_image;

        /// <summary>
        /// Starts at kInvenNone; Init replaces it with a real tab before the first list is built.
        /// </summary>
        private Category _selected_category = Category.kInvenNone;
        /// <summary>
        /// Sort settings kept between list rebuilds; only OnClickSorting sets them, and they are
        /// passed back into the sorting popup.
        /// </summary>
        private ItemSortingPopup.SortingOrder _sorting_order;
        private ItemSortingPopup.SortingType _sorting_type;

        /// <summary>
        /// Icons placed in the change-list slots; destroyed and cleared before every rebuild and in
        /// Init.
        /// </summary>
        private List<ItemIcon> _change_item_icon = new List<ItemIcon>();
        /// <summary>
        /// Items shown in the grid for the current tab, rebuilt by UpdateInvenItem and read by the
        /// lock and select refreshes.
        /// </summary>
        private List<UserData.ItemBase> _item_bases = new List<UserData.ItemBase>();
        /// <summary>
        /// The one selected item, shown in the selection slot; null means nothing is selected,
        /// which keeps the run button locked.
        /// </summary>
        private ItemIcon _select_item_icon = null;

        /// <summary>
        /// Refilled from the alchemy basic data on every Init; a cost of zero means that currency
        /// is not charged.
        /// </summary>
        private int _gold_cost = 0;
        private int _ruby_cost = 0;
        private int _pstone_cost = 0;

        private UserData.Hero _hero;

        /// <summary>
        /// Remembers which shortage was reported last so OpenShop opens the matching purchase
        /// screen from the notice popup's callback.
        /// </summary>
        NoticePopup.ShortageMode _short_mode = NoticePopup.ShortageMode.Gold_Short;

        private void Awake()
        {
            _infinite_scroll = _infinite_scroll_obj.GetComponent<InfiniteScroll>();
            _grid_item_controller_limited = _infinite_scroll_obj.GetComponent<GridItemControllerLimited>();
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            // Registers this scene as a server stub so ProcessReceivedMessage receives responses;
            // OnDestroy detaches it again.
            Hub.game_proxy.AttachStub(this);

            Init();
        }

        void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();
        }

        private void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        /// <summary>
        /// Resets the screen: destroys the selection and change-list icons, reloads costs, recounts
        /// tabs and rebuilds the grid. With is_auto_tab false it keeps the current tab, which the
        /// server-response path uses so the player stays on the same tab.
        /// </summary>
        private void Init(bool is_auto_tab = true)
        {
            _hero = Hub.user._selected_hero;

            if (_select_item_icon != null)
            {
                Destroy(_select_item_icon.gameObject);
                _select_item_icon = null;
            }

            for (int i = 0; i < _change_item_icon.Count; ++i)
                Destroy(_change_item_icon[i].gameObject);
            _change_item_icon.Clear();

            var data = Hub.data_mgr.GetAlchemyBasicData();
            _gold_cost = data.PartsChangeGold;
            _ruby_cost = data.PartsChangeRuby;
            _pstone_cost = data.PartsChangePstone;

            RefreshCostUI();

            // TabCountSetting runs first because it supplies the auto-selected tab.
            Category tab = TabCountSetting();

            // Both branches force the change, so UpdateInvenItem runs even when the category is
            // unchanged.
            if (is_auto_tab)
                ChangeTab(tab, true);
            else
                ChangeTab(_selected_category, true);

        }

        //재화가격표시
        private void RefreshCostUI()
        {
            //골드표시 코스트 UI
            if (_gold_cost > 0)
            {

                // Shows balance/cost with group separators and the balance in red when short; gold
                // 1200 against a cost of 5000 gives 1,200 in red followed by /5,000.
                if (Hub.user.gold < _gold_cost)
                {
                    _cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}",
                    Hub.user.gold, _gold_cost);
                }
                else
                {
                    _cost_text.text = string.Format("{0:n0}/{1:n0}",
                    Hub.user.gold, _gold_cost);
                }

                _cost_gold_icon.SetActive(true);
                _cost_ruby_icon.SetActive(false);
            }

            //루비표시 코스트UI
            if (_ruby_cost > 0)
            {

                if (Hub.user.ruby < _ruby_cost)
                {
                    _cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}",
                    Hub.user.ruby, _ruby_cost);
                }
                else
                {
                    _cost_text.text = string.Format("{0:n0}/{1:n0}",
                    Hub.user.ruby, _ruby_cost);
                }

                // This block runs after the gold block and writes the same text field, so when
                // both costs are above zero the ruby text and icon are what stay visible.
                _cost_gold_icon.SetActive(false);
                _cost_ruby_icon.SetActive(true);
            }

            uint pstone = Hub.user.pstone;

            // Pstone cost is always displayed; the cost is cast to uint to compare against the
            // unsigned balance.
            if ((uint)_pstone_cost > pstone)
                _pstone_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}",
                pstone, _pstone_cost);
            else
                _pstone_cost_text.text = string.Format("{0:n0}/{1:n0}",
                pstone, _pstone_cost);
        }

        /// <summary>
        /// Counts, per tab, the hero's items that pass IsCanAlchemyPartsChange and have a pool in
        /// the chance data, writes the counts to the tab labels, and returns the first tab with
        /// items in weapon, armor, accessory order. Counts 0, 2, 1 return kInvenArmor; all zero
        /// still returns kInvenWeapon.
        /// </summary>
        private Category TabCountSetting()
        {
            int sword = 0;
            int armor = 0;
            int accessory = 0;

            foreach (var item in _hero._item_inventory)
            {
                UserData.EquipmentItem equipment_item = item.Value;

                if (equipment_item.IsCanAlchemyPartsChange() && FindAlchemyPartsChangeID(equipment_item))
                {
                    var item_class = equipment_item.GetItemCategory();

                    switch (item_class)
                    {
                        case Category.kInvenWeapon:
                            sword++;
                            break;
                        case Category.kInvenArmor:
                            armor++;
                            break;
                        case Category.kInvenAccessory:
                            accessory++;
                            break;
                        // Items of any other category are not counted on any tab.
                        default:
                            break;
                    }
                }
            }

            _tab_count_text[(int)Category.kInvenWeapon].text =
                sword.ToString();
            _tab_count_text[(int)Category.kInvenArmor].text =
                armor.ToString();
            _tab_count_text[(int)Category.kInvenAccessory].text =
                accessory.ToString();

            UpdateTabCountColor(
                _tab_count_text[(int)Category.kInvenWeapon], sword);
            UpdateTabCountColor(
                _tab_count_text[(int)Category.kInvenArmor], armor);
            UpdateTabCountColor(
                _tab_count_text[(int)Category.kInvenAccessory], accessory);

            if (sword > 0)
                return Category.kInvenWeapon;
            else if (armor > 0)
                return Category.kInvenArmor;
            else if (accessory > 0)
                return Category.kInvenAccessory;
            else
                return Category.kInvenWeapon;
        }
        /// <summary>
        /// Grey marks an empty tab, white a tab with items.
        /// </summary>
        private void UpdateTabCountColor(Text text, int count)
        {
            if (count == 0)
                text.color = Color.gray;
            else
                text.color = Color.white;
        }

        public void OnClickWeaponTab()
        {
            ChangeTab(Category.kInvenWeapon);
        }

        public void OnClickArmorTab()
        {
            ChangeTab(Category.kInvenArmor);
        }

        public void OnClickAccessoryTab()
        {
            ChangeTab(Category.kInvenAccessory);
        }

        /// <summary>
        /// Ignores a click on the already open tab unless forced; otherwise hides every tab object,
        /// shows the one at the category's index and rebuilds the list. Null entries in _tab_objs
        /// are skipped.
        /// </summary>
        private void ChangeTab(Category category, bool is_force = false)
        {
            if (!is_force && _selected_category == category)
                return;

            _selected_category = category;

            for (int i = 0; i < _tab_objs.Length; i++)
            {
                if (_tab_objs[i] != null)
                    _tab_objs[i].SetActive(false);
            }

            if (_tab_objs[(int)_selected_category] != null)
                _tab_objs[(int)_selected_category].SetActive(true);

            UpdateInvenItem(category);
        }

        /// <summary>
        /// Recounts tabs, jumps to the first non-empty one and re-reads the balances for the cost
        /// labels.
        /// </summary>
        public void CallbackCloseShop()
        {
            var tab = TabCountSetting();

            ChangeTab(tab, true);
            RefreshCostUI();
        }

        //(카테고리)장비 정보 설정
        private void UpdateInvenItem(Category select_category)
        {
            // Rebuilds _item_bases from the hero's items in the current sort order, keeping items
            // of the given category (any category for kInvenNone) with grade kLegend or above and
            // a pool present in the chance data. The tab counts come from TabCountSetting's own
            // test, IsCanAlchemyPartsChange, not from this grade test.
            if (_item_bases.Count > 0)
                _item_bases.Clear();

            // Equals _item_bases.Count after the loop and becomes the grid's item maximum.
            int item_max = 0;

            foreach (var pair in _hero.ItemSort(_sorting_order, _sorting_type, true))
            {
                itemData item_data = Hub.data_mgr.GetItemData(pair.Value.data_id);

                if (select_category != Category.kInvenNone)
                {
                    if (item_data.Category != select_category)
                        continue;
                }

                // Relies on the ItemGradeType values being ordered so that grades above Legend
                // compare greater.
                if (pair.Value.GetItemGradeType() >= ItemGradeType.kLegend)
                {
                    if (FindAlchemyPartsChangeID(pair.Value))
                    {
                        item_max++;
                        _item_bases.Add(pair.Value);
                    }
                }
            }

            _havenot_title.gameObject.SetActive(item_max > 0 ? false : true);

            // The grid is rebuilt before the marks are refreshed, because RefreshLockMark and
            // RefreshSelectMark walk the scroll's current rows.
            UpdateGridIconSetting(item_max);
            RefreshInvenItem();
        }

        //장비 정보 새로고침, 그리드 아이콘 세팅
        private void UpdateGridIconSetting(int item_max)
        {
            _grid_item_controller_limited.SetUseTooltip(true);
            _grid_item_controller_limited.SetGuideMarkType(ItemIconGuideType.None);

            // Count and list are handed to the controller before _infinite_scroll.Init so the
            // scroll builds rows for the new list; the click and lock callbacks are set
            // afterwards.
            _grid_item_controller_limited.SetGridItemMax(item_max);
            _grid_item_controller_limited.SetGridItemBaseList(_item_bases);
            _infinite_scroll.Init();

            _grid_item_controller_limited.SetOnClickItemCallback(OnClickGridItem);
            _grid_item_controller_limited.SetItemLockAction(ItemLockAction);
            _grid_item_controller_limited.SetActiveNewThumbnail(_use_new_mark);
        }

        private void RefreshInvenItem()
        {
            // Refreshes both grid marks, then the run button: the lock overlay shows and the
            // button image is hidden whenever no item is selected.
            RefreshLockMark();
            RefreshSelectMark();


            //변경 목록 세팅 or 다시 기본형식으로
            if (_select_item_icon != null)
            {
                _under_btn_lock.SetActive(false);
                _run_btn_image.enabled = true;
            }
            else
            {
                _under_btn_lock.SetActive(true);
                _run_btn_image.enabled = false;
            }
        }

        //아이템 자물쇠 표시
        private void RefreshLockMark()
        {
            // Rebuilds the lock list from scratch; equipment that is locked, equipped or
            // orb-carved stays visible in the grid but gets its icon collider locked.
            _grid_item_controller_limited.LockItemClear();

            for (int i = 0; i < _item_bases.Count; i++)
            {
                if (_item_bases[i].IsEquipTypeItem())
                {
                    UserData.EquipmentItem equipment_item = _item_bases[i] as UserData.EquipmentItem;   
                  
                    if (equipment_item.is_lock == true || equipment_item.IsEquip() || equipment_item.IsOrbCarving())
                        _grid_item_controller_limited.LockItemList(equipment_item);
                }
            }

            // Only active rows and active icons are updated, and each thumbnail is reapplied so
            // its lock state shows.
            foreach (var item in _infinite_scroll.itemList)
            {
                List<UserData.ItemBase> lock_list =
                    _grid_item_controller_limited.GetLockItemList();
                GridGroupItem grid_grourp_item = item.gameObject.GetComponent<GridGroupItem>();

                if (grid_grourp_item.gameObject.activeSelf)
                {
                    for (int j = 0; j < grid_grourp_item.GetGridItem.Length; j++)
                    {
                        if (grid_grourp_item.GetGridItem[j].gameObject.activeSelf)
                        {
                            ItemIcon item_icon =
                                grid_grourp_item.GetGridItem[j].GetComponent<ItemIcon>();

                            if (lock_list.Contains(item_icon.item))
                                item_icon.SetColliderLock(true);
                            else
                                item_icon.SetColliderLock(false);

                            item_icon.ApplyThumbnail();
                        }
                    }
                }
            }
        }

        //아이템 선택 마크 표시
        private void RefreshSelectMark()
        {
            // Holds at most the one item whose item_id matches the selection icon; matching is by
            // id, so it does not depend on both sides being the same object.
            _grid_item_controller_limited.SelectItemClear();

            for (int i = 0; i < _item_bases.Count; i++)
            {                       
                UserData.EquipmentItem equipment_item = _item_bases[i] as UserData.EquipmentItem;

                if (_select_item_icon != null)
                {
                    if (_select_item_icon.item.item_id == equipment_item.item_id)
                        _grid_item_controller_limited.SelectItem(equipment_item);
                }
            }

            // Sets the mark on every visible icon whose item is in the selection list and clears
            // it on the rest.
            foreach (var item in _infinite_scroll.itemList)
            {
                List<UserData.ItemBase> selecte_list =
                    _grid_item_controller_limited.GetSelectItemList();
                GridGroupItem grid_grourp_item = item.gameObject.GetComponent<GridGroupItem>();

                if (grid_grourp_item.gameObject.activeSelf)
                {
                    for (int j = 0; j < grid_grourp_item.GetGridItem.Length; j++)
                    {
                        if (grid_grourp_item.GetGridItem[j].gameObject.activeSelf)
                        {
                            if (selecte_list.Contains(grid_grourp_item.GetGridItem[j].GetComponent<ItemIcon>().item))
                                grid_grourp_item.GetGridItem[j].GetComponent<ItemIcon>().SelectMark(true);
                            else
                                grid_grourp_item.GetGridItem[j].GetComponent<ItemIcon>().SelectMark(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing; handed to the grid as its lock action, so that callback has no effect on
        /// this screen.
        /// </summary>
        private void ItemLockAction(ItemIcon item_icon)
        {
            return;
        }

        private void OnClickGridItem(GridItem grid_item)
        {
            OnClickItem(grid_item.GetComponent<ItemIcon>());
        }

        private void OnClickItem(ItemIcon item_icon)
        {
            SetSelectItem(item_icon.item as UserData.EquipmentItem);
        }

        /// <summary>
        /// Clicking the already selected item (same item_id) clears the selection. Any other item
        /// replaces the selection icon, whose own click handler is OnClickSelectItem, and rebuilds
        /// the change list. The grid marks and run button are refreshed either way.
        /// </summary>
        public void SetSelectItem(UserData.EquipmentItem equipment_item)
        {
            if (_select_item_icon != null && _select_item_icon.item.item_id == equipment_item.item_id)
            {
                OnClickSelectItem(_select_item_icon);
            }
            else
            {
                if (_select_item_icon != null)
                    Destroy(_select_item_icon.gameObject);

                // The previous icon is destroyed first, so the slot holds only one.
                _select_item_icon = ItemIcon.Create(_select_item_slot.transform, equipment_item, OnClickSelectItem, false, false, false);
                _select_item_icon.SetActiveNewThumbnail(false);
                RefreshChangeItemList();
            }

            RefreshInvenItem();
        }

        //변경할 수 있는 아이템들 표시
        private void RefreshChangeItemList()
        {
            // Fills the change slots with the other items of the selected item's pool. Ids encode
            // class and pool as class_id * 10000000 + pool * 100 + slot * 10, for slots 1 to 6.
            ClearChangeItemList();

            int class_id = (int)Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id).Class;

            UserData.EquipmentItem equipment_data = _select_item_icon.item as UserData.EquipmentItem;

            // Integer division drops the last two digits; for class 2 and data_id 20012340,
            // 20012340 - 20000000 = 12340, and 12340 / 100 gives pool 123.
            int item_pool = (equipment_data.data_id - (class_id * 10000000)) / 100; //부품교체 아이템의 풀 번호

            var list = Hub.data_mgr.GetAlchemyChanceData();//부품 교체에서 사용하는 기존 아이템 풀정보

            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].PartsChangeAvailable == item_pool)
                {
                    //장비표시
                    //풀에 포함된 아이템은 6개
                    int temp_count = 0;

                    // Continuing the example, the six candidates are 20012310 to 20012360;
                    // 20012340 is the selected item itself and is skipped, so five icons fill
                    // slots 0 to 4.
                    for (int item_num = 0; item_num < 6; ++item_num)
                    {
                        //아이템id = 최소 id번호 + (풀번호 * 100) + ((순번 + 1 ) * 10)
                        int target_item_id = class_id * 10000000 + item_pool * 100;
                        target_item_id += (item_num + 1) * 10;

                        if (target_item_id == equipment_data.data_id)
                            continue;

                        // Candidates are shown at the selected item's grade; temp_count advances
                        // only for placed icons, so skipping the selected id leaves no gap.
                        var icon = ItemIcon.Create(_change_list_icon_root[temp_count], target_item_id,
                            OnClickChangeItem, false, false, false, 1,
                            (ItemGradeType)equipment_data.grade);

                        _change_item_icon.Add(icon);

                        temp_count++;
                    }
                }
            }
        }

        //변경할 수 있는 아이템들 정리
        private void ClearChangeItemList()
        {
            // Destroys each icon's object and empties the list so the slots can be refilled.
            for (int i = 0; i < _change_item_icon.Count; ++i)
                Destroy(_change_item_icon[i].gameObject);
            _change_item_icon.Clear();
        }

        /// <summary>
        /// Change-list icons only open a detail tooltip; clicking one does not choose the result.
        /// </summary>
        private void OnClickChangeItem(ItemIcon item_icon)
        {
            ItemDetailInfoAllPopup.OpenTooltip(item_icon,
                item_icon.transform);
        }

        //아이템 연성 정보보기
        public void OnClickAlchemyTip()
        {
            InfoBoxPopup.Open("[" + Hub.GetLang(GlobalText.kNotice) + "]",
                Hub.GetLang(GlobalText.kGuideAlchemyUnableOrb));
        }

        /// <summary>
        /// Returns true when any chance data row's PartsChangeAvailable equals the item's pool,
        /// computed as in RefreshChangeItemList from the selected hero's class; with no rows it
        /// returns false.
        /// </summary>
        public bool FindAlchemyPartsChangeID(UserData.EquipmentItem equipment_item)
        {
            int class_id = (int)Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id).Class;

            int item_pool = (equipment_item.data_id - (class_id * 10000000)) / 100; //부품교체 아이템의 풀 번호

            var list = Hub.data_mgr.GetAlchemyChanceData();//부품 교체에서 사용하는 기존 아이템 풀정보

            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].PartsChangeAvailable == item_pool)
                    return true;
            }

            return false;
        }

        //선택한 아이템 
        private void OnClickSelectItem(ItemIcon item_icon)
        {
            // Click handler of the selection-slot icon: clears the selection and the change list,
            // leaving the run button locked after the refresh.
            if (_select_item_icon != null)
                Destroy(_select_item_icon.gameObject);
            _select_item_icon = null;

            ClearChangeItemList();

            RefreshSelectMark();
            RefreshInvenItem();
        }

        public void OnClickOpenSortButton()
        {
            ItemSortingPopup.Open(_selected_category, _sorting_order, _sorting_type, OnClickSorting);
        }

        private void OnClickSorting(ItemSortingPopup sorting_data)
        {
            // New sort settings rebuild the list for the current tab; the selection icon is kept.
            _sorting_order = sorting_data.GetSortingOrder();
            _sorting_type = sorting_data.GetSortingType();

            UpdateInvenItem(_selected_category);
        }

        //연성 진행
        public void OnClickRunAlchemy()
        {
            // Does nothing without a selection. Checks run in gold, ruby, pstone order; the first
            // shortage records _short_mode, opens a notice whose callback is ShortPopup, and
            // stops. Only when every balance suffices does a confirm popup open, charging gold if
            // its cost is set, otherwise ruby; with both at zero no confirm popup opens.
            if (_select_item_icon != null)
            {
                if (_gold_cost > 0)
                {
                    //골드가 모자른가
                    if (_gold_cost > Hub.user.gold)
                    {
                        _short_mode = NoticePopup.ShortageMode.Gold_Short;

                        NoticePopup.OpenShortageMode(_short_mode, ShortPopup);
                        return;
                    }
                }

                if (_ruby_cost > 0)
                {
                    if (_ruby_cost > Hub.user.ruby)
                    {
                        _short_mode = NoticePopup.ShortageMode.Ruby_Short;

                        NoticePopup.OpenShortageMode(_short_mode, ShortPopup);
                        return;
                    }
                }

                uint pstone = Hub.user.pstone;

                if ((uint)_pstone_cost > pstone)
                {
                    _short_mode = NoticePopup.ShortageMode.Pstone_Short;

                    NoticePopup.OpenShortageMode(_short_mode, ShortPopup);
                    return;
                }

                //비용 소모창 띄우기
                if (_gold_cost > 0)
                {
                    GeneralPopup.OpenUseGoldAndPStone(Hub.GetLang(GlobalText.kConfirmPartsChange),
                        Hub.GetLang(GlobalText.kConfirm), Hub.GetLang(GlobalText.kCancel),
                        RunAlchemy, null, _gold_cost, _pstone_cost);
                }
                else if (_ruby_cost > 0)
                {
                    GeneralPopup.OpenUseRubyAndPStone(Hub.GetLang(GlobalText.kConfirmPartsChange),
                        Hub.GetLang(GlobalText.kConfirm), Hub.GetLang(GlobalText.kCancel),
                        RunAlchemy, null, _ruby_cost, _pstone_cost);
                }
            }
        }

        private void RunAlchemy()
        {
            // Sends only the item_id; the result comes back through ProcessReceivedMessage.
            Hub.game_proxy.TransformEquipmentParts(_select_item_icon.item.item_id);
        }

        public void ShortPopup()
        {
            StartCoroutine(OpenShop());
        }

        private IEnumerator OpenShop()
        {
            // Waits until the end of the current frame, then opens the header's purchase screen
            // for the shortage recorded in _short_mode.
            yield return new WaitForEndOfFrame();

            if (_short_mode == NoticePopup.ShortageMode.Ruby_Short)
            {
                SceneManager.instance.header_ui.OnClickAddruby();
            }

            if (_short_mode == NoticePopup.ShortageMode.Gold_Short)
            {
                SceneManager.instance.header_ui.OnClickAddGold();
            }

            if (_short_mode == NoticePopup.ShortageMode.Pstone_Short)
            {
                SceneManager.instance.header_ui.OnClickAddPstone();
            }
        }

        #region Server Connnet Func

        public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
        {
            // Any error code shows an error popup and counts the message as handled.
            if (msg.error_code != GameServer.ErrorCode.kOk)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                return true;
            }
            else
            {
                switch (msg.rmi_id)
                {
                    case GameServer.RmiID.kTransformEquipmentParts:
                        {
                            // User data and inventory are updated before Init, because Init
                            // recounts the tabs from the hero's inventory.
                            Hub.user.SetUserInfo(msg.cmd_result.user, true);
                            Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);

                            // Keeps the current tab, then selects the returned item again so the
                            // change list shows its pool before the result popup opens.
                            Init(false);
                            SetSelectItem(msg.cmd_result.equipment_item);

                            AlchemyResultEquipPartsPopup.Open(msg.cmd_result.equipment_item, Hub.GetLang(GlobalText.kNoticePartsChange));
                        }
                        return true;

                    default:
                        // Other messages return false and are not handled by this scene.
                        return false;
                }
            }
        }

        #endregion
    }
}
