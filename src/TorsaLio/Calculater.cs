/*
 * Static combat math shared by the battle code. CalculateRevisionConstant copies six formula-table
 * rows (0 to 5) into the public static groups below, so it has to run after Hub.data_mgr is loaded
 * and before anything reads those groups. CalculateDamage turns raw attack and spell power into
 * final hit values through percent modifiers, defense, a stage-versus-hero level factor and a
 * critical roll. It uses the private constants and the two unusual-condition helpers.
 * CalculateReflectionDamage and the two CalculateDirection overloads are standalone helpers, and
 * GetSkillNodeType maps skill IDs to behavior node types for SkillState.Init.
 */
using System;
using UnityEngine;
using ExcelSheetData;

namespace TorsaLio
{
    public class Calculater
    {
        /// <summary>
        /// Each group of four-slot arrays and scalars below mirrors one formula-table row: the
        /// array takes Static[0..3] and the scalars take ActorGrow, ReactorGrow, DefenseRateMin and
        /// DefenseRateMax. All of them stay at zero until CalculateRevisionConstant runs.
        /// </summary>
        public static float[] _single_attack = new float[4];
        public static float[] _single_spell = new float[4];
        public static float _attack_actor_grow = 0;           //공격자 성장
        public static float _attack_reactor_grow = 0;         //방어자 성장
        public static float _attack_defense_rate_min = 0;     //최소방어율
        public static float _attack_defense_rate_max = 0;     //최대방어율
        public static float _spell_actor_grow = 0;           //공격자 성장
        public static float _spell_reactor_grow = 0;         //방어자 성장
        public static float _spell_defense_rate_min = 0;     //최소방어율
        public static float _spell_defense_rate_max = 0;     //최대방어율
        //---------------------------
        public static float[] _single_attack_defense = new float[4];
        public static float[] _single_spell_defense = new float[4];
        public static float _attack_defense_actor_grow = 0;           //공격자 성장
        public static float _attack_defense_reactor_grow = 0;         //방어자 성장
        public static float _attack_defense_defense_rate_min = 0;     //최소방어율
        public static float _attack_defense_defense_rate_max = 0;     //최대방어율
        public static float _spell_defense_actor_grow = 0;           //공격자 성장
        public static float _spell_defense_reactor_grow = 0;         //방어자 성장
        public static float _spell_defense_defense_rate_min = 0;     //최소방어율
        public static float _spell_defense_defense_rate_max = 0;     //최대방어율
        //---------------------------
        public static float[] _pvp_attack = new float[4];
        /// <summary>
        /// The _pvp_attack group is filled from row 4 and the _pvp_spell group from row 5.
        /// </summary>
        public static float[] _pvp_spell = new float[4];
        public static float _pvp_attack_actor_grow = 0;           //공격자 성장
        public static float _pvp_attack_reactor_grow = 0;         //방어자 성장
        public static float _pvp_attack_defense_rate_min = 0;     //최소방어율
        public static float _pvp_attack_defense_rate_max = 0;     //최대방어율
        public static float _pvp_spell_actor_grow = 0;           //공격자 성장
        public static float _pvp_spell_reactor_grow = 0;         //방어자 성장
        public static float _pvp_spell_defense_rate_min = 0;     //최소방어율
        public static float _pvp_spell_defense_rate_max = 0;     //최대방어율
        //---------------------------
        private static float _min_level_revision = 0;                 //최소 레벨 보정
        /// <summary>
        /// Fixed tuning values read by CalculateDamage. Unlike the groups above, they are only set
        /// here, so editing one changes every damage result.
        /// </summary>
        private static float _max_level_revision = 10;                 //최대 레벨 보정
        private static float _min_defense_revision = 0;                //최소 방어력 보정
        private static float _min_damage_percent_revision = 0.1f;       //최소 데미지퍼센트 증감률 보정
        private static float _damage_revision_1 = 10.0f;         //방어력 적용공식 보정
        private static float _damage_revision_2 = 40.0f;         //방어력 적용공식 보정
        private static float _damage_revision_3 = 0.25f;         //방어력 적용공식 보정
        private static float _hero_attack_revision_1 = 3;        //영웅 행동기본데미지적용공식
        private static float _hero_attack_revision_2 = 3;        //영웅 행동기본데미지적용공식
        private static float _hero_damage_revision_1 = 3;        //영웅피격데미지보정
        private static float _hero_damage_revision_2 = 3;        //영웅피격데이지보정
        private static float _critical_revision = 1.0f;           //크리티컬 보정

