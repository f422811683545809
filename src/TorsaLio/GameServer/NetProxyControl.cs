/*
 * Declares the client's request surface for the game server: an Error enum for result codes and
 * the Proxy interface that groups setup, login and gameplay requests. Every request member returns
 * void, so no outcome comes back through the call itself; IsWaiting is the only member that
 * returns a value. AttachStub and DetachStub are the only members taking a receiver object, the
 * Stub type. Identifiers for owned instances such as item_id and hero_id are Int64, while table
 * data ids are int.
 */
using System;
using System.Collections.Generic;

namespace TorsaLio.GameServer
{
	/// <summary>
	/// Values are explicit so a raw numeric code converts to Error with a plain cast; casting any
	/// other nonzero code gives an unnamed Error value rather than an exception.
	/// </summary>
	public enum Error
	{
		/// <summary>
		/// Being 0, kSuccess is also what default(Error) and an unset field hold.
		/// </summary>
		kSuccess = 0,
		/// <summary>
		/// Evaluated at compile time from the ErrorCode constant, so changing that constant changes
		/// this value too.
		/// </summary>
		kWorkingMaintenance = (int)TorsaLio.ErrorCode.ERROR_IS_UNDER_MAINTENANCE,
	}

	/// <summary>
	/// No member has a default body, so every implementation must supply all of them, cheat and
	/// analytics members included.
	/// </summary>
	public interface Proxy
	{
		/////////////////////////// Setting

		bool IsWaiting();

		/// <summary>
		/// Attach and detach take the same Stub type; the signatures do not say whether attaching
		/// one stub twice is allowed, so that rule rests with the implementation.
		/// </summary>
		void AttachStub(Stub stub);
		void DetachStub(Stub stub);
		/// <summary>
		/// Both values are plain int, so nothing here rules out zero or negative values; any range
		/// check belongs to the implementation.
		/// </summary>
		void SetHttpRetryOption(int retry_time, int retry_count);		// http request 재시도 옵션

		//////////////////////////// Configuration

		void RequestEncryptKey();

		void CheckMaintenance();

		///////////////////////////// Login

		void CSLogin(string em_user_name);

		void EditorLogin(string em_user_name);

		/// <summary>
		/// Login is the only login member that also takes a token; CSLogin and EditorLogin pass the
		/// user name alone.
		/// </summary>
		void Login(string em_user_name, string em_token);

		void GetAccountInfo();

		/// <summary>
		/// buy_gold is the only purchase input; no price or amount is passed with it.
		/// </summary>
		void CreateHero(int data_id, string nickname, bool buy_gold);

		/// <summary>
		/// Passing an int data id as hero_id compiles through implicit widening to Int64, but an
		/// Int64 cannot go into data_id without a cast, so a full argument swap is caught by the
		/// compiler.
		/// </summary>
		void ChooseHero(Int64 hero_id, int data_id);

		void StartChangeJobStage(int to_hero_data_id);

		/// <summary>
		/// The interface does not enforce calling a Start member before its End member; that order,
		/// here and for the other Start/End pairs below, rests with callers and implementations.
		/// </summary>
		void EndChangeJobStage(bool clear_stage);

		void ChangeJob(bool is_hope_change_job);

		///////////////////////////// Item

		void CraftItem(int item_id);

		void EquipItems();

		/// <summary>
		/// The signature lets the consumable data id list and number list differ in length; keeping
		/// them matched by index is left to callers and implementations.
		/// </summary>
		void SellItems(System.Collections.Generic.List<Int64> equipment_item_id_list,
					   System.Collections.Generic.List<int> consumable_item_data_id_list,
					   System.Collections.Generic.List<int> consumable_item_number_list,
					   System.Collections.Generic.List<Int64> servant_item_id_list);

		/// <summary>
		/// Each single-kind sell member takes the same list types as the matching part of
		/// SellItems, so one sale can go either way.
		/// </summary>
		void SellEquipItems(System.Collections.Generic.List<Int64> equip_items);

		void SellConsumableItems(System.Collections.Generic.List<int> consumable_items,
								 System.Collections.Generic.List<int> consumable_items_number);

		void SellPetItems(System.Collections.Generic.List<Int64> servant_items);

		void UseGachaItem(int item_data_id, int item_number);

