/*
 * Runtime state of one skill slot, driven as a small step machine. Init binds the skill data and
 * clears state; Update counts cooldown down or casting time up each frame; Cast picks the next
 * step from the casting type and charges MP; ResetCoolTime starts the cooldown afterwards. The
 * paired option lists, cleared by InitSkillOptionList, feed both Cast and ResetCoolTime.
 */
using System.Collections.Generic;
using ExcelSheetData;

namespace TorsaLio
{	
	public class SkillState
    {
		//const define========================
		private const int kMaxCharging = 4;
		//======================================
		//data define ===========================
		internal skillData _skill_data;
		internal int _skill_slot;
		internal BehaviorNodeType _behavior_node_type;
		internal SkillStep _step;
		internal float _cool_time;  
		/// <summary>
		/// Drains toward 0 and is kept within 0.._hiden_cool_time_back, which ResetCoolTime copies
		/// back in.
		/// </summary>
		internal float _hiden_cool_time;						
		internal float _hiden_cool_time_back;
		internal float _elapsed_time;							//델타타임 누적용...
		internal int _charging;
		internal int _net_random_value;
		internal bool _hit_flag;
		internal int _immortal_type;
		internal float _sp_regen;
		internal bool _fire_flag;
		internal float _mp_use;
		/// <summary>
		/// One target list per unusual condition, created in Init; ResetSkill and ResetCoolTime
		/// clear them without null checks, so Init must run first.
		/// </summary>
		internal List<int>[] _debuf_target_list = new List<int>[(int)UnusualCondition.kMax];
		/// <summary>
		/// Parallel with _param_list: entry i of each list forms one option.
		/// </summary>
		internal List<StatType> _stat_type_list = new List<StatType>();
		internal List<float> _param_list = new List<float>();
		//---------------------------------------
		//==================================
		
		public void Init(skillData skill_data, int slot = 0)
        {
            _skill_data = skill_data;
			_skill_slot = slot;
			_step = SkillStep.kReady;
			_cool_time = 0.0f;
			_elapsed_time = 0.0f;
			_hiden_cool_time = 0;
			_hiden_cool_time_back = 0;
			_charging = 0;
			_net_random_value = 0;
			_hit_flag = false;
			_fire_flag = false;
			_mp_use = (skill_data != null) ? skill_data.MpUse : 0;
			for (int unusual_condition_index = 0 ; unusual_condition_index < (int)UnusualCondition.kMax ; ++unusual_condition_index)
			{
				if( _debuf_target_list[unusual_condition_index] == null )
				{
					_debuf_target_list[unusual_condition_index] = new List<int>();
				}
				_debuf_target_list[unusual_condition_index].Clear();
			}
			
			_behavior_node_type = BehaviorNodeType.kNone;
			if(skill_data != null){	_behavior_node_type = Calculater.GetSkillNodeType( skill_data.ID ); }
        }

        public void Update(float delta_time, float rate)
        {
			// Timers freeze while there is no data or the interface is hidden. Cooldown is scaled
			// by rate but casting time is not, and the hidden cooldown drains by delta_time * rate
			// in every step.
			if(_skill_data == null || !Hub.game_world.visible_interface)
			{///데이터가 없으면 처리 안하며 
				return;
			}
			
			switch (_step)
			{
				case SkillStep.kCoolTime:
				{///쿨타임 연산 
					_cool_time -= delta_time * rate;
					if(_cool_time <= 0.0f)
					{
			
						_step = SkillStep.kReady;
					}
					break;
				}
				case SkillStep.kCasting:
				{///캐스팅 연산 
					_elapsed_time += delta_time;
					if(_elapsed_time >= _skill_data.CastingTime)
					{
						_step = SkillStep.kCastingComplete;
					}
					break;
				}
			}
			_hiden_cool_time = UnityEngine.Mathf.Clamp( _hiden_cool_time - (delta_time * rate), 0.0f, _hiden_cool_time_back);
        }