        /// <summary>
        /// Reads rows 0 to 5 in order, each row feeding one group: 0 single attack, 1 single spell,
        /// 2 attack defense, 3 spell defense, 4 PvP attack, 5 PvP spell. Every call overwrites all
        /// of these values, and each row's Static array must hold at least four entries or the copy
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static void CalculateRevisionConstant()
        {
            formula_dataData tData = Hub.data_mgr.GetFormulaData(0);
            _attack_actor_grow = tData.ActorGrow;
            _attack_reactor_grow = tData.ReactorGrow;
            _attack_defense_rate_min = tData.DefenseRateMin;
            _attack_defense_rate_max = tData.DefenseRateMax;
            _single_attack[0] = tData.Static[0];
            _single_attack[1] = tData.Static[1];
            _single_attack[2] = tData.Static[2];
            _single_attack[3] = tData.Static[3];

            tData = Hub.data_mgr.GetFormulaData(1);
            _spell_actor_grow = tData.ActorGrow;
            _spell_reactor_grow = tData.ReactorGrow;
            _spell_defense_rate_min = tData.DefenseRateMin;
            _spell_defense_rate_max = tData.DefenseRateMax;
            _single_spell[0] = tData.Static[0];
            _single_spell[1] = tData.Static[1];
            _single_spell[2] = tData.Static[2];
            _single_spell[3] = tData.Static[3];

            tData = Hub.data_mgr.GetFormulaData(2);
            _attack_defense_actor_grow = tData.ActorGrow;
            _attack_defense_reactor_grow = tData.ReactorGrow;
            _attack_defense_defense_rate_min = tData.DefenseRateMin;
            _attack_defense_defense_rate_max = tData.DefenseRateMax;
            _single_attack_defense[0] = tData.Static[0];
            _single_attack_defense[1] = tData.Static[1];
            _single_attack_defense[2] = tData.Static[2];
            _single_attack_defense[3] = tData.Static[3];


            tData = Hub.data_mgr.GetFormulaData(3);
            _spell_defense_actor_grow = tData.ActorGrow;
            _spell_defense_reactor_grow = tData.ReactorGrow;
            _spell_defense_defense_rate_min = tData.DefenseRateMin;
            _spell_defense_defense_rate_max = tData.DefenseRateMax;
            _single_spell_defense[0] = tData.Static[0];
            _single_spell_defense[1] = tData.Static[1];
            _single_spell_defense[2] = tData.Static[2];
            _single_spell_defense[3] = tData.Static[3];

            tData = Hub.data_mgr.GetFormulaData(4);
            _pvp_attack_actor_grow = tData.ActorGrow;
            _pvp_attack_reactor_grow = tData.ReactorGrow;
            _pvp_attack_defense_rate_min = tData.DefenseRateMin;
            _pvp_attack_defense_rate_max = tData.DefenseRateMax;
            _pvp_attack[0] = tData.Static[0];
            _pvp_attack[1] = tData.Static[1];
            _pvp_attack[2] = tData.Static[2];
            _pvp_attack[3] = tData.Static[3];

            tData = Hub.data_mgr.GetFormulaData(5);
            _pvp_spell_actor_grow = tData.ActorGrow;
            _pvp_spell_reactor_grow = tData.ReactorGrow;
            _pvp_spell_defense_rate_min = tData.DefenseRateMin;
            _pvp_spell_defense_rate_max = tData.DefenseRateMax;
            _pvp_spell[0] = tData.Static[0];
            _pvp_spell[1] = tData.Static[1];
            _pvp_spell[2] = tData.Static[2];
            _pvp_spell[3] = tData.Static[3];
        }