		/// <summary>
		/// The caller supplies level, exp and cost_gold alongside the materials, so it must work
		/// them out before calling; the two consumable lists again need matching lengths.
		/// </summary>
		void UpgradeEquipmentItem(Int64 item_id,
								  System.Collections.Generic.List<Int64> material_equipment_item_id_list,
								  System.Collections.Generic.List<int> material_consumable_item_data_id_list,
								  System.Collections.Generic.List<int> material_consumable_item_number_list,
								  int level,
								  int exp,
								  int cost_gold);

		/// <summary>
		/// opened_slot_list carries bool flags by position, and cost_gold is again supplied by the
		/// caller.
		/// </summary>
		void ComposeEquipmentItem(Int64 target_equipment_item_id,
								  Int64 material_equipment_item_id,
								  System.Collections.Generic.List<bool> opened_slot_list,
								  int cost_gold);

		void TranscendenceEquipmentItem(Int64 target_equipment_item_id,
										System.Collections.Generic.List<Int64> material_equipment_item_id_list);

		void PromoteEquipmentItem(Int64 target_equipment_item_id);

		void DisassembleEquipmentItem(System.Collections.Generic.List<Int64> target_equipment_item_id_list);

		void TransformEquipmentItem(Int64 item_id);
		void TransformEquipmentParts(Int64 item_id);
		/// <summary>
		/// The item kind is picked by the is_equipment_item flag here, while ToggleItemLock uses an
		/// int type code instead.
		/// </summary>
		void TransformSetOption(Int64 item_id, bool is_equipment_item);
		void AssignSetOptionPetItem(Int64 item_id);

		void OpenOrbSlot(Int64 item_id);
		void MountOrb(Int64 item_id, int slot_idx, int orb_item_data_id);
		/// <summary>
		/// UnmountOrb identifies the orb by slot alone, while MountOrb also names the orb data id.
		/// </summary>
		void UnmountOrb(Int64 item_id, int slot_idx);

		void CarveSetOptionEquipmentItem(Int64 target_equipment_item_id,
										 int item_set_option_data_id);

		void MakeMaterial(int item_data_id, int item_number);
		void ExtractItemModel(Int64 item_id);
		void WrapItemModel(Int64 item_id, int model_id);
		void RequestItemModelInfo();

		/// <summary>
		/// Takes the wanted lock state as is_lock together with an int item type code.
		/// </summary>
		void ToggleItemLock(int toggle_item_type, Int64 item_id, bool is_lock);

		/// <summary>
		/// Item presets and skill presets are selected through separate members, this one and
		/// SetSkillActivePresetIdx.
		/// </summary>
		void SetItemActivePresetIdx(int active_preset_idx);

		///////////////////////////// Pet

		void UpgradePetItem(Int64 pet_item_id,
							System.Collections.Generic.List<Int64> material_servant_item_id_list,
							System.Collections.Generic.List<int> material_consumable_item_data_id_list,
							System.Collections.Generic.List<int> material_consumable_item_number_list);

		void PromotePetItem(Int64 pet_item_id);

		void CombinePetItem(System.Collections.Generic.List<Int64> pet_item_id_list);

		/// <summary>
		/// The material here is an equipment item id, not a pet id; ExtractCarvingItem later names
		/// the same slot by pet_ability_slot_idx.
		/// </summary>
		void CarveAbilityPetItem(Int64 pet_item_id,
								 Int64 material_equipment_item_id,
								 int pet_ability_slot_idx);

		void ExtractCarvingItem(Int64 pet_item_id, int pet_ability_slot_idx);

		///////////////////////////// Servant

		void StartServantStage(int servant_data_id);

		void EndServantStage(bool clear_stage);

		void BuyServant(int servant_data_id);

		void EvolveServant(int servant_data_id);
		/// <summary>
		/// Unlike EvolveServant, this takes typical_data_id plus a list of Int64 material instance
		/// ids.
		/// </summary>
		void UpgradeServant(int typical_data_id, System.Collections.Generic.List<Int64> material_item_id_list);

		///////////////////////////// Attendance

		void CheckAttendance();
		void GetAttendanceReward();

		void CheckEventAttendance();
		void GetEventAttendanceReward();

		///////////////////////////// Skill

		void EquipSkills(int preset_idx,
						 System.Collections.Generic.List<int> equip_skill_list);

		void SetSkillActivePresetIdx(int preset_idx);

		void MountRune(int skill_data_id,
					   int rune_slot_idx,
					   int rune_item_data_id);

		/// <summary>
		/// Takes the same three arguments as MountRune, so unmounting also names the rune data id,
		/// unlike UnmountOrb.
		/// </summary>
		void UnMountRune(int skill_data_id,
						 int rune_slot_idx,
						 int rune_item_data_id);

