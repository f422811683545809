/*
 * Pools and drives the floating in-game HUD widgets: damage and heal numbers, gauges, speech
 * balloons, markers and notices. Every widget comes from GetHudObject, which takes one from a
 * per-HudType queue or loads a new one from the HUD asset bundle, and it stays in _running_huds
 * while shown. OnFinished is handed to each new widget through its Init; it hides the widget and
 * moves it back into its queue. Damage and heal popups are also capped per entity through
 * _max_hud_pool. Start must run before Init or any Play call, because it creates the queues that
 * GetHudObject indexes, and Release destroys every widget in both collections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TorsaLio.CalraroPlugin;

namespace TorsaLio
{
	public class InGameHud : MonoBehaviour 
	{
		Transform _transform;
		Transform _transform_canvas2;
		
		/// <summary>
		/// Idle widgets, one queue per HudType; OnFinished moves a widget here from _running_huds
		/// and skips it if it is already queued.
		/// </summary>
		Dictionary<HudType, Queue<HudObject>> _hud_object_pool = new Dictionary<HudType, Queue<HudObject>>();
		LinkedList<HudObject> _running_huds = new LinkedList<HudObject>();

		/// <summary>
		/// Per entity id, the damage and heal popups counted against _max_hud_count, oldest first.
		/// </summary>
		Dictionary<int, List<HudObject>> _max_hud_pool = new Dictionary<int, List<HudObject>>();
		/// <summary>
		/// Scratch list shared by DeleteHud and DeleteGageHud so widgets are finished only after
		/// the scan over _running_huds ends; it is cleared before and after each use.
		/// </summary>
		List<HudObject> _delete_hud_list = new List<HudObject>();

		/// <summary>
		/// Most popups one entity may have counted at once; HudRefresh finishes the oldest when a
		/// fifth arrives.
		/// </summary>
		int _max_hud_count = 4;

		public GameObject parent_object {
			get { 
				return _transform.gameObject;
			}
		}

		public GameObject parent_object2 {
			get { 
				return _transform_canvas2.gameObject;
			}
		}

		private HudBattleRound _hud_battle_round;
		public HudBattleRound hud_battle_round {
			set { _hud_battle_round = value; }
			get { return _hud_battle_round; }
		}

		void Start() 
		{
			_transform = this.gameObject.transform;
			// Widgets requested with is_canvas2 are parented here instead of under this object.
			_transform_canvas2 = GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Hud").transform;

			// Creates a queue for every enum value from kHealNum up to, not including, kCount, so
			// the pool relies on that enum order.
			for (HudType type = HudType.kHealNum; type < HudType.kCount; ++ type) {
				_hud_object_pool[type] = new Queue<HudObject>();
			}
		}

		public void Init() {
			// Clearing first keeps repeated Init calls from stacking extra reserved widgets.
			Release();
			// reserve hud
			_hud_object_pool[HudType.kHealNum].Enqueue(GetHudObject(HudType.kHealNum));
			_hud_object_pool[HudType.kAttackDamage].Enqueue(GetHudObject(HudType.kAttackDamage));
			_hud_object_pool[HudType.kAttackCritical].Enqueue(GetHudObject(HudType.kAttackCritical));
			_hud_object_pool[HudType.kSpellDamage].Enqueue(GetHudObject(HudType.kSpellDamage));
			_hud_object_pool[HudType.kSpellCritical].Enqueue(GetHudObject(HudType.kSpellCritical));
			_hud_object_pool[HudType.kGage].Enqueue(GetHudObject(HudType.kGage));
			_hud_object_pool[HudType.kCombo].Enqueue(GetHudObject(HudType.kCombo));
			_hud_object_pool[HudType.kGoRight].Enqueue(GetHudObject(HudType.kGoRight));
			_hud_object_pool[HudType.kGoLeft].Enqueue(GetHudObject(HudType.kGoLeft));
			// GetHudObject also appended each reserved widget to _running_huds; clearing leaves
			// them only in their queues, so the pool starts with one idle, hidden widget for each
			// of these nine types.
			_running_huds.Clear();
		}

		public void Release() {
			_max_hud_pool.Clear();

			for (LinkedListNode<HudObject> hud_node = _running_huds.First; hud_node != null; hud_node = hud_node.Next) {
				Destroy(hud_node.Value.gameObject);
			}
			_running_huds.Clear();

			foreach (Queue<HudObject> hud_queue in _hud_object_pool.Values) {
				while (hud_queue.Count != 0) {
					Destroy(hud_queue.Dequeue().gameObject);
				}
			}

			if (_hud_battle_round != null) {
				// The battle-round object is torn down through its own Destroy method, not Unity's
				// Destroy.
				_hud_battle_round.Destroy();
			}
			
			
			// Unity's Destroy is deferred to the end of the frame, so destroying children in place
			// would never lower childCount; moving them under a temporary object empties the
			// parent at once, and destroying that object takes them all with it.
			Transform decal_parent = GameObject.Find("UI/Canvas/max_size_guide/Canvas/Decal").transform;
			GameObject temp_object = new GameObject();
			while (decal_parent.childCount > 0) {
				decal_parent.GetChild(0).transform.SetParent(temp_object.transform);
			}
			Destroy(temp_object);
		}

		/// <summary>
		/// Safe to call twice for the same widget: each collection is checked before removing or
		/// enqueuing, so a widget never sits in its queue twice.
		/// </summary>
		void OnFinished(HudObject hud) {
			hud.gameObject.SetActive(false);
			if (_running_huds.Contains(hud)) {
				_running_huds.Remove(hud);
			}
			if (!_hud_object_pool[hud.hud_type].Contains(hud)) {
				_hud_object_pool[hud.hud_type].Enqueue(hud);
			}

			if (_max_hud_pool.ContainsKey(hud.entity_id) && _max_hud_pool[hud.entity_id].Contains(hud)) {
				_max_hud_pool[hud.entity_id].Remove(hud);
			}
		}

		/// <summary>
		/// With an empty queue it loads the type's prefab, parents it, hides it and registers
		/// OnFinished; otherwise it reuses a queued widget. Either way the widget is appended to
		/// _running_huds. is_canvas2 matters only on load, so a pooled widget keeps the parent it
		/// was created under. Returns null when the asset does not load.
		/// </summary>
		HudObject GetHudObject(HudType type, bool is_canvas2 = false) {
			if (_hud_object_pool[type].Count == 0) {
				GameObject prefab_object = AssetBundleManager.Load(AssetBundlePath.GetGameHudBundle(), AssetBundlePath.GetGameHudPath(type)) as GameObject;
				if (prefab_object == null) {
					return null;
				}

				if (is_canvas2) {
					prefab_object.transform.SetParent(_transform_canvas2, false);
				}
				else {
					prefab_object.transform.SetParent(_transform, false);
				}
				prefab_object.SetActive(false);
				
				HudObject hud_object = prefab_object.GetComponent<HudObject>();
				hud_object.Init(OnFinished);
				_running_huds.AddLast(hud_object);
				return hud_object;
			}
			else {
				HudObject hud_object = _hud_object_pool[type].Dequeue();
				_running_huds.AddLast(hud_object);
				return hud_object;
			}
		}

		/// <summary>
		/// Linear scan that returns the first running widget matching both entity and type, or
		/// null.
		/// </summary>
		HudObject FindRunningHud(int entity_id, HudType type) {
			for (LinkedListNode<HudObject> hud_node = _running_huds.First; hud_node != null; hud_node = hud_node.Next) {
				if (hud_node.Value.entity_id == entity_id && hud_node.Value.hud_type == type) {
					return hud_node.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Finishes every running bubble-range widget of the entity. Matches are collected first
		/// because OnFinished removes nodes from _running_huds, and a removed node no longer links
		/// to the next one.
		/// </summary>
		public void DeleteHud(int entity_id) {
			_delete_hud_list.Clear();
			for (LinkedListNode<HudObject> hud_node = _running_huds.First; hud_node != null; hud_node = hud_node.Next) {
				// Inclusive range over the enum, so every HudType declared between kBubbleNormal
				// and kMonologue counts as a bubble.
				if (hud_node.Value.entity_id == entity_id && hud_node.Value.hud_type >= HudType.kBubbleNormal && hud_node.Value.hud_type <= HudType.kMonologue) {
					_delete_hud_list.Add(hud_node.Value);
				}
			}
			
			for (int i = 0; i < _delete_hud_list.Count; ++ i) {
				OnFinished(_delete_hud_list[i]);
			}
			_delete_hud_list.Clear();
		}

		public void DeleteGageHud(int entity_id) {
			_delete_hud_list.Clear();
			for (LinkedListNode<HudObject> hud_node = _running_huds.First; hud_node != null; hud_node = hud_node.Next) {
				// Only gauge widgets match here, leaving the entity's other widgets running.
				if (hud_node.Value.entity_id == entity_id && hud_node.Value.hud_type == HudType.kGage) {
					_delete_hud_list.Add(hud_node.Value);
				}
			}
			
			for (int i = 0; i < _delete_hud_list.Count; ++ i) {
				OnFinished(_delete_hud_list[i]);
			}
			_delete_hud_list.Clear();
		}

		/// <summary>
		/// Example: an entity already holds four popups; adding a fifth makes the count 5, above 4,
		/// so the entry at index 0 is told to Finish. Nothing here removes it; it leaves the list
		/// in OnFinished.
		/// </summary>
		void HudRefresh(int entity_id, HudObject hud_object) {
			if (!_max_hud_pool.ContainsKey(entity_id)) {
				_max_hud_pool.Add(entity_id, new List<HudObject>());
			}
			_max_hud_pool[entity_id].Add(hud_object);
			
			if (_max_hud_pool[entity_id].Count > _max_hud_count) {
				_max_hud_pool[entity_id][0].Finish();
			}
		}

		public void PlayAttackDamageNum(int entity_id, int num, bool is_critical) {
			// Critical hits use their own widget type and therefore their own pool.
			HudObject hud_object = GetHudObject((is_critical) ? HudType.kAttackCritical : HudType.kAttackDamage);
			hud_object.SetText(num.ToString());
			hud_object.Play(entity_id, 2, false, true, 1.0f);

			HudRefresh(entity_id, hud_object);
		}

		public void PlaySpellDamageNum(int entity_id, int num, bool is_critical) {
			HudObject hud_object = GetHudObject((is_critical) ? HudType.kSpellCritical : HudType.kSpellDamage);
			hud_object.SetText(num.ToString());
			hud_object.Play(entity_id, 2, false, true, 1.0f);

			HudRefresh(entity_id, hud_object);
		}

		/// <summary>
		/// Heals go through the same per-entity cap as damage numbers.
		/// </summary>
		public void PlayHealNum(int entity_id, int num) {
			HudObject hud_object = GetHudObject(HudType.kHealNum);
			hud_object.SetText(num.ToString());
			hud_object.Play(entity_id, 2, false, true, 1.0f);

			HudRefresh(entity_id, hud_object);
		}

		public void PlayGage(int entity_id, bool is_ally) {
			// Keeps at most one gauge per entity; a repeat call does nothing.
			if (FindRunningHud(entity_id, HudType.kGage) == null) {
				HudObject hud_object = GetHudObject(HudType.kGage);
				hud_object.SetGage(is_ally);
				hud_object.Play(entity_id, 2, true);
			}
		}

		public void PlaySpeechBalloon(int entity_id, int text_id) {
			// Skips entities the world no longer knows, then clears any bubble or mark the entity
			// shows, so only the newest is visible.
			if( Hub.game_world.FindEntity( entity_id ) == null )	return;
			DeleteHud(entity_id);

			HudObject hud_object = GetHudObject(HudType.kBubbleNormal);
			// The last sibling is drawn last under a Unity UI parent, so the new balloon appears
			// above older widgets.
			SetAsLastSibling(hud_object.transform);
			hud_object.SetText(Hub.data_mgr.GetScenarioText(text_id));
			hud_object.Play(entity_id, 2, true, true, 2.0f);
		}
		
		public void PlaySpeechBalloon(int entity_id, int text_id, float duration) {
			if( Hub.game_world.FindEntity( entity_id ) == null )	return;
			DeleteHud(entity_id);

			HudObject hud_object = GetHudObject(HudType.kBubbleNormal);
			SetAsLastSibling(hud_object.transform);
			hud_object.SetText(Hub.data_mgr.GetScenarioText(text_id));
			hud_object.Play(entity_id, 2, true, true, duration);
		}

		public void PlaySpeechBalloon(int entity_id, string msg) {
			if( Hub.game_world.FindEntity( entity_id ) == null )	return;
			DeleteHud(entity_id);

			HudObject hud_object = GetHudObject(HudType.kBubbleNormal);
			SetAsLastSibling(hud_object.transform);
			hud_object.SetText(msg);
			hud_object.Play(entity_id, 2, true, true, 2.0f);
		}

		/// <summary>
		/// The int is cast straight to HudType, so callers pass the enum value itself.
		/// </summary>
		public void PlaySpeechBalloon(int entity_id, int text_id, float duration, int hud_type) {
			if( Hub.game_world.FindEntity( entity_id ) == null )	return;
			DeleteHud(entity_id);

			HudObject hud_object = GetHudObject((HudType)hud_type);
			SetAsLastSibling(hud_object.transform);
			hud_object.SetText(Hub.data_mgr.GetScenarioText(text_id));
			hud_object.Play(entity_id, 2, true, true, duration);
		}

		public void PlayExclamationMark(int entity_id) {
			if( Hub.game_world.FindEntity( entity_id ) == null )	return;
			DeleteHud(entity_id);

			HudObject hud_object = GetHudObject(HudType.kExclamationMark);
			hud_object.Play(entity_id, 2, true, true, 1.0f);
		}

		public void PlayExclamationMark(int entity_id, int type, float duration) {
			if( Hub.game_world.FindEntity( entity_id ) == null )	return;
			DeleteHud(entity_id);

			// As with the balloon overload, the int is cast directly to HudType.
			HudObject hud_object = GetHudObject((HudType)type);
			hud_object.Play(entity_id, 2, true, true, duration);
		}

		public void PlayWaveInfo(int text_id) {
			// Wave info is not tied to an entity and uses the second canvas.
			HudObject hud_object = GetHudObject(HudType.kWaveInfo, true);
			hud_object.SetText(Hub.data_mgr.GetScenarioText(text_id));
			hud_object.Play(2.0f);
		}

		HudObject _go_hud;
		/// <summary>
		/// Only one direction arrow is kept; the previous one goes back to its pool before the new
		/// one is taken.
		/// </summary>
		public void PlayGo (bool is_right) {
			if (_go_hud != null) {
				OnFinished(_go_hud);
			}
			_go_hud = GetHudObject((is_right) ? HudType.kGoRight: HudType.kGoLeft);
			// A 9999-second duration keeps the arrow up until StopGo or the next PlayGo.
			_go_hud.Play(9999.0f);
		}

		public void PlayGo() {
			PlayGo(true);
		}

		public void StopGo() {
			if (_go_hud != null) {
				// Unlike PlayGo, this asks the widget to Finish instead of calling OnFinished
				// directly, then drops the reference so a later PlayGo takes a new one.
				_go_hud.Finish();
				_go_hud = null;
			}
		}

		/// <summary>
		/// The one boss gauge shared by PlayBossGage and PlayNetBossGage; only the first call of
		/// either creates it.
		/// </summary>
		HudObject _boss_gage_hud = null;
		public void PlayBossGage(int entity_id) {
			BaseEntity entity = Hub.game_world.FindEntity(entity_id);

			if (_boss_gage_hud == null) {
				// 처음 등장할 때는 게이지를 닫고 등장 연출을 한 후 게이지를 열어준다.
				_boss_gage_hud = GetHudObject(HudType.kBossGage);
				_boss_gage_hud.SetBossGage(entity_id);

				// Invoke looks the method up by name, so renaming OpenBossGage breaks this delay.
				Invoke("OpenBossGage", 1.4f);
			}

			_boss_gage_hud.BossGage();
			// Both values are truncated to int, e.g. hp 1234.7 and max 5000.0 show as "1234/5000".
			_boss_gage_hud.SetText((int)entity.hp + "/" + (int)entity.final_stat.GetMaxHp());
			_boss_gage_hud.Play(entity_id, 0, false, false, 0);
		}

		void OpenBossGage() {
			if (_boss_gage_hud != null)	{
				_boss_gage_hud.OpenedBossGage();
			}
		}

		public void NextStepBossGage() {
			if (_boss_gage_hud != null)	{
				_boss_gage_hud.NextStepBossGage();
			}
		}

		/// <summary>
		/// Same flow as PlayBossGage, but the gauge is put into its NetBossGage mode instead of
		/// BossGage.
		/// </summary>
		public void PlayNetBossGage(int entity_id) {
			BaseEntity entity = Hub.game_world.FindEntity(entity_id);

			if (_boss_gage_hud == null) {
				// 처음 등장할 때는 게이지를 닫고 등장 연출을 한 후 게이지를 열어준다.
				_boss_gage_hud = GetHudObject(HudType.kBossGage);
				_boss_gage_hud.SetBossGage(entity_id);

				Invoke("OpenBossGage", 1.4f);
			}

			_boss_gage_hud.NetBossGage();
			_boss_gage_hud.SetText((int)entity.hp + "/" + (int)entity.final_stat.GetMaxHp());
			_boss_gage_hud.Play(entity_id, 0, false, false, 0);
		}

		public void PlayCutScene(int monster_data_id) {
			// The monster name is set only when its data is found; otherwise the widget plays with
			// whatever text it already had.
			HudObject hud_object = GetHudObject(HudType.kCutScene);
			ExcelSheetData.monsterData monster_excel = Hub.data_mgr.GetMonsterData(monster_data_id);
			if (monster_excel != null) {
				hud_object.SetText(monster_excel.Name);
			}
			hud_object.Play(2.8f);
		}

		HudObject _combo_hud;
		/// <summary>
		/// Init reserves one combo widget. The first call dequeues it; on later calls the queue is
		/// empty, so the current widget is returned through OnFinished and dequeued again, reusing
		/// one object instead of loading a new one.
		/// </summary>
		public void PlayCombo(int num) {
			HudType key = HudType.kCombo;
			if(_hud_object_pool[key].Count == 0 && _combo_hud != null) {
				OnFinished(_combo_hud);
			}
			
			_combo_hud = GetHudObject(HudType.kCombo);
			_combo_hud.SetText(num.ToString());
			_combo_hud.Play(1.0f);
		}

		public void PlayLevelUp(int level, int auto_skill = 0, TorsaLio.GameServer.Reward reward_item = null, TorsaLio.GameServer.Reward reward_box = null) {
			// Level-up text goes on the second canvas.
			HudObject hud_object = GetHudObject(HudType.kLevelUp, true);
			hud_object.SetLevelUpText(level, auto_skill, reward_item, reward_box);
			hud_object.Play(2.0f);
		}

		public void StartLevelUp(int level, int auto_skill = 0, TorsaLio.GameServer.Reward reward_item = null, TorsaLio.GameServer.Reward reward_box = null) {
			// The static lock freezes input in every NavigationUIEvent instance; it is released
			// only when one of them is destroyed.
			NavigationUIEvent._static_lock = true;
			StartCoroutine(LevelUp(level, auto_skill, reward_item, reward_box));
		}

		/// <summary>
		/// Same effects as the LevelUp coroutine but immediate, without the 3.5-second wait or the
		/// navigation lock.
		/// </summary>
		public void StartMopupLevelUp(int level, int auto_skill = 0) {
			CalraroPluginManager.instance.PlayerInfo();
			Hub.sound_mgr.PlaySound(Define.kSoundCategoryUI, "40003_ui_luvelup");
			PlayLevelUp(level, auto_skill);
		}

		IEnumerator LevelUp(int level, int auto_skill = 0, TorsaLio.GameServer.Reward reward_item = null, TorsaLio.GameServer.Reward reward_box = null) {
			// Waits 3.5 seconds, then refreshes player info, plays the level-up sound and shows
			// the widget.
			yield return new WaitForSeconds(3.5f);
			CalraroPluginManager.instance.PlayerInfo();
			Hub.sound_mgr.PlaySound(Define.kSoundCategoryUI, "40003_ui_luvelup");
			PlayLevelUp(level, auto_skill, reward_item, reward_box);
		}
		
		public void PlayCineRadiation(float duration) {
			HudObject hud_object = GetHudObject(HudType.kRadiation);
			hud_object.Play(duration);
		}


		public void PlayNoticeMessage(int id, float duration) {
			PlayNoticeMessage(Hub.data_mgr.GetScenarioText(id), duration);
		}

		public void PlayScriptNoticeMessage(int id, int pos) {
			HudObject hud_object = GetHudObject(HudType.kScritpNotice,true);
			// A pos of 0 puts the text at the top; any other value puts it at the bottom.
			if(pos == 0) hud_object.SetTopText(Hub.data_mgr.GetScenarioText(id));
			else hud_object.SetBottomText(Hub.data_mgr.GetScenarioText(id));
			hud_object.HideTimerText(false);
			hud_object.Play(0);
		}
		
		public void PlayPartBreakMessage(int id, float duration) {
			// Looks the text up with the "text_boss" key plus the id, instead of the plain
			// scenario id.
			PlayNoticeMessage(Hub.data_mgr.GetScenarioText("text_boss",id), duration);
		}

		public void PlayNoticeMessage(string text, float duration) {
			HudObject hud_object = GetHudObject(HudType.kNoticeMessage, true);
			hud_object.SetText(text);
			hud_object.HideTimerText(false);
			hud_object.Play(duration);
		}

		/// <summary>
		/// Like PlayNoticeMessage but also sets a count and passes true to HideTimerText.
		/// </summary>
		public void PlayNoticeCounting(string text, int count, float duration) {
			HudObject hud_object = GetHudObject(HudType.kNoticeMessage, true);
			hud_object.SetText(text);
			hud_object.SetCountingText(count);
			hud_object.HideTimerText(true);
			hud_object.Play(duration);
		}

		public void PlayNoticeTimer(string text, float duration) {
			// Unlike the other notice methods, this one does not request the second canvas, though
			// it shares the kNoticeMessage queue with them.
			HudObject hud_object = GetHudObject(HudType.kNoticeMessage);
			hud_object.SetText(text);
			hud_object.HideTimerText(true);
			hud_object.Play(duration);
		}

		/// <summary>
		/// An iterator, so a caller must start it with StartCoroutine; after three seconds it ends
		/// directing mode and points the camera at the hero.
		/// </summary>
		public IEnumerator PlayArena3vs3Counting() {
			yield return new WaitForSeconds(1.0f);
			BattleCountDown.OpenArena();
			yield return new WaitForSeconds(2.0f);
			
			Hub.game_world.is_direction = false;
			Hub.game_world.camera_handler.FocusObject(Hub.game_world.hero_entity.gameObject);
		}

		public void PlayHudID(int entity_id, string name) {
			// Adds a name tag without a guild icon, only when the entity has none running.
			if( FindRunningHud(entity_id, HudType.kID) == null )
			{
				HudObject hud_object = GetHudObject(HudType.kID);
				hud_object.SetGuildIcon(false, null);
				hud_object.SetText(name);
				hud_object.Play(entity_id, 2, true);
			}
		}

		public void PlayHudID(int entity_id, string name, TorsaLio.GameServer.Guild guild ) {
			HudObject hud_object = FindRunningHud(entity_id, HudType.kID);
			if( hud_object == null )
			{
				hud_object = GetHudObject(HudType.kID);
				// An icon is shown only for a guild with a positive guild_id.
				if( guild != null && guild.guild_id > 0 ) {
					var guild_icon = Hub.data_mgr.GetGuildIconData(guild.icon);
					Sprite sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetGuildSmallIconBundlePath(), guild_icon.IconFile);
					hud_object.SetGuildIcon(true, sprite );
				} else {
					hud_object.SetGuildIcon(false, null);
				}
				hud_object.SetText(name);
				hud_object.Play(entity_id, 2, true);
			}
		}

		public void PlayHudID(int entity_id, string name, int guild_icon) {
			HudObject hud_object = FindRunningHud(entity_id, HudType.kID);
			if( hud_object == null )
			{
				hud_object = GetHudObject(HudType.kID);
				// Here the icon id is looked up directly; the icon is shown only when its data
				// exists.
				var guild = Hub.data_mgr.GetGuildIconData(guild_icon);
				if( guild != null ) {
					Sprite sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetGuildSmallIconBundlePath(), guild.IconFile);
					hud_object.SetGuildIcon(true, sprite );
				} else {
					hud_object.SetGuildIcon(false, null);
				}
				hud_object.SetText(name);
				hud_object.Play(entity_id, 2, true);
			}
		}

		public void DeleteHudID( int entity_id )
		{
			// Finishes only the first name tag found for the entity.
			HudObject hud_object = FindRunningHud (entity_id, HudType.kID);
			if (hud_object != null) {
				hud_object.Finish();
				hud_object = null;
			}
		}

		public void PlayAggroMark( int entity_id )
		{
			// At most one aggro mark per entity.
			HudObject hud_object = FindRunningHud(entity_id, HudType.kAggroMark);
			if (hud_object == null)
			{
				hud_object = GetHudObject(HudType.kAggroMark);
				hud_object.Play(entity_id, 2, true);
			}
		}

		public void DeleteAggroMark( int entity_id )
		{
			HudObject hud_object = FindRunningHud (entity_id, HudType.kAggroMark);
			if (hud_object != null) {
				hud_object.Finish();
				hud_object = null;
			}
		}

		public void DeleteAggroMark()
		{
			// Clears the marks of every entity in the world's aggro list.
			List<BaseEntity> monsters = null;
			Hub.game_world.GetAggroList (out monsters);
			
			for (int i = 0; i < monsters.Count; ++i) {
				DeleteAggroMark(monsters[i].entity_id);
			}
		}

		public void PlayGimmick(int entity_id, int kind, float duration) {
			// kind is 1-based: 1 maps to kGimmick1 and 2 to the enum value right after it.
			HudObject hud_object = GetHudObject((HudType)HudType.kGimmick1 + kind - 1);
			hud_object.SetDuration(duration);
			hud_object.Play(entity_id, 2, true);
		}

		public void PlayHeroMark( int entity_id )
		{
			// Each call takes a new widget without checking for one already running.
			HudObject hud_object = GetHudObject(HudType.kHeroMark);
			hud_object.Play(entity_id, 2, true);
		}

		public void DeleteHeroMark( int entity_id )
		{
			// Finishes only the first hero mark found for the entity.
			HudObject hud_object = FindRunningHud (entity_id, HudType.kHeroMark);
			if (hud_object != null) {
				hud_object.Finish();
				hud_object = null;
			}
		}	


		public void NarrationText(int text_id, int position, float duration) {
			// Narration bypasses the pool: the widget is parented under the Fade object and is not
			// tracked in _running_huds, so Release does not destroy it.
			GameObject textWindow = AssetBundleManager.Load(AssetBundlePath.GetGameHudBundle(), "ui_text_position") as GameObject;
			HudNarration narration = textWindow.GetComponent<HudNarration>();
			if(narration != null) {
				GameObject FadeParent = GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Fade");
				// Position is reset before reparenting with worldPositionStays false, so the local
				// position does not depend on where the asset was loaded.
				textWindow.GetComponent<RectTransform>().position = Vector3.zero;
				narration.InitText(position, Hub.data_mgr.GetScenarioText(text_id), duration);
				textWindow.transform.SetParent(FadeParent.transform, false);
			}
		}

		void SetAsLastSibling(Transform trans)
		{
			trans.SetAsLastSibling();
		}
	}
}