		/// <summary>
		/// Overwrites attack_power and spell_power with the final physical and spell damage and
		/// sets is_critical from a fresh roll; both results share that one critical roll.
		/// </summary>
		public static void CalculateDamage(BaseEntity attacker, BaseEntity defender, SkillType skill_type, int power_attribute, ref float attack_power, ref float spell_power, ref bool is_critical)
        {
            // The level gap uses the user's selected hero whichever side attacks, clamped to
            // 0..10. For example, stage 15 with hero level 8 gives 7, and a hero above the stage
            // level gives 0.
            float hero_level = Hub.user._selected_hero._level;
            float level_revision = Mathf.Clamp(Hub.game_world.stage_level - hero_level, _min_level_revision, _max_level_revision);
            // Crit chance is capped at 0.7; the roll below counts as a crit when it does not
            // exceed that chance, so 0.3 means about 30 percent of hits crit.
            float critical_rate = Mathf.Clamp( attacker.final_stat.Get(StatType.kCriticalRate), 0.0f, 0.7f );              //최대 70퍼센트 까지 크리티컬 
            float egress_critical_rate = UnityEngine.Random.Range(0.0f, 1.0f);
            is_critical = egress_critical_rate <= critical_rate;

            float physics_attack_power = attack_power;
            float magic_attack_power = spell_power;
            // Effective defense is the defender's summed defense minus the attacker's penetration,
            // never below zero, e.g. 25 defense against 40 penetration gives 0.
            float physics_defense_revise = Mathf.Max((defender.final_stat.GetFormula(FormulaType.kSumAttackDefense)) - attacker.final_stat.Get(StatType.kAttackPenetration), _min_defense_revision);
            float magic_defense_revise = Mathf.Max((defender.final_stat.GetFormula(FormulaType.kSumSpellDefense)) - attacker.final_stat.Get(StatType.kSpellPenetration), _min_defense_revision);
            float random_damage_rate = UnityEngine.Random.Range(1.0f, ( 1.0f + attacker.final_stat.Get(StatType.kMaxDamageRate) ));
            float attacker_damage_percent = attacker.final_stat.Get(StatType.kDamagePercent);
             float defender_damage_decrease_percent = defender.final_stat.Get(StatType.kDamageDecreasePercent);
            float attacker_attack_damage_percent = attacker.final_stat.Get(StatType.kAttackDamagePercent);
            float attacker_spell_damage_percent = attacker.final_stat.Get(StatType.kSpellDamagePercent);
             float defender_attack_damage_decrease_percent = defender.final_stat.Get(StatType.kAttackDamageDecreasePercent);
             float defender_spell_damage_decrease_percent = defender.final_stat.Get(StatType.kSpellDamageDecreasePercent);
            // Physical percent modifier: (1 + attacker all-damage and attack-damage bonuses -
            // defender all-damage and attack-damage reductions) times (1 + condition bonus -
            // condition reduction), floored at 0.1. Example: 1 + 0.2 + 0.1 - 0.15 - 0 = 1.15,
            // times 1 + 0.1 - 0.05 = 1.05, gives 1.2075.
            float attack_damage_percent_revision = Mathf.Max(
                (
                1.0f + 
                attacker_damage_percent + attacker_attack_damage_percent 
                - defender_damage_decrease_percent - defender_attack_damage_decrease_percent
                ) * (1.0f + GetDamagePercent(attacker, defender) - GetDamageDecreasePercent(defender)), 
                _min_damage_percent_revision);
            // Same shape as the physical modifier but with the spell-specific bonus and reduction;
            // the condition helpers are called again with the same inputs, so both modifiers get
            // the same condition factor.
            float spell_damage_percent_revision = Mathf.Max(
                (1 + 
                attacker_damage_percent + attacker_spell_damage_percent
                - defender_damage_decrease_percent - defender_spell_damage_decrease_percent
                ) *  (1.0f + GetDamagePercent(attacker, defender) - GetDamageDecreasePercent(defender))
                , _min_damage_percent_revision);

            physics_attack_power *= attack_damage_percent_revision;
            // Defense curve: multiplier = 1 - (d + 10) / (d + 40) + 0.25. At d = 0 it is 1.0, at d
            // = 20 it is 0.75, at d = 80 it is 0.5, and it approaches 0.25 as d grows, so defense
            // alone never cuts damage below a quarter. Because d is at least zero, the denominator
            // stays positive.
            physics_attack_power = physics_attack_power * (1.0f - ((physics_defense_revise + _damage_revision_1) / (physics_defense_revise + _damage_revision_2)) + _damage_revision_3);
            magic_attack_power *= spell_damage_percent_revision;
            magic_attack_power = magic_attack_power * (1.0f - ((magic_defense_revise + _damage_revision_1) / (magic_defense_revise + _damage_revision_2)) + _damage_revision_3);

            // Attackers in the kHero, kFriendly, kPlayerFriendly and kNpcPlayer categories are
            // divided down by the level gap; all other attackers are scaled up by it. With a gap
            // of 3 the first group deals 3 / (3 + 3) = 0.5 times and the rest deal (3 + 3) / 3 = 2
            // times, while a gap of 0 leaves both unchanged.
            if(attacker.category == EntityCategory.kHero || attacker.category == EntityCategory.kFriendly || attacker.category == EntityCategory.kPlayerFriendly || attacker.category == EntityCategory.kNpcPlayer)
            {//몬스터인 경우
                physics_attack_power = physics_attack_power * _hero_attack_revision_1 / (_hero_attack_revision_2 + level_revision);
                magic_attack_power = magic_attack_power * _hero_attack_revision_1 / (_hero_attack_revision_2 + level_revision);
            }
            else
            {//영웅인 경우
                physics_attack_power = physics_attack_power * (_hero_damage_revision_1 + level_revision) / _hero_damage_revision_2;
                magic_attack_power = magic_attack_power * (_hero_damage_revision_1 + level_revision) / _hero_damage_revision_2;
            }

            float critical_damage = attacker.final_stat.Get(StatType.kCriticalDamage);
            float critical_defense = defender.final_stat.Get(StatType.kCriticalDefense);

            // Without a crit the multiplier stays 1. With a crit it is 1 + critical damage -
            // critical defense, floored at 1, e.g. 0.5 and 0.2 give 1.3, and defense above damage
            // gives 1.
            float critical_revision = 1.0f;
            if(is_critical)
            {
                critical_revision = Mathf.Max( 1 + critical_damage - critical_defense, _critical_revision);
            }
            attack_power = physics_attack_power * critical_revision;           //최종적으로 나오는 보정치 
            spell_power = magic_attack_power * critical_revision;              //최종적으로 나오는 보정치 
        }