		void MakeRune(int rune_item_data_id);

		void ExpandSkillPreset();

		///////////////////////////// InGame

		void EnterSkyAltarMode();
		void StartSkyAltarStage(int stage_data_id);
		/// <summary>
		/// The End members for sky altar, story, abyss break, spirit island and dungeon share this
		/// shape: clear flag, Int64 clear_time, achievement counts and battle counts.
		/// </summary>
		void EndSkyAltarStage(bool is_clear, Int64 clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data);
		void RequestSkyAltarRanking();
		void RequestSkyAltarRanker(Int64 hero_id);

		void EnterChallengeMode();

		void EnterStoryMode();
		void ChangeStoryModeDifficultyLevel(int difficulty_level);
		void StartStoryStage(int stage_data_id);
		void EndStoryStage(bool is_clear, Int64 clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data);
		/// <summary>
		/// The caller passes the ruby amount itself.
		/// </summary>
		void ReviveStage(int ruby);

		void EnterAbyssBreakMode();
		/// <summary>
		/// friend_hero_id and is_recommended go along with the stage id only in this mode's start.
		/// </summary>
		void StartAbyssBreakStage(int stage_data_id,
								  Int64 friend_hero_id,
								  bool is_recommended);
		void EndAbyssBreakStage(bool is_clear, Int64 clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data);

		void EnterRaid();
		void RequestRaidGroup(int raid_data_id);

		void EnterArcade();
		void RequestArcadeGroup(int arcade_data_id);

		void EnterSpiritIslandMode();
		/// <summary>
		/// Spirit island and dungeon starts both take a list of Int64 hero ids instead of a single
		/// hero.
		/// </summary>
		void StartSpiritIslandStage(int stage_data_id,
									System.Collections.Generic.List<Int64> hero_id_list);
		void EndSpiritIslandStage(bool is_clear, Int64 clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data);

		void EnterWorldGateMode();
		void StartWorldGateStage(int stage_data_id, string weekly_id);
		/// <summary>
		/// Unlike the other End members, this reports clear and fail round counts and repeats the
		/// weekly_id given at start instead of a clear flag.
		/// </summary>
		void EndWorldGateStage(int clear_round, int fail_round, Int64 clear_time, string weekly_id, InGameAchievementCount achievement_data, InGameBattleCount battle_data);
		void RequestWorldGateWeeklyRecord(string weekly_id);
		void ReqeustWorldGateWeeklyRanking(string weekly_id, int class_type);
		void RequestWorldGateWeeklyRanker(string weekly_id, Int64 ranker_id);
		void ReqeustWorldGateHonorRanking(int class_type);
		void RequestWorldGateHonorRanker(Int64 ranker_id);

		void EnterDungeonMode();
		void StartDungeonStage(int stage_data_id,
							   System.Collections.Generic.List<Int64> hero_id_list);
		void EndDungeonStage(bool is_clear, Int64 clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data);

		///////////////////////////// Friend

		void EnterFriend();
		void ReceivingFriendRequestList();
		void SendingFriendRequestList();
		void SearchRecommendFriendList();
		/// <summary>
		/// Send, Cancel, Accept and Reject each pair a single-id member with an All member taking a
		/// List&lt;Int64&gt;; DeleteFriendRequest has no list form and GivePresentToFriend has only
		/// one.
		/// </summary>
		void SendFriendRequest(Int64 friend_id);
		void SendAllFriendRequest(List<Int64> friend_list);
		void CancelFriendRequest(Int64 friend_id);
		void CancelAllFriendRequest(List<Int64> friend_list);
		void AcceptFriendRequest(Int64 friend_id);
		void AcceptAllFriendRequest(List<Int64> friend_list);
		void RejectFriendRequest(Int64 friend_id);
		void RejectAllFriendRequest(List<Int64> friend_list);
		void GivePresentToFriend(List<Int64> friend_list);
		void DeleteFriendRequest(Int64 friend_id);
		void SearchReserveFriend(string nickname);

		///////////////////////////// Fashion

		void EnterFashionStore();
		void BuyFashionProduct(int model_id);
		void RollbackFashion(Int64 item_id);
		/// <summary>
		/// Takes both the int model id and the Int64 item instance id.
		/// </summary>
		void EquipFashionModel(int model_id, Int64 item_id);

		///////////////////////////// Guild

