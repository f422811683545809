/*
 * Keeps a UI element pinned over a game entity and runs its countdown or health display. Play
 * projects the entity's bone or spawn position through the game camera's viewport into UI-camera
 * world space. While the element is lined to an entity, Update repeats that projection every
 * frame; it also drives the per-type hp gauge, boss gauge or countdown. Finish or
 * FinishedScriptNotice hides the object and hands it to the delegate stored by Init. Both cameras
 * are static, so every instance shares them once the first instance has looked them up.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using Spine;
using Spine.Unity;
using DG.Tweening;

namespace TorsaLio
{
	public class HudObject : MonoBehaviour
	{
		#region Hud level
		/// <summary>
		/// Shared by all instances. Start and Init fill them only while the game camera is still
		/// null.
		/// </summary>
		private static Camera _ui_camera;
		private static Camera _game_camera;
		#endregion

		#region Inspecotr

		/// <summary>
		/// Selects the branch taken in Update, and Finish reads it to release the level-up lock.
		/// </summary>
		[SerializeField] private HudType _hud_type;
		[SerializeField] private Image _gage_color_image;
		[SerializeField] private Slider _gage_value;
		[SerializeField] private Image _back_gage_color_image;
		[SerializeField] private Text _msg;
		[SerializeField] private Text _timer_text;
		[SerializeField] private GameObject _crown_object;
		[SerializeField] private GameObject _timer_object;

		/// <summary>
		/// When positive, it overrides the timer passed to Play. It is also the length of the
		/// boss-gauge intro fill.
		/// </summary>
		[SerializeField] private float _duration;

		[SerializeField] private Button _button;

		[SerializeField] private Text _bottom_msg;

		[SerializeField] private GameObject _top_object;
		[SerializeField] private GameObject _bottom_object;

		[SerializeField] private GameObject _collider;

		[Header("Skill")]
		[SerializeField] private GameObject _auto_skill_object;
		[SerializeField] private Image _skill_icon;
		[SerializeField] private Text _skill_desc;

		[Header("BonusBox")]
		[SerializeField] private GameObject _bonus_box_object;
		[SerializeField] private GameObject _bonus_box_ani;
		[SerializeField] private Transform _bonus_icon;
		[SerializeField] private Image _bonus_box_image;

		[Header("")]
		private Tweener _slider_tweener;
		[SerializeField] private Slider _gage_follow;
		[SerializeField] private Animation _unity_animation;
		[SerializeField] private SliderFollow _slider_follow;

		#endregion

		#region Private variables

		private uTweener[] _tweeners;
		private UGUITween[] _ugui_tweeners;
		private SkeletonAnimation[] _skeleton_animations;

		private int _entity_id;
		private float _timer;

		private Transform _bone_transform;
		private Transform _transform;

		/// <summary>
		/// Entity bone or entity position captured at Play time. Update projects it when no bone is
		/// being followed.
		/// </summary>
		private Vector3 _created_position;

		private Action<HudObject> _finished_delegate;
		/// <summary>
		/// Only while this is true does Update reposition the element every frame. Play(float)
		/// clears it.
		/// </summary>
		private bool _is_entity_lined;

		/// <summary>
		/// Front and back bar colours for each boss phase, in display order; SetBossGage fills
		/// them. A back bar always uses the next index.
		/// </summary>
		private Color[] _gage_color = new Color[5];
		/// <summary>
		/// Boss hp fractions where each phase begins and ends. Index 0 is 1 and index 4 starts at
		/// 0, so phase n spans entries n-1 to n.
		/// </summary>
		private float[] _next_phase = new float[5];

		#endregion

		#region Properties

		public int entity_id
		{
			get { return _entity_id; }
		}

		public HudType hud_type
		{
			get { return _hud_type; }
		}

		[Header("id")]
		[SerializeField] private GameObject _guild_object;
		[SerializeField] private Image _guild_image;
		#endregion

		#region Public and protected method

		void Awake()
		{
			_transform = gameObject.transform;

			// The true flag also collects tweeners on inactive children. The UGUI tweeners and
			// skeletons are gathered from active children only.
			_tweeners = GetComponentsInChildren<uTweener>(true);
			_ugui_tweeners = GetComponentsInChildren<UGUITween>();
			_skeleton_animations = GetComponentsInChildren<SkeletonAnimation>();

			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		void Start()
		{
			if (null == _game_camera)
			{
				_game_camera = Camera.main;

				_ui_camera = Hub.GetUICamera();
			}
		}

		/// <summary>
		/// Fills in anything Awake has not set yet, because Awake does not run on an instance that
		/// was never activated. This lets Play and the setters work right after Init.
		/// </summary>
		public void Init(Action<HudObject> finished_delegate)
		{
			_finished_delegate = finished_delegate;

			if (null == _game_camera)
			{
				_game_camera = Camera.main;

				_ui_camera = Hub.GetUICamera();
			}

			if (null == _transform)
			{
				_transform = gameObject.transform;
			}

			if (null == _tweeners)
			{
				_tweeners = GetComponentsInChildren<uTweener>(true);
			}

			if (null == _ugui_tweeners)
			{
				_ugui_tweeners = GetComponentsInChildren<UGUITween>();
			}

			if (null == _skeleton_animations)
			{
				_skeleton_animations = GetComponentsInChildren<SkeletonAnimation>();
			}
		}

		void Update()
		{
			// An id of 0 means Play has not bound an entity, so there is nothing to follow. The z
			// of the element is kept so its UI depth never changes.
			if (_entity_id != 0 && _is_entity_lined)
			{
				Vector3 view_point = _game_camera.WorldToViewportPoint(null != _bone_transform ? _bone_transform.position : _created_position);
				view_point = _ui_camera.ViewportToWorldPoint(view_point);
				view_point.z = transform.position.z;

				_transform.position = view_point;
			}

			switch (_hud_type)
			{
				case HudType.kGage:
					{
						BaseEntity entity = Hub.game_world.FindEntity(_entity_id);
						if (null != entity)
						{
							// Finishes the gauge when the fraction reads exactly zero, or when the
							// entity can no longer be found.
							_gage_value.value = entity.hp / entity.final_stat.GetMaxHp();

							if (0 == _gage_value.value)
							{
								Finish();
							}
						}
						else
						{
							Finish();
						}
					}
					break;

				case HudType.kBossGage:
					{
						// The boss bar value itself is set by BossGage, NetBossGage and
						// NextStepBossGage. Here only death or loss of the entity is checked.
						BaseEntity entity = Hub.game_world.FindEntity(_entity_id);
						if (null != entity)
						{
							if (0 == entity.hp / entity.final_stat.GetMaxHp())
							{
								Finish();
							}
						}
						else
						{
							Finish();
						}
					}
					break;


				default:
					if (_timer > 0)
					{
						_timer -= Time.deltaTime;

						if (null != _gage_color_image && 0.0f < _duration)
						{
							// Fills from empty to full as the timer runs down. For example,
							// duration 3 with 1.5 seconds left gives 0.5.
							_gage_color_image.fillAmount = Mathf.Clamp01((_duration - _timer) / _duration);
						}

						if (_timer <= 0)
						{
							_timer = 0;
							Finish();
						}
					}

					break;
			}
		}

		#endregion

		#region Private method
		#endregion

		#region Callback method

		/// <summary>
		/// Deactivates before calling the delegate, so the callback always receives an inactive
		/// object.
		/// </summary>
		public void Finish()
		{
			switch (_hud_type)
			{
				case HudType.kLevelUp:
					NavigationUIEvent._static_lock = false;
					break;
			}

			gameObject.SetActive(false);

			if (null != _finished_delegate)
				_finished_delegate(this);
		}

		#endregion

		#region Event method
		#endregion

		#region Event method HudType.kHelp
		public void SetText(string msg)
		{
			if (null != _msg)
			{
				_msg.text = msg;
			}
		}
		#endregion

		#region Event method HudType.kLevelUp
		/// <summary>
		/// A positive auto_skill wins over the rewards. The box branch needs both reward_box and
		/// reward_item, and otherwise both panels are hidden.
		/// </summary>
		public void SetLevelUpText(int msg, int auto_skill = 0, GameServer.Reward reward_item = null, GameServer.Reward reward_box = null)
		{
			if (null != _msg)
			{
				_msg.text = msg.ToString();
			}

			if (0 < auto_skill)
			{
				_auto_skill_object.SetActive(true);
				_bonus_box_object.SetActive(false);

				var _d = Hub.data_mgr.GetHeroSkillData(auto_skill);
				_skill_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroSkillIconBundlePath(), _d.File);
				// The language string receives the skill name wrapped in a colour tag as its first
				// argument.
				_skill_desc.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeGetSkill), string.Format("<color=#FFA800>{0}</color>", _d.Name));
			}
			else if (null != reward_box && null != reward_item)
			{
				_auto_skill_object.SetActive(false);
				_bonus_box_object.SetActive(true);
				_bonus_box_ani.SetActive(true);

				if (null != reward_item.equipment_item)
				{
					ItemIcon.Create(_bonus_icon, reward_item.equipment_item, null, false, false, false).SetActiveNewThumbnail(false);
				}
				else if (null != reward_item.pet_item)
				{
					ItemIcon.Create(_bonus_icon, reward_item.pet_item, null, false, false, false).SetActiveNewThumbnail(false);
				}
				else
				{
					// An item that is neither equipment nor a pet is shown through a fresh
					// ItemBase carrying only the data id.
					UserData.ItemBase item = new UserData.ItemBase();
					item.data_id = reward_item.data_id;
					ItemIcon.Create(_bonus_icon, item, null, false, false, false);
				}

				var _d = Hub.data_mgr.GetItemData(reward_box.data_id);
				_bonus_box_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)_d.Class), _d.File);
			}
			else
			{
				_auto_skill_object.SetActive(false);
				_bonus_box_object.SetActive(false);
			}
		}

		/// <summary>
		/// Waits delay_time seconds, then swaps the skill panel for the bonus box panel.
		/// </summary>
		IEnumerator LevelUpRewardBox(float delay_time, GameServer.Reward reward_box = null)
		{
			yield return new WaitForSeconds(delay_time);
			// 딜레이 후에 ui 활성화 될 수 있도록
			_auto_skill_object.SetActive(false);
			_bonus_box_object.SetActive(true);
		}
		#endregion

		#region Event method HudType.kScriptNotice
		public void SetTopText(string msg)
		{
			_top_object.SetActive(true);
			_bottom_object.SetActive(false);

			// Clearing the listeners first keeps a reused instance from stacking callbacks each
			// time the text is set.
			_button.onClick.RemoveAllListeners();
			_button.onClick.AddListener(FinishedScriptNotice);

			if (null != _msg)
			{
				_msg.text = msg;
			}
		}

		public void SetBottomText(string msg)
		{
			_top_object.SetActive(false);
			_bottom_object.SetActive(true);

			_button.onClick.RemoveAllListeners();
			_button.onClick.AddListener(FinishedScriptNotice);

			if (null != _bottom_msg)
			{
				_bottom_msg.text = msg;
			}
		}

		/// <summary>
		/// Ends the tutorial and then hides the element like Finish does, but without the level-up
		/// lock release.
		/// </summary>
		public void FinishedScriptNotice()
		{
			ScriptController.OnEndTutorial();
			gameObject.SetActive(false);

			if (null != _finished_delegate)
				_finished_delegate(this);
		}
		#endregion

		#region Event method HudType.kTimer
		public void SetCountingText(int count)
		{
			if (null != _timer_text)
			{
				_timer_text.text = "X" + count.ToString();
			}
		}

		/// <summary>
		/// The argument is passed straight to SetActive, so true shows the timer object.
		/// </summary>
		public void HideTimerText(bool is_hide)
		{
			if (null != _timer_object)
			{
				_timer_object.SetActive(is_hide);
			}
		}

		public void SetCrown(bool is_crown)
		{
			_crown_object.SetActive(is_crown);
		}
		#endregion

		#region Event method HudType.kOnlyTimer

		public void SetDuration(float duration)
		{
			_duration = duration;
		}

		public void SetGuildIcon(bool is_active, Sprite icon)
		{
			// Always hides the icon first, so a false call clears an icon left from earlier use.
			if (null != _guild_object)
			{
				_guild_object.SetActive(false);
				if (is_active)
				{
					_guild_object.SetActive(true);
					if (_guild_image != null)
					{
						_guild_image.sprite = icon;
					}
				}
			}
		}
		#endregion

		#region Event method HudType.kGage

		/// <summary>
		/// Green for allies and red otherwise. The follow slider is re-initialised so it starts
		/// from the new value.
		/// </summary>
		public void SetGage(bool is_ally)
		{
			_gage_color_image.color = is_ally ? Color.green : Color.red;

			if (null != _slider_follow)
			{
				_slider_follow.Init();
			}
		}

		
		#endregion

		#region Event method HudType.kBossGage
		public void SetBossGage(int entity_id)
		{
		    string[] color_string = { "#000000", "#e20000", "#f18e00", "#d9ff0d", "#7945ff" };
			Color[] color = new Color[5];
			for (int i = 0; i < color_string.Length; ++i)
			{
				Color temp_color = Color.black;
				ColorUtility.TryParseHtmlString(color_string[i], out temp_color);
				color[i] = temp_color;
			}

			BaseEntity entity = Hub.game_world.FindEntity(entity_id);

			int phase_count = 1;
			// Positive NextPhase entries become thresholds at indices 1 and up and are counted.
			// For example, {0.7, 0.4, 0} gives _next_phase {1, 0.7, 0.4, 0, 0} and phase_count 3.
			float[] next_phase = entity._phase_info._phaseData.NextPhase;
			_next_phase[0] = 1;
			_next_phase[4] = 0;
			for (int i = 0; i < next_phase.Length; ++i)
			{
				int index = i + 1;
				if (0 < next_phase[i])
				{
					_next_phase[index] = next_phase[i];
					++phase_count;
				}
				else _next_phase[index] = 0; 
			}
			// Reverses the palette so the first phase gets colour[phase_count]. With phase_count
			// 3, _gage_color[0..3] is colour[3], colour[2], colour[1], colour[0].
			for (int i = phase_count; i >= 0; --i)
			{
				_gage_color[phase_count - i] = color[i];
			}
			SetCountingText(phase_count);
			_back_gage_color_image.color = _gage_color[1];
			_gage_color_image.color = _gage_color[0];
			if (null != _gage_value)
			{
				_gage_follow.value = 0;
				_gage_value.value = 0;
				// Plays an intro that fills the bar from 0 to 1 over _duration. OnBossGageEvent
				// then snaps it to the real hp.
				_slider_tweener = _gage_value.DOValue(1, _duration);
				_slider_tweener.SetEase(Ease.Linear);
				_slider_tweener.OnComplete(OnBossGageEvent);
			}

			for (int i = 0; i < _tweeners.Length; ++i)
			{
				if (_tweeners[i] is uTweenColor)
				{
					(_tweeners[i] as uTweenColor).from = _gage_color[0];
				}
			}

			_msg.gameObject.SetActive(false);
		}

		/// <summary>
		/// Reapplies the back colour and shows the hp text that SetBossGage hid.
		/// </summary>
		public void OpenedBossGage()
		{
			_back_gage_color_image.color = _gage_color[1];
			_msg.gameObject.SetActive(true);
		}

		/// <summary>
		/// Scales hp within the current phase band. With max 1000, phase index 0 (band 1 to 0.7)
		/// and hp 850: (850-700)/(1000*0.3) = 0.5.
		/// </summary>
		public void BossGage()
		{
			BaseEntity entity = Hub.game_world.FindEntity(_entity_id);
			if (null != entity)
			{
				int _cur_phase = entity._phase_info._current_phase_index + 1;
				float _cur_hp = (entity.hp - (_next_phase[_cur_phase] * entity.final_stat.GetMaxHp()));
				float _max_hp = (entity.final_stat.GetMaxHp() * (_next_phase[_cur_phase - 1] - _next_phase[_cur_phase]));
				_gage_value.value = _cur_hp / _max_hp;
			}
		}

		public void OnBossGageEvent()
		{
			BaseEntity entity = Hub.game_world.FindEntity(_entity_id);
			if (null != entity)
			{
				BossGage();
				// Shows hp and max hp as whole numbers, for example "850/1000".
				SetText(((int)entity.hp).ToString()
						+ "/"
						+ ((int)entity.final_stat.GetMaxHp()).ToString());

				// Replays with bone 0, no follow and no lining. This restarts the tweeners and
				// timer while Update stops moving the element.
				Play(_entity_id, 0, false, false);
			}

			if (null != _slider_follow)
			{
				_slider_follow.Init();
			}

			if(null != _unity_animation)
			{				// 아웃래인 파티클 애니메이션이 있어서 게이지 수치가 맞춰지면 멈추도록.
				_unity_animation.enabled = false;
			}
		}

		public void NetBossGage()
		{
			BaseEntity entity = Hub.game_world.FindEntity(_entity_id);
			if (null != entity)
			{
				// part_index is the first threshold that hp exceeds, or 3 if it exceeds none. It
				// picks the colours and the counter, which shows 4 - part_index.
				if (entity.is_partbreak)
				{
					int part_index = 3;
					if (entity.hp > entity.part_hp[0])
					{
						part_index = 0;
					}
					else if (entity.hp > entity.part_hp[1])
					{
						part_index = 1;
					}
					else if (entity.hp > entity.part_hp[2])
					{
						part_index = 2;
					}

					SetCountingText(4 - part_index);
					_gage_color_image.color = _gage_color[part_index];
					_back_gage_color_image.color = _gage_color[part_index + 1];

					for (int i = 0; i < _tweeners.Length; ++i)
					{
						if (_tweeners[i] is uTweenColor)
						{
							(_tweeners[i] as uTweenColor).from = _gage_color[part_index];
						}
					}

					// The fraction is taken within the current part's band. With part_hp {750,
					// 500, 250} and hp 600, part 1 gives (600-500)/(750-500) = 0.4. For part 0 at
					// max 1000 and hp 900, it gives (900-750)/(1000-750) = 0.6.
					float hp = entity.hp;
					float maxHp = entity.final_stat.GetMaxHp();

					if (part_index == 0)
					{
						hp -= entity.part_hp[part_index];
						maxHp -= entity.part_hp[part_index];
					}
					else if (part_index == 3)
					{
						maxHp = entity.part_hp[2];
					}
					else
					{
						hp -= entity.part_hp[part_index];
						maxHp = entity.part_hp[part_index - 1] - entity.part_hp[part_index];
					}

					// The clamp keeps the slider between 0 and 1 even if hp falls outside the
					// band.
					hp = Mathf.Clamp(hp, 0, maxHp);

					_gage_value.value = hp / maxHp;
				}
				else
					_gage_value.value = (entity.hp / entity.final_stat.GetMaxHp());
			}
		}

		/// <summary>
		/// Moves the colours and counter to the entity's current phase and refills the bar for that
		/// phase.
		/// </summary>
		public void NextStepBossGage()
		{
			BaseEntity entity = Hub.game_world.FindEntity(entity_id);

			_gage_color_image.color = _gage_color[entity._phase_info._current_phase_index];
			SetCountingText(4 - entity._phase_info._current_phase_index);

			for (int i = 0; i < _tweeners.Length; ++i)
			{
				if (_tweeners[i] is uTweenColor)
				{
					(_tweeners[i] as uTweenColor).from = _gage_color[entity._phase_info._current_phase_index];
				}
			}
			_back_gage_color_image.color = _gage_color[entity._phase_info._current_phase_index + 1];
			_gage_value.value = 1;
		}
		#endregion

		#region Play method

		/// <summary>
		/// The start position is read from the bone before the bone is dropped for a non-following
		/// HUD. That way a static HUD stays where the entity was at creation.
		/// </summary>
		public void Play(int entity_id, int bone_index, bool is_follow, bool is_entity_lined = true, float timer = 0f)
		{
			_entity_id = entity_id;
			BaseEntity entity = Hub.game_world.FindEntity(_entity_id);

			_bone_transform = entity.bone_trans_array[bone_index];

			if (null != _bone_transform)
			{
				_created_position = _bone_transform.position;
			}
			else
			{
				_created_position = entity.position;
			}

			if (!is_follow)
			{
				_bone_transform = null;
			}

			if (is_entity_lined)
			{
				Vector3 view_point = _game_camera.WorldToViewportPoint(null != _bone_transform ? _bone_transform.position : _created_position);
				view_point = _ui_camera.ViewportToWorldPoint(view_point);
				view_point.z = transform.position.z;

				_transform.position = view_point;
			}

			// _is_entity_lined is assigned after this call because Play(float) resets it to false.
			Play(timer);

			_is_entity_lined = is_entity_lined;
		}

		public void Play(float timer = 0.0f)
		{
			gameObject.SetActive(true);

			_timer = timer;
			// A positive _duration replaces the timer argument. For example, Play(5) with
			// _duration 2 counts down from 2.
			if (0.0f < _duration)
			{
				_timer = _duration;
			}

			for (int i = 0; i < _tweeners.Length; ++i)
			{
				// Each tweener is rewound to factor 0 and replayed forward from its current value.
				_tweeners[i].factor = 0;
				_tweeners[i].SetCurrentValueToStart();
				_tweeners[i].Play(PlayDirection.Forward);
			}

			for (int i = 0; i < _ugui_tweeners.Length; ++i)
			{
				_ugui_tweeners[i].ResetToStart();
				_ugui_tweeners[i].Play(false);
			}

			for (int i = 0; i < _skeleton_animations.Length; ++i)
			{
				// Replays the animation already on track 0 from its start, keeping that skeleton's
				// loop setting.
				TrackEntry track_entry = _skeleton_animations[i].state.GetCurrent(0);
				_skeleton_animations[i].state.SetAnimation(0, track_entry.Animation.Name, _skeleton_animations[i].loop);
			}

			_is_entity_lined = false;
		}
		#endregion
	}
}