        /// <summary>
        /// Returns 0 for a null or dead entity. Otherwise it multiplies a random roll between 1 and
        /// 1 + kMaxDamageRate, the entity's summed attack, its kDamageReflection stat and a factor
        /// built from attack_revision. The result is then floored at 0, so it is never negative.
        /// </summary>
        public static float CalculateReflectionDamage(BaseEntity entity)
        {
            if (entity == null || ((entity != null) && (entity.is_death)))
            {
                return 0.0f;
            }
            float damage = UnityEngine.Random.Range(1.0f, ( 1.0f + entity.final_stat.Get(StatType.kMaxDamageRate) )) * entity.final_stat.GetFormula(FormulaType.kSumAttack) * entity.final_stat.Get(StatType.kDamageReflection) * ( (15 * (entity.attack_revision - 34) / (entity.attack_revision + 36) + 85) / 100 );
            return Mathf.Max(0.0f, damage);
        }

        /// <summary>
        /// Adds the attacker's per-condition bonus for each unusual-condition slot on the defender
        /// whose value is not exactly 1.0. The stat is found by offset from kBurnAddDamage, so
        /// StatType must list one bonus per condition in the same order as UnusualCondition.
        /// Example: two such slots with bonuses 0.1 and 0.05 give 0.15.
        /// </summary>
        private static float GetDamagePercent(BaseEntity attacker, BaseEntity defender)
        {
            float total_damage_percent = 0.0f;
            Stat attackerStat = attacker.final_stat;
            for ( int unusual_condition_index = 0 ; unusual_condition_index < (int)UnusualCondition.kMax ; ++unusual_condition_index )
            {
                if( defender.unusual_condition[unusual_condition_index] != 1.0f )
                {
                    total_damage_percent += attackerStat.Get((StatType.kBurnAddDamage + unusual_condition_index));
                }
            }
            return total_damage_percent;
        }

