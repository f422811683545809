/*
 * Shows a hero's details in a popup. Open loads the prefab, parents it under the popup canvas and
 * calls Init, which fills in the level, name, class, power, stats, equipment and skill icons,
 * guild data, weekly ranking records and guild management buttons from a GameServer.BattleHero.
 * Init then either starts a bundle load or builds the Spine hero and pet models at once through
 * OnLoadAssetBundleAllComplete. Guild buttons open confirm popups whose callbacks send requests
 * through Hub.game_proxy; Start attaches this component as a stub, so ProcessReceivedMessage
 * receives the responses, shows toasts, refreshes the guild member list, calls the registered
 * delegate and closes. Closing runs through the EscapeManager entry pushed in Init, and RunClose
 * unloads the popup's bundles before destroying it.
 */
using System.Collections.Generic;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AssetBundles;
using Spine.Unity;

namespace TorsaLio
{
	public class RankHeroInfoPopup : MonoBehaviour, GameServer.Stub
	{
    /// <summary>
    /// Callback type for SetEvent; ProcessReceivedMessage invokes it with this popup after a
    /// successful guild class change, kick or leave, just before closing.
    /// </summary>
    public delegate void OnClickEvent(RankHeroInfoPopup hero_info);
    /// <summary>
    /// Bundle and asset names passed to AssetBundleManager.Load in Open to create the popup prefab.
    /// </summary>
    private const string kBundlePath = "98_popup";
    private const string kResourcePath = "pop_rank_hero_info_(new)";

    [Header("HeroImage")]
    [SerializeField]
    private GameObject _hero_skin_obj;
    [SerializeField]
    private GameObject _servant_skin_obj;
    [SerializeField]
    private GameObject[] _hero_icon_image = new GameObject[6];

    [Header("Top")]
    [SerializeField]
    private Text _rank_name_text;
    [SerializeField]
    private Text _level_text;
    [SerializeField]
    private Text _nick_name_text;
    [SerializeField]
    private Text _class_name;
    [SerializeField]
    private Image _class_image;

    [Header("HeroItem")]
    [SerializeField]
    private GameObject _helmat_obj = null;
    [SerializeField]
    private GameObject _armor_obj = null;
    [SerializeField]
    private GameObject _weapon_obj = null;
    [SerializeField]
    private GameObject _necklace_obj = null;
    [SerializeField]
    private GameObject _belt_obj = null;
    [SerializeField]
    private GameObject _wing_obj = null;
    [SerializeField]
    private GameObject _servant_obj = null;
    [SerializeField]
    private Text _hero_power;
    [SerializeField]
    private Text _hero_power2;
    [SerializeField]
    private Text _hero_hp;
    [SerializeField]
    private Text _hero_mp;

    [Header("GuildInfo")]
    [SerializeField]
    private GameObject _guild_info_frame;
    [SerializeField]
    private Image _guild_icon;
    [SerializeField]
    private Text _guild_name;
    [SerializeField]
    private Text _guild_class;
    [SerializeField]
    private Text _guild_level;
    [SerializeField]
    private Text _guild_nickname;
    [SerializeField]
    private GameObject _king_image;

    [Header("Btn")]
    [SerializeField]
    private GameObject _btn_downgrade = null;
    [SerializeField]
    private GameObject _btn_leave = null;
    [SerializeField]
    private GameObject _btn_kick = null;
    [SerializeField]
    private GameObject _btn_upgrade = null;

    [Header("Ranking")]
    [SerializeField]
    private GameObject _1vs1_ranking_object;
    [SerializeField]
    private Image _1vs1_rank_icon;
    [SerializeField]
    private Text _1vs1_rank_value;
    [SerializeField]
    private GameObject _3vs3_ranking_object;
    [SerializeField]
    private Image _3vs3_rank_icon;
    [SerializeField]
    private Text _3vs3_rank_value;
    [SerializeField]
    private GameObject _world_gate_ranking_object;
    [SerializeField]
    private Text _world_gate_rank_value;
    [SerializeField]
    private Text _world_gate_rank_round;

    [Header("HeroDetailInfo")] // 스텟 자세히 보기
    [SerializeField]
    private GameObject _hero_detail_info_obj;
    [SerializeField]
    private Text _detail_stat_attack_name;
    [SerializeField]
    private Text _detail_stat_attack_value;
    [SerializeField]
    private Text _detail_stat_defence_name;
    [SerializeField]
    private Text _detail_stat_defence_value;
    [SerializeField]
    private Text _detail_stat_hero_name;
    [SerializeField]
    private Text _detail_stat_hero_value;

    [Header("HeroSkill")]
    [SerializeField]
    private Transform[] _skill_obj;

    /// <summary>
    /// Stat snapshot built from _battle_hero in Init. Power, HP/MP, the stat detail panel and the
    /// skill detail popup all read from it.
    /// </summary>
    private BattleHeroData _battle_hero_data;