		void SearchRecommendGuildList(List<Int64> ignore_guild_id_list);
		void SearchGuildList(string guild_name);
		void RequestGuildInfo(Int64 guild_id);
		void RequestHero(Int64 hero_id);

		void CreateGuild(int icon, string guild_name, string description);
		void SendJoinGuild(Int64 guild_id);
		void LeaveGuild();
		void EnterGuild();
		void TakeGuildQuestReward(List<int> guild_quest_data_id_list);
		/// <summary>
		/// icon, name and description are all passed whatever guild_info_type is; since
		/// GuildInfoType names only 1 to 3, a default 0 value matches none of them.
		/// </summary>
		void ChangeGuildInfo(GuildInfoType guild_info_type, int icon, string name, string description);
		void RequestJoinGuildList();
		void AcceptJoinGuild(Int64 join_guild_id);
		void RejectJoinGuild(Int64 join_guild_id);
		/// <summary>
		/// is_promotion only selects the direction; no target class is passed.
		/// </summary>
		void ChangeGuildMemberClass(Int64 to_hero_id, bool is_promotion);
		void KickOutGuild(Int64 to_hero_id);

		void BuyGuildIcon(int icon);
		void RequestGuildIconList();

		void RequestGuildRankingList(Int64 guild_id);

		///////////////////////////// Shop

		void UseClearTicket(WebGameMode game_mode, int stage_data_id, int clear_ticket_num);

		void EnterTrophyShop();
		void BuyTrophyProduct(int product_id);

		void EnterDimensionStoneShop();
		void BuyDimensionStoneProduct(int product_id);

		/// <summary>
		/// The only Enter member here that takes an argument, a product id.
		/// </summary>
		void EnterEnergyStore(int product_id);
		void BuyEnergyProduct(int product_id);

		/// <summary>
		/// Both the product and the number of slots to add are passed by the caller.
		/// </summary>
		void ExpandInventorySlots(int product_id, int expand_slot_num);
		void EnterPackageProgress();

		void EnterCashStore();
		/// <summary>
		/// Prices are float, which keeps about seven significant digits, so a value such as 0.1 is
		/// stored only approximately; reward and bonus amounts are int.
		/// </summary>
		void ReserveCashProduct(int product_id, int currency_type, float price_kor, float price_global, int reward_item_id, int reward_num, int bonus_mileage, int bonus_topaz, int price_type, float price);
		/// <summary>
		/// The order is named by a string order_id here and in CheatCashOrder, not by the int
		/// product_id used to reserve it.
		/// </summary>
		void ReceiveCashProduct(string order_id, bool is_reminded);
		void BuyNormalProduct(int product_id, int currency_type, int game_money, int reward_item_id, int reward_num);

		///////////////////////////// Post

		void GetMailList();
		/// <summary>
		/// Takes a list, so several mails can be named in one call.
		/// </summary>
		void TakeMail(System.Collections.Generic.List<Int64> mail_id);

		///////////////////////////// Achievement

		void CheckNew();
		void RequestAchievementRecord();
		/// <summary>
		/// Dictionary keys are unique, so each achievement id appears at most once; Add with an
		/// existing key throws, while the indexer overwrites.
		/// </summary>
		void RequestAchievementReward(System.Collections.Generic.Dictionary<int, int> rewarded_achievement_id_list);

		///////////////////////////// MissionAchievement

		void EnterMissionAchievement();
		/// <summary>
		/// Same dictionary shape and key rule as RequestAchievementReward.
		/// </summary>
		void RequestMissionAchievementReward(System.Collections.Generic.Dictionary<int, int> rewarded_achievement_id_list);

		///////////////////////////// Arena 1vs1

		void StartArena1vs1PvePractice();
		void EndArena1vs1PvePractice();

		void EnterArena1vs1();
		void RequestArena1vs1OpenTime();
		void RequestArena1vs1WeeklyRecord(string weekly_id);
		void RequestArena1vs1WeeklyRanking(string weekly_id);
		/// <summary>
		/// The ranker id comes before weekly_id here; the 3vs3 ranker member adds a sub_ranker_id
		/// between them.
		/// </summary>
		void RequestArena1vs1WeeklyRanker(Int64 ranker_id, string weekly_id);
		void RequestArena1vs1HonorRanking();
		void RequestArena1vs1HonorRanker(Int64 ranker_id);

		void EnterArena1vs1FriendlyMatch();

		///////////////////////////// Arena 3vs3