        /// <summary>
        /// Mirror of GetDamagePercent that sums the defender's own reductions from
        /// kBurnDecreaseDamage onward for the same slots, under the same ordering rule.
        /// </summary>
        private static float GetDamageDecreasePercent(BaseEntity defender)
        {
            float total_damage_percent = 0.0f;
            Stat defenderStat = defender.final_stat;
            for (int unusual_condition_index = 0; unusual_condition_index < (int)UnusualCondition.kMax; ++unusual_condition_index)
            {
                if (defender.unusual_condition[unusual_condition_index] != 1.0f)
                {
                    total_damage_percent += defenderStat.Get((StatType.kBurnDecreaseDamage + unusual_condition_index));
                }
            }
            return total_damage_percent;
        }

        /// <summary>
        /// Returns a horizontal sign for the hit reaction. Forward types negate the event's
        /// collision dir, and back types return it unchanged. Push types return 1 when the
        /// attacker's x, or the skill rect center's x for rect types, is greater than or equal to
        /// the defender's x, and -1 otherwise. Pull types return -1 when it is strictly greater and
        /// 1 when strictly less. A pull with equal x, or any other spread type, falls through to 0.
        /// </summary>
        public static float CalculateDirection(BaseEntity attacker, BaseEntity defender, Rect skill_rect, EventData event_data)
        {
            SpreadType spread_type = event_data._collision.type;
            float default_direction = event_data._collision.dir;
            if (spread_type == SpreadType.kPlayerForward || spread_type == SpreadType.kRectForward)
            {
                return default_direction * (-1.0f);
            }
            else if (spread_type == SpreadType.kPlayerBack || spread_type == SpreadType.kRectBack)
            {
                return default_direction;
            }
            else if (spread_type == SpreadType.kPlayerPush)
            {
                if (attacker.position.x >= defender.position.x)
                {
                    return 1.0f;
                }
                else if (attacker.position.x < defender.position.x)
                {
                    return -1.0f;
                }
            }
            else if (spread_type == SpreadType.kPlayerPull)
            {
                if (attacker.position.x > defender.position.x)
                {
                    return -1.0f;
                }
                else if (attacker.position.x < defender.position.x)
                {
                    return 1.0f;
                }
            }
            else if (spread_type == SpreadType.kRectPush)
            {
                if (skill_rect.center.x >= defender.position.x)
                {
                    return 1.0f;
                }
                else if (skill_rect.center.x < defender.position.x)
                {
                    return -1.0f;
                }
            }
            else if (spread_type == SpreadType.kRectPull)
            {
                if (skill_rect.center.x > defender.position.x)
                {
                    return -1.0f;
                }
                else if (skill_rect.center.x < defender.position.x)
                {
                    return 1.0f;
                }
            }
            return 0.0f;
        }

        /// <summary>
        /// Same rules as the entity overload, but the projectile's position and its own dir replace
        /// the attacker position and the event's collision dir; event_data supplies only the spread
        /// type, and rect types still use skill_rect.center.x.
        /// </summary>
        public static float CalculateDirection(Vector3 projectile_pos, float projectile_dir, BaseEntity defender, Rect skill_rect, EventData event_data)
        {
            SpreadType spread_type = event_data._collision.type;
            if (spread_type == SpreadType.kPlayerForward || spread_type == SpreadType.kRectForward)
            {
                return projectile_dir * (-1.0f);
            }
            else if (spread_type == SpreadType.kPlayerBack || spread_type == SpreadType.kRectBack)
            {
                return projectile_dir;
            }
            else if (spread_type == SpreadType.kPlayerPush)
            {
                if (projectile_pos.x >= defender.position.x)
                {
                    return 1.0f;
                }
                else if (projectile_pos.x < defender.position.x)
                {
                    return -1.0f;
                }
            }
            else if (spread_type == SpreadType.kPlayerPull)
            {
                if (projectile_pos.x > defender.position.x)
                {
                    return -1.0f;
                }
                else if (projectile_pos.x < defender.position.x)
                {
                    return 1.0f;
                }
            }
            else if (spread_type == SpreadType.kRectPush)
            {
                if (skill_rect.center.x >= defender.position.x)
                {
                    return 1.0f;
                }
                else if (skill_rect.center.x < defender.position.x)
                {
                    return -1.0f;
                }
            }
            else if (spread_type == SpreadType.kRectPull)
            {
                if (skill_rect.center.x > defender.position.x)
                {
                    return -1.0f;
                }
                else if (skill_rect.center.x < defender.position.x)
                {
                    return 1.0f;
                }
            }
            return 0.0f;
        }