		/// <summary>
		/// Needs bound skill data. kType3 and kRapid restart the casting timer in kCasting,
		/// kTimeOut goes to kCastingBuf, and other types go straight to kCast.
		/// </summary>
		public void Cast(BaseEntity entity)
        {
			switch(_skill_data.CastingType)
			{
				case CastingType.kType3:
				{//충전형, 버틸때...
					_step = SkillStep.kCasting;
					_elapsed_time = 0.0f;
					break;
				}
				case CastingType.kRapid:
				{
					_step = SkillStep.kCasting;
					_elapsed_time = 0.0f;
					break;
				}
				case CastingType.kTimeOut:
				{
					_step = SkillStep.kCastingBuf;
					_elapsed_time = 0.0f;
					break;	
				}
				default:
				{
					_step = SkillStep.kCast;
					break;	
				}
			}
			
			// Option MP-rate bonuses are added to the entity before the cost is read, so they take
			// part in it.
			for(int option_index = 0; option_index < _stat_type_list.Count ; option_index++)
			{
				if( _stat_type_list[option_index] == StatType.kSkillMpUseRate)//스킬포인트 사용 증감
				{
					entity.final_stat.Add(_stat_type_list[option_index], _param_list[option_index]);
				}
			}
			
			// Cost = max(0, MpUse + flat kSkillMpUse) * (1 + kSkillMpUseRate), e.g. 30 - 5 = 25,
			// times 0.8 = 20 MP removed.
			float mp_use_fix = _skill_data.MpUse + entity.final_stat.Get(StatType.kSkillMpUse);
			mp_use_fix = UnityEngine.Mathf.Max(0.0f , mp_use_fix);
			mp_use_fix = mp_use_fix * (entity.final_stat.Get(StatType.kSkillMpUseRate) * 1.0f + (1.0f)) ;
			entity.PlusMp(mp_use_fix * -1);

			if(_skill_data.ID != 603 )//아라크네 관통구현을 위해 예외적으로 추가함.
			{
				_hit_flag = false;
			}
        }

		public void ResetSkill()
		{
			if (_skill_data == null) { return; }
			_step = SkillStep.kReady;
			_cool_time = 0.0f;
			_hit_flag = false;
			_fire_flag = false;
			for (int unusual_condition_index = 0 ; unusual_condition_index < (int)UnusualCondition.kMax ; ++unusual_condition_index)
			{
				_debuf_target_list[unusual_condition_index].Clear();
			}
		}

        /// <summary>
        /// Cooldown = (CoolingTime + flat reduce) * (1 + reduce rate), plus CoolingTime * param for
        /// each rate option, floored at 1.0. For example, 10 - 2 = 8, times 0.9 = 7.2, plus 10 *
        /// -0.2 gives 5.2. With is_continue the cooldown is 0, and the flags and debuff lists are
        /// kept.
        /// </summary>
        public void ResetCoolTime(BaseEntity entity, bool is_continue = false)
        {
			if (_skill_data == null) { return; }
			_step = SkillStep.kCoolTime;

            float cooling_time = _skill_data.CoolingTime + ( entity.final_stat.Get(StatType.kCoolingTimeReduce) );
			cooling_time *= (1 + entity.final_stat.Get(StatType.kCoolingTimeReduceRate)) ;	

			for(int option_index = 0; option_index < _stat_type_list.Count ; option_index++)
			{
				if( _stat_type_list[option_index] == StatType.kCoolingTimeReduceRate )
				{
					cooling_time += _skill_data.CoolingTime * _param_list[option_index];
				}
			}

			float min_cool_time = 1.0f;
			if (is_continue)
			{
                cooling_time = 0;
				min_cool_time = 0.0f;
			}
			else 
			{	
				if( _skill_data.ID == 603 )//아라크네 관통구현을 위해 예외적으로 추가함.
				{
					_hit_flag = false;
				}
				
				_fire_flag = false;
				for (int unusual_condition_index = 0 ; unusual_condition_index < (int)UnusualCondition.kMax ; ++unusual_condition_index)
				{
					_debuf_target_list[unusual_condition_index].Clear();
				}
            }

			cooling_time = UnityEngine.Mathf.Max(min_cool_time, cooling_time);
			_cool_time = cooling_time;
			_hiden_cool_time = _hiden_cool_time_back;

			if(_skill_data.SkillType == SkillType.kSuper)//스킬 끝나면 궁은 일반게이지 0으로 돌아감
			{
				entity.PlusApGage(-999);//블루 게이지 초기화..
			}
        }

        /// <summary>
        /// Shifts the remaining cooldown by len, floored at 0, without changing the step; a
        /// kCoolTime skill pushed to 0 becomes ready on the next Update.
        /// </summary>
        public void CoolingTimeControl(float len)
		{
			_cool_time += len;
			_hiden_cool_time = UnityEngine.Mathf.Clamp( _hiden_cool_time + len, 0.0f, _hiden_cool_time_back);
			float min_cool_time = 0.0f;
			_cool_time = UnityEngine.Mathf.Max(min_cool_time, _cool_time);
		}
		
		public SkillStep GetCurrentStep() { return _step; }
		public void InitSkillOptionList()
		{
			_immortal_type = 0; 
			_sp_regen = 0;
			_stat_type_list.Clear();
			_param_list.Clear();
		}
	} 
}
