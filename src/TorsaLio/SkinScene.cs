/*
 * Shows the selected hero in a skin preview and switches between weapon, armor and accessory tabs.
 * Start registers the scene with the game proxy as a message stub, loads the hero's class prefab,
 * dresses it through the game world with an empty equipment map, parents it under the preview
 * object and loops the idle animation. OnDestroy detaches the stub again. The tab buttons all go
 * through ChangeTab. Clicking an item icon marks it and re-dresses the previewed hero with that
 * item, and error responses open a popup.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using Hero = TorsaLio.UserData.Hero;

namespace TorsaLio
{
    public class SkinScene : BaseScene, TorsaLio.GameServer.Stub
    {
        /// <summary>
        /// Values double as indexes into _tab_objs: kEnd is the count (3), and kNone means no tab
        /// has been chosen yet.
        /// </summary>
        enum Category
        {
            kNone = -1,
            kWeapon = 0,
            kArmor,
            kAccessory,
            kEnd,
        };

        // HeroImage
        [Header("HeroImage")]
        [SerializeField]
        private GameObject _hero_skin_obj;

        // Tab
        [Header("Tab")]
        [SerializeField]
        private GameObject _tab_object;
        /// <summary>
        /// Sized by kEnd, so the inspector order must follow Category: 0 weapon, 1 armor, 2
        /// accessory.
        /// </summary>
        [SerializeField]
        private GameObject[] _tab_objs = new GameObject[(int)Category.kEnd];
        [SerializeField]
        private Text _first_skill_name;

        //강화-스킨
        [SerializeField]
        private GameObject _skinchange_cost_bar;
        [SerializeField]
        private Transform _skininven_transform;
        [SerializeField]
        private Text _skinchange_cost;
        [SerializeField]
        private Text _skinchange_btn_text;
        [SerializeField]
        private Text _havenot_title;
        [SerializeField]
        private GameObject _btn_off;

        private Hero _hero;

        /// <summary>
        /// Starting at kNone lets the first ChangeTab(kWeapon) pass the same-category check without
        /// deactivating any panel.
        /// </summary>
        private Category _selected_category = Category.kNone;
        private List<SkinIcon> _skinitem_icons = new List<SkinIcon>();
        private List<ItemIcon> _item_icons = new List<ItemIcon>();

        private ItemIcon _select_item_icon;
        private SkinIcon _select_skin_icon;

        /// <summary>
        /// Set through SetSelectItem; OnClickSkinItem reads its data_id, so it needs to be assigned
        /// before a skin icon is clicked.
        /// </summary>
        private EquipmentItem _select_item;


        private void Start()
        {
            Hub.game_proxy.AttachStub(this);

            _hero = Hub.user._selected_hero;
            
            // Left empty so the preview hero is dressed without any equipment entries.
            Dictionary<ExcelSheetData.ItemType, ItemBase> equip_items = new Dictionary<ExcelSheetData.ItemType, ItemBase>();

            ExcelSheetData.heroData hero_data
                    = Hub.data_mgr.GetHeroData(_hero._hero_data.ID);

            GameObject prefab
                    = AssetBundleManager.Load(AssetBundlePath.GetHeroClassPath(hero_data.Class), AssetBundlePath.GetHeroPrefabPath(hero_data.Class)) as GameObject;
            Hub.game_world.UpdateHeroSkin(prefab, hero_data.Class, equip_items);

            // The loaded prefab takes the world hero object's name and the preview object's layer.
            prefab.name = Hub.game_world.hero_game_obj.name;
            prefab.layer = _hero_skin_obj.layer;
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent.
            prefab.transform.SetParent(_hero_skin_obj.transform, false);
            // Plays idle on track 0, with looping on.
            prefab.GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName.IndexToString(AnimationIndex.kIdle), true);

            ChangeTab(Category.kWeapon);
        }

        private void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        public void SetSelectItem(EquipmentItem select_item)
        {
            _select_item = select_item;
        }

        private void UpdateSkinInfo(Category category)
        {
        }

        private void UpdateSkinItemInfo(Category select_category)
        {
        }

        /// <summary>
        /// Inventory categories outside these three map to kNone, which must not reach ChangeTab
        /// because it would index _tab_objs with -1.
        /// </summary>
        Category ToCategory(ExcelSheetData.Category category)
        {
            switch (category)
            {
            case ExcelSheetData.Category.kInvenArmor:
                return Category.kArmor;
            case ExcelSheetData.Category.kInvenWeapon:
                return Category.kWeapon;
            case ExcelSheetData.Category.kInvenAccessory:
                return Category.kAccessory;
            default:
                return Category.kNone;
            }
        }

        int AddFilterItemIcon(ExcelSheetData.item_equip_modelData skin_data, Category select_category)
        {
            return 0;
        }

        public void OnClickWeaponTab()
        {
            ChangeTab(Category.kWeapon);
        }

        public void OnClickArmorTab()
        {
            ChangeTab(Category.kArmor);
        }

        public void OnClickAccessoryTab()
        {
            ChangeTab(Category.kAccessory);
        }

        void UpdateHeroSkin(ItemIcon item_icon)
        {
            // Holds at most one entry, keyed by the clicked item's type, and only when the hero's
            // inventory contains that item id. Otherwise the hero is re-dressed with an empty map.
            Dictionary<ExcelSheetData.ItemType, ItemBase> equip_items = new Dictionary<ExcelSheetData.ItemType, ItemBase>();

            ExcelSheetData.itemData item_data
                = Hub.data_mgr.GetItemData(item_icon.item.data_id);

            if (_hero._item_inventory.ContainsKey(item_icon.item.item_id) == true)
            {
                EquipmentItem equipment_item = _hero._item_inventory[item_icon.item.item_id];

                equip_items[item_data.ItemType] = equipment_item;
            }

            _select_item_icon = item_icon;

            ExcelSheetData.heroData hero_data
                    = Hub.data_mgr.GetHeroData(_hero._hero_data.ID);

            // Child 0 is the prefab parented under the preview object in Start.
            Hub.game_world.UpdateHeroSkin(_hero_skin_obj.transform.GetChild(0).gameObject, hero_data.Class, equip_items, false);
        }

        void ChangeTab(Category category)
        {
            // Reselecting the current tab does nothing, so panels are not toggled twice.
            if (_selected_category == category)
                return;

            if (_selected_category != Category.kNone)
                _tab_objs[(int)_selected_category].SetActive(false);
            _selected_category = category;
            _tab_objs[(int)_selected_category].SetActive(true);
        }

        void OnClickSkinItem(SkinIcon skin_icon)
        {
            // Marks every icon whose SkinData.ID equals the clicked one and clears the rest, so
            // icons that share an ID are marked together.
            for (int i = 0; i < _skinitem_icons.Count; ++i)
            {
                if (skin_icon.SkinData.ID == _skinitem_icons[i].SkinData.ID)
                    _skinitem_icons[i].SelectMark(true);
                else
                    _skinitem_icons[i].SelectMark(false);
            }

            ExcelSheetData.itemData skin_data = Hub.data_mgr.GetItemData(_select_item.data_id);

            _select_skin_icon = skin_icon;

            // The _btn_off object is shown when the clicked skin is owned and hidden when it is
            // not.
            if (skin_icon.MySkin == true)
            {
                _btn_off.SetActive(true);
            }
            else
            {
                _btn_off.SetActive(false);
            }
        }

        public void OnClickSkin()
        {
        }

        void OnClickItem(ItemIcon item_icon)
        {
            // Matching is by item_id, so the clicked icon ends up as the only marked one unless
            // other icons share its id.
            for (int i = 0; i < _item_icons.Count; ++i)
            {
                if (item_icon.item.item_id == _item_icons[i].item.item_id)
                    _item_icons[i].SelectMark(true);
                else
                    _item_icons[i].SelectMark(false);
            }

            UpdateHeroSkin(item_icon);
        }

        /// <summary>
        /// Returns true only after showing an error popup for a non-success code. A success code
        /// returns false without doing anything.
        /// </summary>
        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            if (msg.error_code != GameServer.ErrorCode.kSuccess)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
                return true;
            }

            return false;
        }
    }
}