		void EnterArena3vs3();
		void SetArena3vs3Team(System.Collections.Generic.List<Int64> hero_id_list);
		void StartArena3vs3(string weekly_id);
		/// <summary>
		/// End names the match by arena_stage_uid rather than the weekly_id passed to
		/// StartArena3vs3, and reports is_win and battle counts but no achievement counts.
		/// </summary>
		void EndArena3vs3(string arena_stage_uid, bool is_win, InGameBattleCount battle_data);

		void RequestBattleArchive(WebGameMode game_mode);
		/// <summary>
		/// Snapshots are picked by mode, an int room_id and a pair of Int64 ranker ids.
		/// </summary>
		void RequestBattleArchiveSnapshot(WebGameMode game_mode, int room_id, Int64 ranker_id, Int64 sub_ranker_id);

		void RequestArena3vs3WeeklyRecord(string weekly_id);
		void RequestArena3vs3WeeklyRanking(string weekly_id);
		void RequestArena3vs3WeeklyRanker(Int64 ranker_id, Int64 sub_ranker_id, string weekly_id);
		void RequestArena3vs3HonorRanking();
		void RequestArena3vs3HonorRanker(Int64 ranker_id, Int64 sub_ranker_id);

		// Hero Nickname

		void ChangeBattlePower();
		void ChangeHeroNickname(string nickname);

		///////////////////////////// Hero&Account

		void Unregister();

		/// <summary>
		/// game_mode is int here, while UseClearTicket and the battle archive members take the
		/// WebGameMode enum; an enum value needs an explicit cast to pass.
		/// </summary>
		void EndP2PGameMode(int game_mode, string stage_uid, InGameBattleCount in_game_battle_count);

		///////////////////////////// Cheat

		void CheatItemList(List<GameServerForHttp.CheatItemInfo> list);
		void CheatItems(int data_id, int num, int level, int grade);
		void CheatMoney(MoneyType type, int num);
		void CheatCashOrder(string order_id, int state);
		void CheatHero(int level);
		void CheatToInitHero();
		void CheatToOpenStage();
		void CheatServant();
		void CheatSkyTowerStage();
		void CheatSendMail(List<SendMail> send_mail);
		/// <summary>
		/// Overloads the parameterless CheatToOpenStage; the compiler picks between them by
		/// argument count.
		/// </summary>
		void CheatToOpenStage(int stage_data_id, StageClearLevel clear_level, int difficulty_level);
		void CheatProductBuyCount(int store_type);
		void CheatAttendance();
		void CheatEventAttendance();
		void CheatFriendTime();
		/// <summary>
		/// Both times are strings, so the signature fixes no format; the guild and mission reset
		/// members work the same way.
		/// </summary>
		void CheatWeeklyResetTime(string weekly, string day_time);
		void CheatSetArena1vs1Score(int score);
		void CheatSetArena3vs3Score(int score);
		void CheatSetWorldGateScore(int score);
		void CheatGuildScore(int score);
		void CheatClearSkyAltarStage(int stage_data_id);
		void CheatGuildWeeklyResetTime(string weekly, string day_time);
		void CheatMissionEventTime(int group_id, string event_start, string event_end);
		void CheatMissionWeeklyResetTime(string weekly_refresh_day, string day_refresh_time);
		void CheatMissionReset(int group_id);

		///////////////////////////// Analytics

		void Analytics_Event_GameStart();
		void Analytics_Event_GameNewUser(TorsaLio.Event_GameNewUser event_game_new_user);
		void Analytics_Event_ChapterClear(TorsaLio.Event_ChapterClear event_chapter_clear);
		/// <summary>
		/// The six abyss and challenge members share this string-plus-int shape and all name the
		/// first parameter event_abyssclear, so only the method name tells the events apart.
		/// </summary>
		void Analytics_Event_AllChallenge(string event_abyssclear, int user_count);
		void Analytics_Event_AllAbyssClear(string event_abyssclear, int user_count);
		void Analytics_Event_AllAbyssFail(string event_abyssclear, int user_count);
		void Analytics_Event_AbyssChallenge(string event_abyssclear, int user_count);
		void Analytics_Event_AbyssClear(string event_abyssclear, int user_count);
		void Analytics_Event_AbyssFail(string event_abyssclear, int user_count);
		void Analytics_Event_TotalJob(TorsaLio.Event_TotalJob event_totaljob);
		void Analytics_Event_GameEnd();
		void Analytics_ScreenTracking(string screen_name);
	}
}