    /// <summary>
    /// Records which request was last confirmed: true for promotion, false for demotion.
    /// ProcessReceivedMessage reads it to pick the toast text and the direction of the class
    /// offset.
    /// </summary>
    private bool _class_change;
    /// <summary>
    /// Guild entry of the shown hero, set only when Open received guild_member_info. The promote
    /// and demote handlers and the kChangeGuildMemberClass response read its guild_class.
    /// </summary>
    private GameServer.GuildMember _guild_member_info;
    private GameServer.BattleHero _battle_hero;

    /// <summary>
    /// Bundles needed for the hero and pet models, computed at the end of Init. RunClose prunes
    /// this list in place and unloads what remains.
    /// </summary>
    private List<string> _bundle_list;
    private OnClickEvent _click_delegate;

    /// <summary>
    /// Tells RunClose whether this popup started the bundle load and therefore owns the unload.
    /// </summary>
    private bool _load_bundle;

    private GameObject _pet_model_obj;

    private EscapeManager _escape_manager { get; set; }
    /// <summary>
    /// True while the EscapeClose entry pushed in Init is still live. EscapeClose clears it so
    /// OnDestroy does not Pop a second time.
    /// </summary>
    private bool _is_escape_close_apply { get; set; }

    private List<ItemBase> _equip_item_list = new List<ItemBase>();
    /// <summary>
    /// Equipment keyed by item type; Init fills it through an alias. UpdateHeroSkin and
    /// GetBundleList read it. If two items share a type, the later one replaces the earlier here
    /// but stays in _equip_item_list.
    /// </summary>
    private Dictionary<ExcelSheetData.ItemType, ItemBase> _equip_items = new Dictionary<ExcelSheetData.ItemType, ItemBase>();

    /// <summary>
    /// Start runs after Open has already called Init, so the stub is attached only from the first
    /// frame on. Requests are sent only from button callbacks, which come later.
    /// </summary>
    private void Start()
    {
      Hub.game_proxy.AttachStub(this);
      Hub.game_world.OnRuntimeLoadedInScene(gameObject);
    }

    /// <summary>
    /// Returns null and creates nothing when hero_info is null. Passing false to SetParent keeps
    /// the prefab's local layout instead of its world position.
    /// </summary>
    public static RankHeroInfoPopup Open(GameServer.BattleHero hero_info, bool load_bundle = true, GameServer.GuildMember guild_member_info = null)
    {
      if(hero_info == null) return null;

      var popup = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject; 
      popup.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);

      var popup_component = popup.GetComponent<RankHeroInfoPopup>();
      popup_component.Init(hero_info, load_bundle, guild_member_info);

      return popup_component;
    }

    /// <summary>
    /// Stores a single callback; a later call replaces the earlier one.
    /// </summary>
    public void SetEvent(OnClickEvent click_event)
    {
      _click_delegate = click_event;
    }

    /// <summary>
    /// Builds the hero's Spine model with the equipped skin under _hero_skin_obj and, if there is a
    /// pet, the pet model under _servant_skin_obj. The Init path with load_bundle false calls it
    /// directly with a count of 0.
    /// </summary>
    private void OnLoadAssetBundleAllComplete(int download_count) {
      ExcelSheetData.heroData hero_data = Hub.data_mgr.GetHeroData(_battle_hero.hero_data_id);
      GameObject hero_object = AssetBundleManager.Load(AssetBundlePath.GetHeroClassPath(hero_data.Class), AssetBundlePath.GetHeroPrefabPath(hero_data.Class), false) as GameObject;

      Hub.game_world.UpdateHeroSkin(hero_object, hero_data.Class, _equip_items, false);

      hero_object.AddComponent<SkeletonRenderExtend>();
      // Copies the name and layer of the world hero and of the UI anchor, so the clone looks up
      // and renders like the world hero but inside the popup's camera layer.
      hero_object.name = Hub.game_world.hero_game_obj.name;
      hero_object.layer = _hero_skin_obj.layer;

      hero_object.transform.SetParent(_hero_skin_obj.transform, false);
      hero_object.GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName.IndexToString(AnimationIndex.kIdle), true);

      // Both models use the "UI" sorting layer. The pet's order of 18 is above the hero's 17, so
      // the pet draws in front where they overlap.
      hero_object.GetComponent<MeshRenderer>().sortingLayerName = "UI";
      hero_object.GetComponent<MeshRenderer>().sortingOrder = 17;

      // If the hero skeleton has the looked-up bone, the pet anchor moves to that bone's world
      // position so the pet sits relative to the hero. Otherwise the anchor keeps its prefab
      // position.
      Transform servant_skin = hero_object.transform.Find(BoneIndex._name[6]);
      if(servant_skin != null) {
        _servant_skin_obj.transform.position = servant_skin.position;
      }
      