        /// <summary>
        /// Hard-coded skill ID table. Listed IDs map to kHeroNormalAttack, kHeroSkillAttack,
        /// kKnightPrepareForDefense, kAraqueenDeathfulDrop or kMonsterMonorithAttack. Any ID not
        /// listed falls to kMonsterNormalAttack, so a new hero skill needs its own case here.
        /// </summary>
        public static BehaviorNodeType GetSkillNodeType(int id)
        {
            switch (id)
            {
			case 690:
			case 691:
			case 692:
			case 693:
				return BehaviorNodeType.kHeroNormalAttack;
			case 696:
			case 697:
			case 698:
			case 699:
				return BehaviorNodeType.kHeroSkillAttack;
			case 601:
			case 602:
			case 603:
			case 604:
			case 605:
			case 607:
			case 608:
			case 609:
			case 610:
				return BehaviorNodeType.kHeroSkillAttack;
			case 606:
				return BehaviorNodeType.kKnightPrepareForDefense;
			case 490:
			case 491:
			case 492:
			case 493:
				return BehaviorNodeType.kHeroNormalAttack;
			case 496:
			case 497:
			case 498:
			case 499:
				return BehaviorNodeType.kHeroSkillAttack;
			case 401:
			case 402:
			case 403:
			case 404:
			case 405:
			case 406:
			case 407:
			case 408:
			case 409:
			case 410:
				return BehaviorNodeType.kHeroSkillAttack;
			case 290:
			case 291:
			case 292:
			case 293:
			case 294:
			case 295:
				return BehaviorNodeType.kHeroNormalAttack;
			case 296:
			case 297:
			case 298:
			case 299:
				return BehaviorNodeType.kHeroSkillAttack;
			case 201:
			case 202:
			case 203:
			case 204:
			case 205:
			case 206:
			case 207:
			case 208:
			case 209:
			case 210:
				return BehaviorNodeType.kHeroSkillAttack;
			case 390:
			case 391:
			case 392:
			case 393:
				return BehaviorNodeType.kHeroNormalAttack;
			case 396:
			case 397:
			case 398:
			case 399:
				return BehaviorNodeType.kHeroSkillAttack;
			case 301:
			case 302:
			case 303:
			case 304:
			case 305:
			case 306:
			case 307:
			case 308:
			case 309:
			case 310:
				return BehaviorNodeType.kHeroSkillAttack;
			case 190:
			case 191:
			case 192:
			case 193:
				return BehaviorNodeType.kHeroNormalAttack;
			case 196:
			case 197:
			case 198:
			case 199:
				return BehaviorNodeType.kHeroSkillAttack;
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 107:
			case 108:
			case 109:
			case 110:
				return BehaviorNodeType.kHeroSkillAttack;
			case 590:
			case 591:
			case 592:
				return BehaviorNodeType.kHeroNormalAttack;
			case 596:
			case 597:
			case 598:
			case 599:
				return BehaviorNodeType.kHeroSkillAttack;
			case 501:
			case 502:
			case 503:
			case 504:
			case 505:
			case 506:
			case 507:
			case 508:
			case 509:
			case 510:
				return BehaviorNodeType.kHeroSkillAttack;
			case 70002:
				return BehaviorNodeType.kHeroSkillAttack;
            case 10145:
                return BehaviorNodeType.kAraqueenDeathfulDrop;
            case 70100:
            case 70101:
            case 70200:
            case 70300:
            case 70301:
            case 70400:
            case 70500:
            case 70600:
            case 70601:
            case 70700:
            case 70701:
            case 70800:
                return BehaviorNodeType.kMonsterMonorithAttack;
            default:
                return BehaviorNodeType.kMonsterNormalAttack;
            }
        }
    }
}