      if(_battle_hero.item_preset.pet_item != null) {
        int model_id = Hub.data_mgr.GetItemData(_battle_hero.item_preset.pet_item.data_id).ModelID;
        // A model id of 0 or less creates no pet model, even though Init still created a pet item
        // icon.
        if(model_id > 0) {
          var monster_data = Hub.data_mgr.GetMonsterData(model_id);

          _pet_model_obj = AssetBundleManager.Load(monster_data.Spinedata, monster_data.Spinedata, false) as GameObject;

          SkeletonAnimation skeleton = _pet_model_obj.GetComponent<SkeletonAnimation>();
          GameWorld.ResetSkeletonDataAsset(skeleton);

          // A skin value of "0" leaves the skeleton's current skin in place; any other value is
          // applied as a skin name.
          if(!string.Equals("0", monster_data.SpinedataSkin)) {
            skeleton.skeleton.SetSkin(monster_data.SpinedataSkin);
          }

          _pet_model_obj.layer = _servant_skin_obj.layer;

          _pet_model_obj.transform.SetParent(_servant_skin_obj.transform, false);
          _pet_model_obj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName.IndexToString(AnimationIndex.kIdle), true);
          // Scale goes on the anchor, not the model, so it stays set after the model is replaced.
          // For example, Scale 0.8 gives (0.8, 0.8, 1).
          _servant_skin_obj.transform.localScale = new Vector3(monster_data.Scale, monster_data.Scale, 1f);

          _pet_model_obj.GetComponent<MeshRenderer>().sortingLayerName = "UI";
          _pet_model_obj.GetComponent<MeshRenderer>().sortingOrder = 18;

          if(_battle_hero != null) {
            Hub.game_world.GetNameTag(_pet_model_obj, _battle_hero.nickname, false);
          }
        }
      }
    }

    public void OnClickHome() {
      // 룸에 join한 사용자라면 leave 호출
      if(Hub.net_socket_client.is_connected) {
        Hub.net_socket_client.Leaved();
      }

      // 마을로 이동
      Hub.scene_mgr.ChangeScene(SceneIndex.kTown);
    }

    /// <summary>
    /// Fills every section from hero_info, in this order: escape registration, equipment icons,
    /// header texts, power and stats, guild info, guild buttons, stat details, class icon, skills,
    /// set-option skill, rankings, and finally bundles or models. The models come last because they
    /// read _equip_items filled earlier.
    /// </summary>
    private void Init(GameServer.BattleHero hero_info, bool load_bundle, GameServer.GuildMember guild_member_info = null)
    {
      _battle_hero = hero_info;
      _load_bundle = load_bundle;

      // Registers EscapeClose so the escape manager can close this popup; OnDestroy pops it again
      // unless EscapeClose already ran.
      _is_escape_close_apply = true;
      _escape_manager = EscapeManager.instance;
      _escape_manager.Push(EscapeClose);

      ExcelSheetData.heroData hero_data = Hub.data_mgr.GetHeroData(_battle_hero.hero_data_id);
      
      // item_equip is the same dictionary object as _equip_items, so writes here fill the field.
      Dictionary<ExcelSheetData.ItemType, ItemBase> item_equip = _equip_items; 
      for (int i = 0; i < _battle_hero.item_preset.equipment_item_list.Count; i++)
      {
        ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(_battle_hero.item_preset.equipment_item_list[i].data_id);
        item_equip[item_data.ItemType] = _battle_hero.item_preset.equipment_item_list[i];

        // Each icon is parented to the slot that GetEquipTransform picks for the item's type.
        // Clicking an icon opens the tooltip through OnClickEquipItemIcon.
        ItemIcon item_icon = ItemIcon.Create(GetEquipTransform(item_data.ItemType), item_equip[item_data.ItemType], OnClickEquipItemIcon, false, false, false);
        item_icon.SetActiveEquipThumbnail(false);
        item_icon.SetActiveLockThumbnail(false);
        item_icon.SetActiveNewThumbnail(false);

        _equip_item_list.Add(item_equip[item_data.ItemType]);
      }

      // The pet is not in equipment_item_list. It gets its own icon in the kPet slot and is
      // appended to _equip_item_list, so the tooltip and set-option check also see it.
      if (_battle_hero.item_preset.pet_item != null)
      {
        ItemIcon item_icon = ItemIcon.Create(GetEquipTransform(ExcelSheetData.ItemType.kPet), _battle_hero.item_preset.pet_item, OnClickEquipItemIcon, false, false, false);
        item_icon.SetActiveEquipThumbnail(false);
        item_icon.SetActiveLockThumbnail(false);
        item_icon.SetActiveNewThumbnail(false);

        _equip_item_list.Add(_battle_hero.item_preset.pet_item);

        UpdatePetObject(_battle_hero.item_preset.pet_item);
      }

      _level_text.text = string.Format("{0}", _battle_hero.level);
      _nick_name_text.text = _battle_hero.nickname;
      _class_name.text = hero_data.Name;
      // Emblems are looked up by Class-1. For example, Class 2 uses emblem index 1, the same
      // zero-based shift used for _hero_icon_image below.
      _class_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetEmblemBundlePath(), AssetBundlePath.GetEmblemPath((int)hero_data.Class-1));

      _battle_hero_data = BattleHeroData.GetBattleHeroData(_battle_hero);

      // "#,0.#" groups thousands and keeps at most one decimal. For example, 12345.67 shows as
      // "12,345.7" and 12345 as "12,345".
      _hero_power.text = _hero_power2.text = string.Format("{0:#,0.#}", _battle_hero_data.GetBattlePower());
      // The max stat text is printed on both sides. For example, "1500" becomes "1500/1500".
      _hero_hp.text = string.Format("{0}/{0}", _battle_hero_data.GetStatText(StatType.kHpMax));
      _hero_mp.text = string.Format("{0}/{0}", _battle_hero_data.GetStatText(StatType.kMpMax));

      // The guild class label starts hidden and is shown only in the guild_member_info branch
      // below.
      _guild_class.gameObject.SetActive(false);
      if (_battle_hero.guild_emblem != null)
      {
        _guild_info_frame.SetActive(true);
        ExcelSheetData.guild_iconData guildIconData = Hub.data_mgr.GetGuildIconData(hero_info.guild_emblem.icon);
        _guild_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetGuildIconBundlePath(), guildIconData.IconFile);
        _guild_name.text = hero_info.guild_emblem.guild_name;
        _guild_level.text = string.Format("Lv.{0}", hero_info.level);
        _guild_nickname.text = hero_info.nickname;
      } else {
        _guild_info_frame.SetActive(false);
      }

      // All four guild buttons start hidden. Only the viewer's permissions below turn any back on,
      // so a popup without guild_member_info shows none of them.
      _btn_downgrade.SetActive(false);
      _btn_upgrade.SetActive(false);
      _btn_leave.SetActive(false);
      _btn_kick.SetActive(false);
      if(guild_member_info != null) {
        _guild_member_info = guild_member_info;
        GameServer.GuildMember my_member_info = Hub.user._selected_hero._my_guild_my_member_info;
        ExcelSheetData.guild_memberData guild_member_data = Hub.data_mgr.GetGuildMemberData((int)guild_member_info.guild_class);
        _guild_class.text = guild_member_data.Name;
        _guild_class.gameObject.SetActive(true);

        if(guild_member_info.guild_class == GuildClass.KING) {
          _king_image.SetActive(true);
        } else {
          _king_image.SetActive(false);
        }

        // When the shown member is the viewer, only the leave button appears. The promote, demote
        // and kick checks are skipped.
        if(my_member_info.hero_id ==  guild_member_info.hero_id) {
          _btn_leave.SetActive(true);
        } else {
          ExcelSheetData.guild_memberData my_member_data = Hub.data_mgr.GetGuildMemberData((int)my_member_info.guild_class);
          // A negative PromotionLevel means the viewer cannot promote. Otherwise the target must
          // have a larger class number. For example, PromotionLevel 1 and target class 3 gives 1 <
          // 3, so the button shows; target class 1 hides it.
          if(my_member_data.PromotionLevel >= 0) {
            if(my_member_data.PromotionLevel < (int)guild_member_info.guild_class) {
              _btn_upgrade.SetActive(true);
            } else {
              _btn_upgrade.SetActive(false);
            }
          } else {
            _btn_upgrade.SetActive(false);
          }
          // Demoting needs RelegationLevel above 0 and no larger than the target's class number,
          // and the target must not already be MEMBER. For example, RelegationLevel 2 with target
          // class 2 shows the button.
          if(my_member_data.RelegationLevel > 0) {
            if(my_member_data.RelegationLevel <= (int)guild_member_info.guild_class) {
              if(guild_member_info.guild_class == GuildClass.MEMBER) {
                // 멤버이면 비활성화
                _btn_downgrade.SetActive(false);
              } else {
                _btn_downgrade.SetActive(true);
              }
            } else {
              _btn_downgrade.SetActive(false);
            }
          } else {
            _btn_downgrade.SetActive(false);
          }
          // Kicking needs a positive KickPermission and is offered only for targets of class
          // MEMBER.
          if(my_member_data.KickPermission > 0) {
            if(guild_member_info.guild_class == GuildClass.MEMBER) {
              _btn_kick.SetActive(true);
            } else {
              _btn_kick.SetActive(false);
            }
          } else {
            _btn_kick.SetActive(false);
          }
        }
      }
      UpdateStatDetailInfo(_battle_hero_data);

      for (int i = 0; i < _hero_icon_image.Length; i++)
      {
        _hero_icon_image[i].SetActive(i == ((int)hero_data.Class - 1));
      }

      // Skill i goes into _skill_obj[i]. A null entry leaves its slot empty, so positions stay
      // tied to list indices.
      for (int i = 0; i < _battle_hero.skill_list.Count; i++)
      {
        if (_battle_hero.skill_list[i] != null)
        {
          SkillIcon.Create(_skill_obj[i], _battle_hero.skill_list[i], OnClickHeroSkill).SetEquipObject(false);
        }
      }

      // 직업 추가 옵션
      List<int> active_set_option_list = GetActiveSetOptionList(_equip_item_list);
      // Only the first active set option of type 3110 whose skill data exists adds an icon; the
      // break stops the search. That icon always uses slot 5, is flagged is_boss_skill, and takes
      // its skill id from the first option parameter.
      for (int i = 0; i < active_set_option_list.Count; i++)
      {
        ExcelSheetData.option_listData option_list_data = Hub.data_mgr.GetOptionListData(active_set_option_list[i]);
        if (option_list_data != null && option_list_data.OptionType == 3110)
        {
          ExcelSheetData.skillData skill_data = Hub.data_mgr.GetSkillData((int)option_list_data.OptionTypeParam[0]);
          if (skill_data != null)
          {
            Skill skill = Skill.NewSkill(skill_data);
            SkillIcon skill_icon = SkillIcon.Create(_skill_obj[5], skill, OnClickHeroSkill);
            skill_icon.is_boss_skill = true;
            skill_icon.SetEquipObject(false);
            break;
          }
        }
      }
      
      // 1vs1 랭킹 표시
      if(_battle_hero.arena_1vs1_weekly_ranking_record != null) {
        _1vs1_ranking_object.SetActive(true);
        // A ranking of 0 shows a dash in place of the number. Either way the value is formatted
        // into the localized kTh text.
        if(_battle_hero.arena_1vs1_weekly_ranking_record.ranking == 0) {
          _1vs1_rank_value.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTh), string.Format("<size=26><color=#00c0ff>-</color></size>"));
        } else {
          _1vs1_rank_value.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTh), string.Format("<size=26><color=#00c0ff>{0}</color></size>", _battle_hero.arena_1vs1_weekly_ranking_record.ranking));
        }
        // The rank icon file comes from the weekly ranking point row chosen by ranking, rank_level
        // and score together.
        _1vs1_rank_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), Hub.data_mgr.GetArenaWeeklyRankingPoint(
        _battle_hero.arena_1vs1_weekly_ranking_record.ranking, _battle_hero.arena_1vs1_weekly_ranking_record.rank_level, _battle_hero.arena_1vs1_weekly_ranking_record.score).File);
      } else {
        _1vs1_ranking_object.SetActive(false);
      }
      
      // 3vs3 랭킹 표시
      if(_battle_hero.arena_3vs3_weekly_ranking_record != null) {
        _3vs3_ranking_object.SetActive(true);
        if(_battle_hero.arena_3vs3_weekly_ranking_record.ranking == 0) {
          _3vs3_rank_value.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTh), string.Format("<size=26><color=#00c0ff>-</color></size>"));
        } else {
          _3vs3_rank_value.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTh), string.Format("<size=26><color=#00c0ff>{0}</color></size>", _battle_hero.arena_3vs3_weekly_ranking_record.ranking));
        }
        _3vs3_rank_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), Hub.data_mgr.GetArenaWeeklyRankingPoint(
        _battle_hero.arena_3vs3_weekly_ranking_record.ranking, _battle_hero.arena_3vs3_weekly_ranking_record.rank_level, _battle_hero.arena_3vs3_weekly_ranking_record.score).File);
      } else {
        _3vs3_ranking_object.SetActive(false);
      }

      
      // 공성 랭킹 표시
      if(_battle_hero.world_gate_weekly_ranking_record != null) {
        _world_gate_ranking_object.SetActive(true);
        // Same dash rule as the arena records. The round text shows highest_clear_round followed
        // by " R".
        if(_battle_hero.world_gate_weekly_ranking_record.ranking == 0) {
          _world_gate_rank_value.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTh), string.Format("<size=26><color=#00c0ff>-</color></size>"));
          _world_gate_rank_round.text = string.Format("{0} R", string.Format("<size=26><color=#00c0ff>-</color></size>"));
        } else {
          _world_gate_rank_value.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTh), string.Format("<size=26><color=#00c0ff>{0}</color></size>", _battle_hero.world_gate_weekly_ranking_record.ranking));
          _world_gate_rank_round.text = string.Format("{0} R", string.Format("<size=26><color=#00c0ff>{0}</color></size>", _battle_hero.world_gate_weekly_ranking_record.highest_clear_round));
        }
      } else {
        _world_gate_ranking_object.SetActive(false);
      }
      
      // With load_bundle true, the bundles are loaded with this popup's GameObject, and Init does
      // not build the models itself. With false, the models are built right away and RunClose will
      // not unload anything.
      _bundle_list = Hub.game_world.GetBundleList(hero_data.Class, _equip_items, _battle_hero.item_preset.pet_item);
      if(_load_bundle) {
        AssetBundles.PatchManager.instance.StartLoadAssetBundles(this.gameObject, _bundle_list.ToArray(), null, true);
      } else {
        OnLoadAssetBundleAllComplete(0);
      }
    }

    /// <summary>
    /// Hides both Spine models while the stat detail panel is open; OnClickCloseInfo restores them.
    /// </summary>
    public void OnClickOpenInfo() {
      _hero_detail_info_obj.SetActive(true);
      _hero_skin_obj.SetActive(false);
      _servant_skin_obj.SetActive(false);
    }
    
    public void OnClickCloseInfo() {
      _hero_detail_info_obj.SetActive(false);
      _hero_skin_obj.SetActive(true);
      _servant_skin_obj.SetActive(true);
    }
    
      /// <summary>
      /// Promotion targets the class one number below the current one. For example, guild_class 3
      /// looks up the name of class 2 for the confirm text. Requires _guild_member_info, so it only
      /// works when Open received guild data.
      /// </summary>
      public void OnClickUpgradeGuildMember()
      {
        int upgrade_guild_class = (int)_guild_member_info.guild_class-1;
        ExcelSheetData.guild_memberData guild_member_data = Hub.data_mgr.GetGuildMemberData(upgrade_guild_class);
        GeneralPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmMemberPromotion), _battle_hero.nickname, guild_member_data.Name), 
        Hub.GetLang(ExcelSheetData.GlobalText.kYes), Hub.GetLang(ExcelSheetData.GlobalText.kNo), 
        UpgradeGuildMember);
      }
    
      /// <summary>
      /// Sets the flag before sending so the response handler shows the promotion toast.
      /// </summary>
      private void UpgradeGuildMember()
      {
        _class_change = true;
        Hub.game_proxy.ChangeGuildMemberClass(_battle_hero.hero_id, true);
      }
      
      public void OnClickDowngradeGuildMember()
      {
        // Demotion targets the class one number above the current one. For example, guild_class 2
        // names class 3 in the confirm text.
        int downgrade_guild_class = (int)_guild_member_info.guild_class+1;
        ExcelSheetData.guild_memberData guild_member_data = Hub.data_mgr.GetGuildMemberData(downgrade_guild_class);
        GeneralPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmMemberDemotion), _battle_hero.nickname, guild_member_data.Name), 
        Hub.GetLang(ExcelSheetData.GlobalText.kYes), Hub.GetLang(ExcelSheetData.GlobalText.kNo), 
        DowngradeGuildMember);
      }
    
      private void DowngradeGuildMember()
      {
        _class_change = false;
        Hub.game_proxy.ChangeGuildMemberClass(_battle_hero.hero_id, false);
      }
      
      public void OnClickLeaveGuildMember()
      {
        // The confirm text uses the viewer's own guild name, because this button only appears on
        // the viewer's own entry.
        GeneralPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmGuildExiting), Hub.user._selected_hero._my_guild_info.guild_name),
        Hub.GetLang(ExcelSheetData.GlobalText.kYes), Hub.GetLang(ExcelSheetData.GlobalText.kNo), GuildLeaveOKBtn);
      }

      private void GuildLeaveOKBtn()
      {
        Hub.game_proxy.LeaveGuild();
      }

      public void OnClickKickGuildMember()
      {
        GeneralPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmMemberKicking), _battle_hero.nickname),
        Hub.GetLang(ExcelSheetData.GlobalText.kYes), Hub.GetLang(ExcelSheetData.GlobalText.kNo), KickGuildMember);
      }

      private void KickGuildMember()
      {
        Hub.game_proxy.KickOutGuild(_battle_hero.hero_id);
      }

    /// <summary>
    /// Each name text and its value text list the same stats in the same order, one per line, so
    /// the columns line up. Adding or moving a stat means editing both strings at the same
    /// position.
    /// </summary>
    private void UpdateStatDetailInfo(BattleHeroData battle_hero_data)
    {
      _detail_stat_attack_name.text = Stat.Name(StatType.kAttack) + "\n" + Stat.Name(StatType.kSpell) + "\n" + Stat.Name(StatType.kAttackPenetration) + "\n" 
        + Stat.Name(StatType.kSpellPenetration) + "\n" + Stat.Name(StatType.kCriticalDamage) + "\n" + Stat.Name(StatType.kCriticalRate) + "\n" + Stat.Name(StatType.kDamagePercent);
      _detail_stat_attack_value.text = battle_hero_data.GetStatText(StatType.kAttack) + "\n" + battle_hero_data.GetStatText(StatType.kSpell) + "\n"
        + battle_hero_data.GetStatText(StatType.kAttackPenetration) + "\n" + battle_hero_data.GetStatText(StatType.kSpellPenetration) + "\n" + 
        battle_hero_data.GetStatText(StatType.kCriticalDamage) + "\n" + battle_hero_data.GetStatText(StatType.kCriticalRate) + "\n" + battle_hero_data.GetStatText(StatType.kDamagePercent);
      
      _detail_stat_defence_name.text = Stat.Name(StatType.kAttackDefense) + "\n" + Stat.Name(StatType.kSpellDefense) + "\n" 
        + Stat.Name(StatType.kCriticalDefense) + "\n" + Stat.Name(StatType.kDamageDecreasePercent) + "\n" + Stat.Name(StatType.kBurnResist) + "\n" + Stat.Name(StatType.kSilenceResist) + "\n" 
        + Stat.Name(StatType.kPoisonResist) + "\n" + Stat.Name(StatType.kBleedingResist) + "\n" + Stat.Name(StatType.kStunResist) + "\n" + Stat.Name(StatType.kFrostbiteResist) + "\n" 
        + Stat.Name(StatType.kSlowResist) + "\n" + Stat.Name(StatType.kFearResist);
      _detail_stat_defence_value.text = battle_hero_data.GetStatText(StatType.kAttackDefense) + "\n" + battle_hero_data.GetStatText(StatType.kSpellDefense) + "\n"
        + battle_hero_data.GetStatText(StatType.kCriticalDefense) + "\n" + battle_hero_data.GetStatText(StatType.kDamageDecreasePercent) + "\n" + battle_hero_data.GetStatText(StatType.kBurnResist) + "\n" 
        + battle_hero_data.GetStatText(StatType.kSilenceResist) + "\n" + battle_hero_data.GetStatText(StatType.kPoisonResist) + "\n" + battle_hero_data.GetStatText(StatType.kBleedingResist) + "\n"
        + battle_hero_data.GetStatText(StatType.kStunResist) + "\n" + battle_hero_data.GetStatText(StatType.kFrostbiteResist) + "\n" + battle_hero_data.GetStatText(StatType.kSlowResist) + "\n" 
        + battle_hero_data.GetStatText(StatType.kFearResist);

      _detail_stat_hero_name.text = Stat.Name(StatType.kHpMax) + "\n" + Stat.Name(StatType.kMpMax) + "\n" + Stat.Name(StatType.kHpRegen) + "\n" + Stat.Name(StatType.kMpRegen) + "\n" + Stat.Name(StatType.kMoveSpeed);
      _detail_stat_hero_value.text = battle_hero_data.GetStatText(StatType.kHpMax) + "\n" + battle_hero_data.GetStatText(StatType.kMpMax) + "\n"
        + battle_hero_data.GetStatText(StatType.kHpRegen) + "\n" + battle_hero_data.GetStatText(StatType.kMpRegen) + "\n" + battle_hero_data.GetStatText(StatType.kMoveSpeed);
    }

	  public List<int> GetActiveSetOptionList(List<ItemBase> equip_item_list)
	  {
      return ItemBase.GetActiveSetOptionList(equip_item_list);
	  }

    /// <summary>
    /// Destroys the current pet model, if any, and clears the reference. It creates no replacement;
    /// OnLoadAssetBundleAllComplete builds the pet model.
    /// </summary>
    private void UpdatePetObject(PetItem pet_item) {
      if(_pet_model_obj != null) {
        Destroy(_pet_model_obj);
        _pet_model_obj = null;
      }
    }

    /// <summary>
    /// Maps an item type to its icon slot. kPants goes to _necklace_obj. Any type not listed
    /// returns null, and that null is passed to ItemIcon.Create as the parent.
    /// </summary>
    private Transform GetEquipTransform(ExcelSheetData.ItemType item_type)
    {
      switch (item_type)
      {
        case ExcelSheetData.ItemType.kHelmet:
          return _helmat_obj.transform;
        case ExcelSheetData.ItemType.kArmor:
          return _armor_obj.transform;
        case ExcelSheetData.ItemType.kWeapon:
          return _weapon_obj.transform;
        case ExcelSheetData.ItemType.kPants:
          return _necklace_obj.transform;
        case ExcelSheetData.ItemType.kBelt:
          return _belt_obj.transform;
        case ExcelSheetData.ItemType.kWing:
          return _wing_obj.transform;
        case ExcelSheetData.ItemType.kPet:
          return _servant_obj.transform;
        default:
          return null;
      }
    }

    /// <summary>
    /// The tooltip gets the whole equipment list, pet included. The models stay hidden until the
    /// tooltip's close event calls ItemViewClose.
    /// </summary>
    private void OnClickEquipItemIcon(ItemIcon item_icon)
    {
      ItemDetailInfoAllPopup.OpenFriendTooltip(item_icon, item_icon.transform, _equip_item_list).SetCloseEvent(ItemViewClose);
      _hero_skin_obj.SetActive(false);
      _servant_skin_obj.SetActive(false);
    }

    private void ItemViewClose() {
      _hero_skin_obj.SetActive(true);
      _servant_skin_obj.SetActive(true);
    }

    private void OnClickHeroSkill(SkillIcon skill_icon)
    {
      SkillDetailInfoPopup.Open(_battle_hero_data, skill_icon, skill_icon.transform, 2);
    }

    /// <summary>
    /// While the escape entry is live, closing goes through EscapeManager.Run instead of closing
    /// directly. Once EscapeClose has cleared the flag, RunClose is called straight away.
    /// </summary>
    public void OnClickClose() {
      if(_is_escape_close_apply) {
        EscapeManager.instance.Run();
      } else {
        RunClose();
      }      
    }

    private void RunClose() {
      // Bundles that also appear in the world hero's bundle list are dropped from _bundle_list
      // first, so they stay loaded. The rest is unloaded only when this popup started the load.
      if(_load_bundle && _bundle_list != null && _bundle_list.Count > 0) {
        List<string> hero_bundle_list = Hub.game_world.GetHeroBundleList();
        for(int i=0; i<hero_bundle_list.Count; i++) {
          if(_bundle_list.Contains(hero_bundle_list[i])) {
            _bundle_list.Remove(hero_bundle_list[i]);
          }
        }
        AssetBundles.PatchManager.instance.UnLoadAssetBundles(_bundle_list.ToArray(), true);
      }
      Destroy(this.gameObject);
    }
    
    /// <summary>
    /// Clears the flag before RunClose, so OnDestroy does not Pop the escape entry again.
    /// </summary>
    private void EscapeClose() {
      _is_escape_close_apply = false;
      RunClose();
    }

    /// <summary>
    /// Detaches the stub so no more responses arrive here. Pops the escape entry only if it was
    /// never consumed through EscapeClose.
    /// </summary>
    private void OnDestroy() {
      Hub.game_proxy.DetachStub(this);
      if(_is_escape_close_apply) {
        EscapeManager.instance.Pop();
      }
    }

    #region GameServer.Stub
    /// <summary>
    /// Any error code shows an error notice and returns true, whatever the message id. Successful
    /// messages of the three guild ids are handled and return true; any other id returns false as
    /// not handled.
    /// </summary>
    public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
    {            
      if(msg.error_code != GameServer.ErrorCode.kSuccess) {
        NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
        return true;
      }
      
      switch (msg.rmi_id)
      {  
        case GameServer.RmiID.kChangeGuildMemberClass:
          if(_class_change) {
            // _guild_member_info still holds the class from before the change, so the new class
            // name is found by the same -1 or +1 offset used in the confirm popups.
            int upgrade_guild_class = (int)_guild_member_info.guild_class-1;
            ExcelSheetData.guild_memberData guild_member_data = Hub.data_mgr.GetGuildMemberData(upgrade_guild_class);
            ToastPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeMemberPromotion), _battle_hero.nickname, guild_member_data.Name));
          }
          if(!_class_change) {
            int downgrade_guild_class = (int)_guild_member_info.guild_class+1;
            ExcelSheetData.guild_memberData guild_member_data = Hub.data_mgr.GetGuildMemberData(downgrade_guild_class);
            ToastPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeMemberDemotion), _battle_hero.nickname, guild_member_data.Name));
          }

          // The viewer's guild member list is replaced before the delegate runs, so the callback
          // sees the updated members.
          Hub.user._selected_hero.SetMyGuildMember(msg.cmd_result.guild_member_list);
          
          if(_click_delegate != null)
          {
            _click_delegate(this);
          }
          // Closing goes through OnClickClose, so the escape entry is used or popped exactly as
          // for a manual close.
          OnClickClose();
          return true;
        case GameServer.RmiID.kKickOutGuild:
          Hub.user._selected_hero.SetMyGuildMember(msg.cmd_result.guild_member_list);
          ToastPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeGuildKicked), Hub.user._selected_hero._my_guild_info.guild_name));
          
          if(_click_delegate != null)
          {
            _click_delegate(this);
          }
          OnClickClose();
          return true;
        case GameServer.RmiID.kLeaveGuild:         
          // The leave toast uses this hero's nickname and the viewer's guild name.
          ToastPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeGuildExited), _battle_hero.nickname, Hub.user._selected_hero._my_guild_info.guild_name));
          
          if(_click_delegate != null)
          {
            _click_delegate(this);
          }
          OnClickClose();
          return true;
      }      
      return false;
    }
    #endregion GameServer.Stub
   }
}
