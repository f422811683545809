/*
 * Turns one animation event of a skill into its game effects. SkillProc adds the skill's stat
 * bonuses to the caster, calls the handler for the skill's class (OtherSkill for any unlisted
 * class), then removes the bonuses. Each handler follows one pipeline: an aggro pass for
 * buff-aggro skills on collision events; then either a visual effect on a shooting event, or a
 * base-damage read plus a hit-target query; then per-target damage, hit effects and battle info.
 * Last come one-time hit rewards, guarded by the SkillState's _hit_flag, and debuff tracking on
 * every event that hits. The handlers keep no state of their own and work through the caster, the
 * SkillState and the Hub singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;

namespace TorsaLio {
    /// <summary>
    /// Static handlers only. SkillProc is the entry point; a class handler called directly reads
    /// the caster's final_stat without the skill's temporary stat bonuses.
    /// </summary>
    public class SkillEvent {
        /// <summary>
        /// Assassin handler, with no per-skill branching: a shooting event only plays a normal
        /// effect, and every other event kind computes damage and strikes the targets found from
        /// skill_rect. Its aggro weight uses the full attack-plus-spell sum, while FighterSkill,
        /// GunnerSkill, KnightSkill, SwordmanSkill and OtherSkill halve it.
        /// </summary>
        public static void AssassinSkill(AnimationEventKind kind,
                                   BaseEntity caster, SkillState skill, float stand_y, Rect skill_rect, EventData event_data) {
            // damage and crit_damage stay zero unless SpecialOption.GetValue fills them, so a path
            // that skips GetValue hands zero base values to CalculateDamage.
            float damage = 0.0f;
            float crit_damage = 0.0f;
            int core_count = 0;
            ExcelSheetData.SkillType core_type = ExcelSheetData.SkillType.kNone;
            // Passed by ref to CalculateDamage for each target, then read to choose between the
            // critical and normal hit effect and to report the hit.
            bool cri = false;

            // The stored condition value is cast to BeHitState; it, distance and height go
            // unchanged to every target's Damage call.
            BeHitState condition_change = (BeHitState)event_data._condition_change;
            float distance = event_data._distance;
            float height = event_data._height;

            // Stays null unless a branch fills it; the damage stage runs only when it holds at
            // least one entity.
            List<BaseEntity> targets = null;

            // 어그로 스킬이면 적 어그로 적용
            if (skill._skill_data.AggroType == ExcelSheetData.AggroType.kBuff && kind == AnimationEventKind.kCollision) {
                // Runs only for buff-aggro skills on collision events. The ally query only gates
                // the pass: its Count is read at once, and with no allies no enemy aggro is set
                // and no AP is granted.
                Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kAlly, out targets);
                if (targets.Count > 0) {
                    // Aggro weight is the summed attack formula plus the summed spell formula. For
                    // example, 100 and 60 give 160, so an AggroParam of 2 adds 320 aggro on each
                    // enemy.
                    float formula_value = caster.final_stat.GetFormula(FormulaType.kSumAttack) + caster.final_stat.GetFormula(FormulaType.kSumSpell);

                    // The same variable now receives the enemy list, replacing the ally list.
                    Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kEnemy, out targets);
                    for (int i = 0; i < targets.Count; ++i) {
                        // Each enemy gets aggro toward this caster's entity id, scaled by the
                        // skill's AggroParam.
                        targets[i].SetAggro(caster.entity_id, skill._skill_data.AggroParam * formula_value);
                    }

                    if (caster.category == EntityCategory.kHero) {
                        // Heroes gain AP for the aggro skill here as HitSucessPoint plus SpRegen,
                        // with no SpRegenRate multiplier; for example 10 + 3 = 13. This is why the
                        // first-hit AP reward below excludes buff-aggro skills.
                        caster.PlusApGage(skill._skill_data.HitSucessPoint + caster.final_stat.Get(StatType.kSpRegen));
                    }
                }

                // Cleared so the aggro enemy list can never be used as the hit list; only
                // GetHittingEnemies supplies damage targets.
                targets = null;
            }

            int ability_id = skill._skill_data.ID;

            // A shooting event spawns the effect at the centre of skill_rect, with its height
            // given relative to the caster (centre y 3.5 and caster y 2 give 1.5). It deals no
            // damage itself, so targets stays null. Other event kinds read the base damage values
            // and collect hit targets from the caster, the skill's Ydepth, stand_y and skill_rect.
            if (kind == AnimationEventKind.kShooting) {
                Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kNormal, skill
                    , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
            }

            else {
                // 기본 대미지 산출 옵션
                SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                // SpecialOptionType - None
                Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
            }
            // Hit-effect names are looked up by skill ID and the caster's skin. The lookup happens
            // before the target check, so it runs even when nothing was hit.
            ExcelSheetData.skill_animationData meta_info = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, caster.skin);

            if (targets != null && targets.Count > 0) {
                // The base values are saved because CalculateDamage takes damage and crit_damage
                // by ref. Restoring them each iteration makes every target start from the same
                // base instead of from the previous target's result.
                float ori_damage = damage;
                float ori_crit_damage = crit_damage;
                for (int i = 0; i < targets.Count; ++i) {
                    damage = ori_damage;
                    crit_damage = ori_crit_damage;
                    // After this call, damage, crit_damage and cri hold the values for this target
                    // only.
                    Calculater.CalculateDamage(caster, targets[i], core_type, core_count,
                        ref damage, ref crit_damage, ref cri);

                    // 대미지 전달
                    float direction = Calculater.CalculateDirection(caster, targets[i], skill_rect, event_data);

                    // Direction is computed per target and used both for the Damage call and for
                    // orienting the hit effect.
                    targets[i].Damage(caster, damage, crit_damage, cri, condition_change, distance, height, direction, skill, event_data);

                    // 애니메이션 이펙트
                    if (!targets[i].is_immortal) {
                        if (cri == true) {
                            // Hit effects spawn at bone transform index 3, so every hit target
                            // must expose at least four bone transforms. Immortal targets get no
                            // effect, but they still received the Damage call above.
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.CriEffect, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }

                        else {
                            // A non-critical hit plays the normal be-hit effect from the same meta
                            // data row.
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.BehitEffectAni, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }
                    }

                    // 대미지 정보창
                    if (caster.category == EntityCategory.kHero) {
                        // Heroes send each target's result, tagged with the skill slot and ID, to
                        // the battle info display, once per target.
                        Hub.game_world.GetIngameBattleInfo(skill._skill_slot, skill._skill_data.ID, cri, damage, crit_damage);
                    }
                }

                // _hit_flag lives on the SkillState, so the rewards and hit option fire on the
                // first event that hits anything. Later events of the same skill skip them while
                // the flag stays set.
                if (skill._hit_flag == false) {
                    if (caster.category == EntityCategory.kHero && skill._skill_data.AggroType != ExcelSheetData.AggroType.kBuff) {
                        // AP reward = (HitSucessPoint + _sp_regen + SpRegen) * (1 + SpRegenRate);
                        // for example (10 + 2 + 3) * 1.2 = 18. Buff-aggro skills are excluded
                        // because they were paid in the aggro pass.
                        caster.PlusApGage((skill._skill_data.HitSucessPoint + skill._sp_regen + caster.final_stat.Get(StatType.kSpRegen)) * (1.0f + caster.final_stat.Get(StatType.kSpRegenRate)));

                        // Only normal-type skills also restore HP and MP by the caster's on-hit
                        // regen stats.
                        if (skill._skill_data.SkillType == ExcelSheetData.SkillType.kNormal) {
                            caster.PlusHp(caster.final_stat.Get(StatType.kHPRegenHit));
                            caster.PlusMp(caster.final_stat.Get(StatType.kMPRegenHit));
                        }
                    }
                    // damage + crit_damage here is the last target's result from the loop, not a
                    // sum over all targets.
                    caster.tracker_executer.SetHitOption(caster.entity_id, skill, damage + crit_damage, targets);

                    skill._hit_flag = true;
                }

                // Unlike the hit option, debuff tracking runs on every event that hits at least
                // one target.
                caster.tracker_executer.SetDebufOption(caster.entity_id, skill, damage + crit_damage, targets);
            }
        }

        /// <summary>
        /// Fighter handler, with the same pipeline as AssassinSkill except that the aggro weight is
        /// halved.
        /// </summary>
        public static void FighterSkill(AnimationEventKind kind,
                                  BaseEntity caster, SkillState skill, float stand_y, Rect skill_rect, EventData event_data) {
            float damage = 0.0f;
            float crit_damage = 0.0f;
            int core_count = 0;
            ExcelSheetData.SkillType core_type = ExcelSheetData.SkillType.kNone;
            bool cri = false;

            // Knockback inputs come from the event data and are shared by every target hit in this
            // call.
            BeHitState condition_change = (BeHitState)event_data._condition_change;
            float distance = event_data._distance;
            float height = event_data._height;

            List<BaseEntity> targets = null;

            // 어그로 스킬이면 적 어그로 적용
            if (skill._skill_data.AggroType == ExcelSheetData.AggroType.kBuff && kind == AnimationEventKind.kCollision) {
                // Aggro pass gate: buff-aggro skills on collision only, and only when at least one
                // ally exists.
                Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kAlly, out targets);
                if (targets.Count > 0) {
                    // Halved weight: attack 100 and spell 60 give 80, so an AggroParam of 2 adds
                    // 160 aggro per enemy.
                    float formula_value = (caster.final_stat.GetFormula(FormulaType.kSumAttack) + caster.final_stat.GetFormula(FormulaType.kSumSpell)) * 0.5f;

                    Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kEnemy, out targets);
                    for (int i = 0; i < targets.Count; ++i) {
                        targets[i].SetAggro(caster.entity_id, skill._skill_data.AggroParam * formula_value);
                    }

                    if (caster.category == EntityCategory.kHero) {
                        // Aggro AP for heroes: HitSucessPoint + SpRegen, with no rate multiplier.
                        caster.PlusApGage(skill._skill_data.HitSucessPoint + caster.final_stat.Get(StatType.kSpRegen));
                    }
                }

                // Cleared so the enemy list from the aggro pass is not damaged below.
                targets = null;
            }

            int ability_id = skill._skill_data.ID;

            // A shooting event plays a normal effect only and leaves targets null; other kinds
            // read base damage and collect hit targets.
            if (kind == AnimationEventKind.kShooting) {
                Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kNormal, skill
                    , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
            }

            else {
                // 기본 대미지 산출 옵션
                SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                // SpecialOptionType - None
                Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
            }
            // Uses the caster's skin, so hit-effect names can differ per skin.
            ExcelSheetData.skill_animationData meta_info = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, caster.skin);

            if (targets != null && targets.Count > 0) {
                float ori_damage = damage;
                float ori_crit_damage = crit_damage;
                for (int i = 0; i < targets.Count; ++i) {
                    // Reset to the saved base so the previous target's by-ref result does not
                    // carry over.
                    damage = ori_damage;
                    crit_damage = ori_crit_damage;
                    Calculater.CalculateDamage(caster, targets[i], core_type, core_count,
                        ref damage, ref crit_damage, ref cri);

                    // 대미지 전달
                    float direction = Calculater.CalculateDirection(caster, targets[i], skill_rect, event_data);

                    // Each target receives its own adjusted damage, crit flag and direction, along
                    // with the shared knockback inputs.
                    targets[i].Damage(caster, damage, crit_damage, cri, condition_change, distance, height, direction, skill, event_data);

                    // 애니메이션 이펙트
                    if (!targets[i].is_immortal) {
                        // The effect plays at bone index 3 for non-immortal targets; the crit flag
                        // picks the critical or normal effect.
                        if (cri == true) {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.CriEffect, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }

                        else {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.BehitEffectAni, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }
                    }

                    // 대미지 정보창
                    if (caster.category == EntityCategory.kHero) {
                        // Per-target report to the battle info display, for hero casters only.
                        Hub.game_world.GetIngameBattleInfo(skill._skill_slot, skill._skill_data.ID, cri, damage, crit_damage);
                    }
                }

                // First-hit rewards, guarded by the skill's _hit_flag.
                if (skill._hit_flag == false) {
                    if (caster.category == EntityCategory.kHero && skill._skill_data.AggroType != ExcelSheetData.AggroType.kBuff) {
                        // Same AP formula as the other class handlers: (10 + 2 + 3) * (1 + 0.2) =
                        // 18.
                        caster.PlusApGage((skill._skill_data.HitSucessPoint + skill._sp_regen + caster.final_stat.Get(StatType.kSpRegen)) * (1.0f + caster.final_stat.Get(StatType.kSpRegenRate)));

                        if (skill._skill_data.SkillType == ExcelSheetData.SkillType.kNormal) {
                            caster.PlusHp(caster.final_stat.Get(StatType.kHPRegenHit));
                            caster.PlusMp(caster.final_stat.Get(StatType.kMPRegenHit));
                        }
                    }
                    // Receives the final target's damage + crit_damage together with the whole
                    // target list.
                    caster.tracker_executer.SetHitOption(caster.entity_id, skill, damage + crit_damage, targets);

                    skill._hit_flag = true;
                }

                // Runs on every hitting event, regardless of _hit_flag.
                caster.tracker_executer.SetDebufOption(caster.entity_id, skill, damage + crit_damage, targets);
            }
        }

        /// <summary>
        /// Gunner handler, like FighterSkill, except that a shooting event picks its effect type
        /// from the skill's shape.
        /// </summary>
        public static void GunnerSkill(AnimationEventKind kind,
                                 BaseEntity caster, SkillState skill, float stand_y, Rect skill_rect, EventData event_data) {
            float damage = 0.0f;
            float crit_damage = 0.0f;
            int core_count = 0;
            ExcelSheetData.SkillType core_type = ExcelSheetData.SkillType.kNone;
            bool cri = false;

            BeHitState condition_change = (BeHitState)event_data._condition_change;
            float distance = event_data._distance;
            float height = event_data._height;

            List<BaseEntity> targets = null;

            // 어그로 스킬이면 적 어그로 적용
            if (skill._skill_data.AggroType == ExcelSheetData.AggroType.kBuff && kind == AnimationEventKind.kCollision) {
                // Aggro pass for buff-aggro skills on collision; allies must exist for enemies to
                // gain aggro.
                Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kAlly, out targets);
                if (targets.Count > 0) {
                    // Halved weight, as in FighterSkill: (attack + spell) * 0.5.
                    float formula_value = (caster.final_stat.GetFormula(FormulaType.kSumAttack) + caster.final_stat.GetFormula(FormulaType.kSumSpell)) * 0.5f;

                    Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kEnemy, out targets);
                    for (int i = 0; i < targets.Count; ++i) {
                        targets[i].SetAggro(caster.entity_id, skill._skill_data.AggroParam * formula_value);
                    }

                    if (caster.category == EntityCategory.kHero) {
                        // Heroes gain HitSucessPoint + SpRegen AP for the aggro pass.
                        caster.PlusApGage(skill._skill_data.HitSucessPoint + caster.final_stat.Get(StatType.kSpRegen));
                    }
                }

                // Cleared so only GetHittingEnemies supplies damage targets.
                targets = null;
            }

            int ability_id = skill._skill_data.ID;

            // Shooting events only spawn visuals; damage comes on the other event kinds.
            if (kind == AnimationEventKind.kShooting) {
                // Projectile-shaped skills spawn a projectile effect, and every other shape a
                // normal effect; neither deals damage in this call.
                if (skill._skill_data.SkillShape == ExcelSheetData.SkillShapeType.kProjectile) {
                    Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kProjectile, skill
                        , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                }

                else {
                    // The effect height is the rect centre's y minus the caster's y.
                    Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kNormal, skill
                        , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                }
            }

            else {
                // 기본 대미지 산출 옵션
                SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                // SpecialOptionType - None
                Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
            }
            // Looked up by skill ID and caster skin before checking whether anything was hit.
            ExcelSheetData.skill_animationData meta_info = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, caster.skin);

            if (targets != null && targets.Count > 0) {
                float ori_damage = damage;
                float ori_crit_damage = crit_damage;
                // Each target starts again from the saved base values before CalculateDamage
                // adjusts them by ref.
                for (int i = 0; i < targets.Count; ++i) {
                    damage = ori_damage;
                    crit_damage = ori_crit_damage;
                    Calculater.CalculateDamage(caster, targets[i], core_type, core_count,
                        ref damage, ref crit_damage, ref cri);

                    // 대미지 전달
                    float direction = Calculater.CalculateDirection(caster, targets[i], skill_rect, event_data);

                    // Damage goes out before the hit effect, so the effect check reads is_immortal
                    // after Damage has run.
                    targets[i].Damage(caster, damage, crit_damage, cri, condition_change, distance, height, direction, skill, event_data);

                    // 애니메이션 이펙트
                    if (!targets[i].is_immortal) {
                        // A critical hit plays CriEffect at bone index 3; otherwise BehitEffectAni
                        // plays there.
                        if (cri == true) {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.CriEffect, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }

                        else {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.BehitEffectAni, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }
                    }

                    // 대미지 정보창
                    if (caster.category == EntityCategory.kHero) {
                        // Hero casters log each target's numbers to the battle info display.
                        Hub.game_world.GetIngameBattleInfo(skill._skill_slot, skill._skill_data.ID, cri, damage, crit_damage);
                    }
                }

                // Skipped once the SkillState's flag is set by an earlier hitting event.
                if (skill._hit_flag == false) {
                    if (caster.category == EntityCategory.kHero && skill._skill_data.AggroType != ExcelSheetData.AggroType.kBuff) {
                        // AP = (HitSucessPoint + _sp_regen + SpRegen) * (1 + SpRegenRate), for
                        // heroes using non-buff-aggro skills.
                        caster.PlusApGage((skill._skill_data.HitSucessPoint + skill._sp_regen + caster.final_stat.Get(StatType.kSpRegen)) * (1.0f + caster.final_stat.Get(StatType.kSpRegenRate)));

                        if (skill._skill_data.SkillType == ExcelSheetData.SkillType.kNormal) {
                            caster.PlusHp(caster.final_stat.Get(StatType.kHPRegenHit));
                            caster.PlusMp(caster.final_stat.Get(StatType.kMPRegenHit));
                        }
                    }
                    // The damage passed in is the last looped target's result.
                    caster.tracker_executer.SetHitOption(caster.entity_id, skill, damage + crit_damage, targets);

                    skill._hit_flag = true;
                }

                // Debuff tracking for every hitting event.
                caster.tracker_executer.SetDebufOption(caster.entity_id, skill, damage + crit_damage, targets);
            }
        }

        /// <summary>
        /// Knight handler, branching on skill ID. IDs 604 and 606 do nothing beyond the aggro pass,
        /// 610 only spawns a time-zone effect on shooting, and every other ID behaves like
        /// FighterSkill.
        /// </summary>
        public static void KnightSkill(AnimationEventKind kind,
                                 BaseEntity caster, SkillState skill, float stand_y, Rect skill_rect, EventData event_data) {
            float damage = 0.0f;
            float crit_damage = 0.0f;
            int core_count = 0;
            ExcelSheetData.SkillType core_type = ExcelSheetData.SkillType.kNone;
            bool cri = false;

            BeHitState condition_change = (BeHitState)event_data._condition_change;
            float distance = event_data._distance;
            float height = event_data._height;

            List<BaseEntity> targets = null;

            // 어그로 스킬이면 적 어그로 적용
            if (skill._skill_data.AggroType == ExcelSheetData.AggroType.kBuff && kind == AnimationEventKind.kCollision) {
                // Aggro pass, the same as in FighterSkill, gated on at least one ally.
                Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kAlly, out targets);
                if (targets.Count > 0) {
                    // Halved aggro weight: (100 + 60) * 0.5 = 80 before multiplying by AggroParam.
                    float formula_value = (caster.final_stat.GetFormula(FormulaType.kSumAttack) + caster.final_stat.GetFormula(FormulaType.kSumSpell)) * 0.5f;

                    Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kEnemy, out targets);
                    for (int i = 0; i < targets.Count; ++i) {
                        targets[i].SetAggro(caster.entity_id, skill._skill_data.AggroParam * formula_value);
                    }

                    if (caster.category == EntityCategory.kHero) {
                        // AP for heroes using an aggro skill, with no SpRegenRate multiplier.
                        caster.PlusApGage(skill._skill_data.HitSucessPoint + caster.final_stat.Get(StatType.kSpRegen));
                    }
                }

                // Cleared so the no-op branches below leave targets null and deal no damage.
                targets = null;
            }

            // The skill ID read here selects the branch in the switch below.
            int ability_id = skill._skill_data.ID;

            // Case order has no effect in a C# switch, so 610 matches its own label even though it
            // comes after default.
            switch (ability_id) {
                // 벽력일섬
                case 604:
                    // No effect and no targets, so the damage stage and rewards are skipped for
                    // this ID.
                    break;
                // 월광베기
                case 606:
                    // Also a no-op branch: targets stays null.
                    break;
                // 상승베기
                default:
                    // Default knight path: a normal effect on shooting, and base damage plus hit
                    // targets on every other event kind.
                    if (kind == AnimationEventKind.kShooting) {
                        Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kNormal, skill
                            , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                    }

                    else {
                        // 기본 대미지 산출 옵션
                        SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                        // SpecialOptionType - None
                        Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    }
                    break;
                    
                    // 호국방사진
                case 610:
                    // Time-zone effect on shooting. Other event kinds leave targets null, so this
                    // ID deals no direct damage in this method.
                    if (kind == AnimationEventKind.kShooting) {
                        Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kTimeZone, skill
                                            , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                    }
                    break;
            }
            // Runs for every branch, including the no-op IDs.
            ExcelSheetData.skill_animationData meta_info = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, caster.skin);

            if (targets != null && targets.Count > 0) {
                float ori_damage = damage;
                float ori_crit_damage = crit_damage;
                // Per-target loop; base values are restored before each CalculateDamage call.
                for (int i = 0; i < targets.Count; ++i) {
                    damage = ori_damage;
                    crit_damage = ori_crit_damage;
                    Calculater.CalculateDamage(caster, targets[i], core_type, core_count,
                        ref damage, ref crit_damage, ref cri);

                    // 대미지 전달
                    float direction = Calculater.CalculateDirection(caster, targets[i], skill_rect, event_data);

                    // Damage uses this target's direction and the shared knockback values from the
                    // event data.
                    targets[i].Damage(caster, damage, crit_damage, cri, condition_change, distance, height, direction, skill, event_data);

                    // 애니메이션 이펙트
                    if (!targets[i].is_immortal) {
                        // Immortal targets get no hit effect; the crit flag picks between the
                        // critical and normal effect.
                        if (cri == true) {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.CriEffect, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }

                        else {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.BehitEffectAni, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }
                    }

                    // 대미지 정보창
                    if (caster.category == EntityCategory.kHero) {
                        Hub.game_world.GetIngameBattleInfo(skill._skill_slot, skill._skill_data.ID, cri, damage, crit_damage);
                    }
                }

                // First-hit rewards and the hit option, guarded by _hit_flag.
                if (skill._hit_flag == false) {
                    if (caster.category == EntityCategory.kHero && skill._skill_data.AggroType != ExcelSheetData.AggroType.kBuff) {
                        // AP reward example: (10 + 2 + 3) * 1.2 = 18, for heroes only and not for
                        // buff-aggro skills.
                        caster.PlusApGage((skill._skill_data.HitSucessPoint + skill._sp_regen + caster.final_stat.Get(StatType.kSpRegen)) * (1.0f + caster.final_stat.Get(StatType.kSpRegenRate)));

                        if (skill._skill_data.SkillType == ExcelSheetData.SkillType.kNormal) {
                            caster.PlusHp(caster.final_stat.Get(StatType.kHPRegenHit));
                            caster.PlusMp(caster.final_stat.Get(StatType.kMPRegenHit));
                        }
                    }
                    // Receives the last target's damage + crit_damage and the full target list.
                    caster.tracker_executer.SetHitOption(caster.entity_id, skill, damage + crit_damage, targets);

                    skill._hit_flag = true;
                }

                // Debuff tracking on every event that hits.
                caster.tracker_executer.SetDebufOption(caster.entity_id, skill, damage + crit_damage, targets);
            }
        }

        /// <summary>
        /// Handler for skills of any class SkillProc does not list. Unlike the class handlers, it
        /// grants no AP, HP or MP (not even in the aggro pass) and posts no battle info. It also
        /// plays hit effects on immortal targets and looks up hit effects with skin 0.
        /// </summary>
        public static void OtherSkill(AnimationEventKind kind,
                                BaseEntity caster, SkillState skill, float stand_y, Rect skill_rect, EventData event_data) {
            float damage = 0.0f;
            float crit_damage = 0.0f;
            int core_count = 0;
            ExcelSheetData.SkillType core_type = ExcelSheetData.SkillType.kNone;
            bool cri = false;

            BeHitState condition_change = (BeHitState)event_data._condition_change;
            float distance = event_data._distance;
            float height = event_data._height;

            List<BaseEntity> targets = null;

            // 어그로 스킬이면 적 어그로 적용
            if (skill._skill_data.AggroType == ExcelSheetData.AggroType.kBuff && kind == AnimationEventKind.kCollision) {
                // Aggro pass: buff-aggro skills on collision, gated on at least one ally.
                Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kAlly, out targets);
                if (targets.Count > 0) {
                    // Halved weight: (attack + spell) * 0.5.
                    float formula_value = (caster.final_stat.GetFormula(FormulaType.kSumAttack) + caster.final_stat.GetFormula(FormulaType.kSumSpell)) * 0.5f;

                    Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kEnemy, out targets);
                    for (int i = 0; i < targets.Count; ++i) {
                        targets[i].SetAggro(caster.entity_id, skill._skill_data.AggroParam * formula_value);
                    }
                }

                // Cleared so branches that gather no hit targets deal no damage.
                targets = null;
            }

            // The skill ID selects one of the branches below.
            int ability_id = skill._skill_data.ID;

            // Several grouped IDs read base damage and collect targets whatever the event kind, so
            // for them a shooting event also deals damage. IDs with a kind check split into an
            // effect on shooting and damage otherwise.
            switch (ability_id) {
                // 경장공세/경장강타
                case 1050:
                // 경장공세/수직진공
                case 1051:
                // 경장공세/충천베기
                case 1053:
                // 경장연격
                case 1054:
                // 기사의 힘/모래폭풍
                case 1056:
                // 기사의 힘/검은수렁
                case 1057:
                // 영주님께/맹렬한 바람
                case 10020:
                // 영주님께/연옥의 시험
                case 10021:
                // 1회전/예측하는 강타
                case 10030:
                // 1회전/신속연격
                case 10031:
                    // 어퍼컷

                    // 와류베기

                    // 파워젬

                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    // Damage branch with no event-kind check.
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    break;
                // 2회전/화염의 기운
                case 10040:
                // 2회전/화염폭발
                case 10041:
                    // 폭염
                    if (kind == AnimationEventKind.kShooting) {
                        // Projectile effect on shooting; other kinds read base damage and collect
                        // hit targets.
                        Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kProjectile, skill
                        , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                    }

                    else {
                        // 기본 대미지 산출 옵션
                        SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                        // SpecialOptionType - None
                        Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    }
                    break;
                // 3회전/원형베기
                case 10050:
                // 3회전/삼연격
                case 10051:
                    // 회전베기
                    // 하강베기
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    // Same damage path as the groups above, again with no event-kind check.
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    break;
                // 4회전/분쇄의 힘
                case 10060:
                // 4회전/번개참격
                case 10061:
                    // 전신강타
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    // Reads base damage and collects targets on any event kind.
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    break;
                // 5회전/강타
                case 10070:
                // 5회전/연격
                case 10071:
                    // 환영베기
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    // Reads base damage and collects targets on any event kind.
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    break;
                // 6회전/젬스톤
                case 10080:
                // 6회전/풍극
                case 10081:
                    //  풍화참
                    if (kind == AnimationEventKind.kShooting) {
                        // Projectile effect on shooting, damage on other event kinds.
                        Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kProjectile, skill
                        , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                    }

                    else {
                        // 기본 대미지 산출 옵션
                        SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                        // SpecialOptionType - None
                        Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    }
                    break;
                // 7회전/파이어스톤
                case 10090:
                // 7회전/작열
                case 10091:
                case 10740:
                case 10741:
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    // Targets and base damage are gathered before the caster kills itself through
                    // self-destruction. The damage stage below still runs afterwards and reads the
                    // caster's stats and id.
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);

                    // 폭염 작열
                    caster.Die(BehaviorNodeType.kSelfDestruction, BeHitState.kBeHit, 0.0f, 0.0f, 0.0f, 0);
                    break;
                // Same self-destruct damage path as the group above, under its own label.
                case 10092:
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);

                    // 폭염 작열, 기간트 조각
                    caster.Die(BehaviorNodeType.kSelfDestruction, BeHitState.kBeHit, 0.0f, 0.0f, 0.0f, 0);
                    // After this break the damage stage runs against the collected targets, with
                    // the caster already dead.
                    break;
                // 바위 파편
                case 10110:
                    // Plain damage path: base values plus hit targets, on any event kind.
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    break;
                // 뼈의 파편, 썩은 나무의 조각, 고대의 조각, 흙수렁의 조각
                case 10120:
                case 10121:
                case 10122:
                case 10123:
                case 10124:
                case 10130:
                case 10131:
                case 10132:
                // 운명의섬광
                case 10133:
                    // Shared damage path for this group, on any event kind.
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    break;
                    // 귀호의 함정
                    // 혈흔(피구멍)
                case 10134: {
                    // 허상 다수 소환
                    Hub.game_world.GetEntities(EntityCategory.kMonster, out targets);
                    // Spawns monsters inside skill_rect while keeping the monster total near 20:
                    // create_count = clamp(20 - current monsters, 0, 5). For example, 17 monsters
                    // give 3, 12 give 8 clamped to 5, and 25 give -5 clamped to 0.
                    int create_count = 20;
                    create_count -= targets.Count;
                    // Cleared so the monster list is not treated as hit targets; this branch deals
                    // no damage.
                    targets = null;
                    // Caps spawns at five per event and stops negative counts when over 20
                    // monsters exist.
                    create_count = Mathf.Clamp(create_count, 0, 5);

                    // Half extents of skill_rect; each spawn point is the rect centre plus a
                    // random offset within them, so it lies inside the rect.
                    float scrap_half_height = skill_rect.height * 0.5f;
                    float scrap_half_width = skill_rect.width * 0.5f;
                    // Each spawn uses the first entry of the world's monster id and level lists.
                    for (int i = 0; i < create_count; ++i) {
                        // 움직일 수 있는 영역 스크랩에 생성
                        BaseEntity new_alter = Hub.game_world.CreateEntity(EntityCategory.kMonster, Hub.game_world.monster_ids[0],
                                                                                    Hub.game_world.monster_levels[0],
                                                                                    skill_rect.center + new Vector2(Random.Range(-scrap_half_width, scrap_half_width), Random.Range(-scrap_half_height, scrap_half_height)),
                                                                                    false, BehaviorNodeType.kDefaultMonster);

                        // A null result from CreateEntity skips this spawn.
                        if (new_alter != null) {
                            // Otherwise an Appear node is taken from the node manager, initialised
                            // with the new entity's behaviour tree and 3, and added to that tree.
                            BehaviorTree.Appear node = BehaviorNodeManager.GetNode(BehaviorNodeType.kAppear) as BehaviorTree.Appear;
                            node.Init(new_alter.behavior_tree, 3);
                            new_alter.behavior_tree.AddNode(node);
                        }
                    }
                    break;
                }
                //솔라 블레이드
                case 10141:
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    break;
                // 황천의 코인(무효 공격)
                case 10142:
                    // Collects targets without calling SpecialOption.GetValue, so CalculateDamage
                    // starts from zero damage, zero crit damage, core type kNone and core count 0.
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    // 무효 공격

                    // 황천의 코인(50% 무효)
                    if (targets != null && Hub.net_socket_client.is_connected) {

                    }
                    break;
                // 단편의 섬광
                case 10143:
                    // 운명의 조각 - 섬
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    break;
                // 단편의 섬광(공격 소환)
                case 10144:
                    // Normal effect on shooting regardless of skill shape; damage on other kinds.
                    if (kind == AnimationEventKind.kShooting) {
                        Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kNormal, skill
                            , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                    }

                    else {
                        // 기본 대미지 산출 옵션
                        SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                        // SpecialOptionType - None
                        Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    }
                    break;
                // 단편의 섬광(자여커)
                case 10145:
                    // Plain damage path on any event kind.
                    SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                    Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    break;
                // 단편의 섬광(투사체 소환)
                case 10146:
                    // Normal effect on shooting, damage otherwise.
                    if (kind == AnimationEventKind.kShooting) {
                        Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kNormal, skill
                            , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                    }

                    else {
                        // 기본 대미지 산출 옵션
                        SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                        // SpecialOptionType - None
                        Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    }
                    break;
                // These IDs do nothing here; targets stays null, so apart from the aggro pass only
                // the meta lookup runs.
                case 1052:
                case 1055:
                case 1058:
                case 1090:
                case 1091:
                case 1092:
                // 운명의 조각 - 저급 맘마몬 격파 및 정리
                case 10112:
                    // 운명의 섬광 - 찬 발판 추가 생성

                    // 황천의 약속 - 양쪽 발판 생성 횟수 제한
                // 황천의 약속 - 양쪽 발판 생성 횟수 제한
                case 10147:
                // 황천의 약속 - 체력 충족 조각 제거
                case 10148:
                // 운명의 조각 - 폭염
                case 70100:
                // 운명의 조각 - 낙마
                case 70300:
                // 운명의 조각 - 곤두박질
                case 70400:
                // 운명의 조각 - 귀호의 섬광
                case 70600:
                // 운명의 조각 - 낙관
                case 70700:
                    // Leaves targets null, so the damage stage is skipped.
                    break;
                // 폭염의 충신 - 장판 폭발
                case 10785: {
                    // 허상 다수 소환
                    Hub.game_world.GetEntities(EntityCategory.kMonster, out targets);
                    // Same summon logic as ID 10134: up to five monsters, keeping the total near
                    // 20.
                    int create_count = 20;
                    create_count -= targets.Count;
                    // Cleared so the counted monsters are not damaged.
                    targets = null;
                    create_count = Mathf.Clamp(create_count, 0, 5);

                    // Spawn offsets are bounded by half of the rect's width and height.
                    float scrap_half_height = skill_rect.height * 0.5f;
                    float scrap_half_width = skill_rect.width * 0.5f;

                    // Spawns use monster_ids[0] and monster_levels[0], at random points inside
                    // skill_rect.
                    for (int i = 0; i < create_count; ++i) {
                        // 움직일 수 있는 영역 스크랩에 생성
                        BaseEntity new_alter = Hub.game_world.CreateEntity(EntityCategory.kMonster, Hub.game_world.monster_ids[0],
                                                                                    Hub.game_world.monster_levels[0],
                                                                                    skill_rect.center + new Vector2(Random.Range(-scrap_half_width, scrap_half_width), Random.Range(-scrap_half_height, scrap_half_height)),
                                                                                    false, BehaviorNodeType.kDefaultMonster);

                        // Each spawned entity that is not null gets an Appear node initialised
                        // with its tree and 3.
                        if (new_alter != null) {
                            BehaviorTree.Appear node = BehaviorNodeManager.GetNode(BehaviorNodeType.kAppear) as BehaviorTree.Appear;
                            node.Init(new_alter.behavior_tree, 3);
                            new_alter.behavior_tree.AddNode(node);
                        }
                    }
                    break;
                }
                default:
                    // Unlisted IDs: the skill's shape decides the shooting effect, and other event
                    // kinds deal damage.
                    if (kind == AnimationEventKind.kShooting) {
                        // Projectile shape gives a projectile effect; other shapes give a normal
                        // effect.
                        if (skill._skill_data.SkillShape == ExcelSheetData.SkillShapeType.kProjectile) {
                            Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kProjectile, skill
                            , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                        }

                        else {
                            Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kNormal, skill
                                , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                        }
                    }

                    else {
                        // 기본 대미지 산출 옵션
                        SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                        // SpecialOptionType - None
                        Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    }
                    break;
            }
            // Uses skin 0 for every caster, where the class handlers pass caster.skin.
            ExcelSheetData.skill_animationData meta_info = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, 0);

            // Damage stage for every branch that left at least one target.
            if (targets != null && targets.Count > 0) {
                float ori_damage = damage;
                float ori_crit_damage = crit_damage;
                for (int i = 0; i < targets.Count; ++i) {
                    // Restored before each target because CalculateDamage changes the values by
                    // ref.
                    damage = ori_damage;
                    crit_damage = ori_crit_damage;
                    Calculater.CalculateDamage(caster, targets[i], core_type, core_count,
                        ref damage, ref crit_damage, ref cri);

                    // 대미지 전달
                    float direction = Calculater.CalculateDirection(caster, targets[i], skill_rect, event_data);

                    // Same Damage call as in the class handlers, with the shared knockback inputs.
                    targets[i].Damage(caster, damage, crit_damage, cri, condition_change, distance, height, direction, skill, event_data);

                    // 애니메이션 이펙트
                    if (cri == true) {
                        // No immortal check: every hit target gets the critical or normal effect
                        // at bone index 3.
                        Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.CriEffect, targets[i].bone_trans_array[3].position
                        , skill, direction, stand_y);
                    }

                    else {
                        // Non-critical hits use BehitEffectAni from the skin-0 meta row.
                        Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.BehitEffectAni, targets[i].bone_trans_array[3].position
                        , skill, direction, stand_y);
                    }
                }

                if (skill._hit_flag == false) {
                    // Only the hit option is gated by _hit_flag here; this handler has no AP, HP
                    // or MP reward.
                    caster.tracker_executer.SetHitOption(caster.entity_id, skill, damage + crit_damage, targets);

                    skill._hit_flag = true;
                }

                // Debuff tracking on every event that hits, using the last target's damage +
                // crit_damage.
                caster.tracker_executer.SetDebufOption(caster.entity_id, skill, damage + crit_damage, targets);
            }
        }

        /// <summary>
        /// Entry point for a skill animation event: it applies the skill's stat bonuses, dispatches
        /// by class, then removes the bonuses again.
        /// </summary>
        public static void SkillProc(AnimationEventKind kind,
                               BaseEntity caster, SkillState skill, float stand_y, Rect skill_rect, EventData event_data) {
            // 버프, 혹은 쏘는 스킬의 경우 차이를 모르곘다 힘의참격VS에르그카르트,
            for (int i = 0; i < skill._stat_type_list.Count; ++i) {
                // Each bonus pairs _stat_type_list[i] with _param_list[i], looping over the type
                // list's count. The bonuses go in before dispatch so the aggro, damage and reward
                // formulas read the boosted final_stat; a pair (X, 10) raises X by 10 for this
                // call only.
                caster.final_stat.Add(skill._stat_type_list[i], skill._param_list[i]);
            }

            // The dispatch key is the class column of the skill's data row, not the caster's own
            // class.
            switch (skill._skill_data.Class) {
                case ExcelSheetData.ClassType.kKnight:
                    KnightSkill(kind, caster, skill, stand_y, skill_rect, event_data);
                    break;
                case ExcelSheetData.ClassType.kFighter:
                    FighterSkill(kind, caster, skill, stand_y, skill_rect, event_data);
                    break;
                case ExcelSheetData.ClassType.kSorceress:
                    SorceressSkill(kind, caster, skill, stand_y, skill_rect, event_data);
                    break;
                case ExcelSheetData.ClassType.kAssassin:
                    AssassinSkill(kind, caster, skill, stand_y, skill_rect, event_data);
                    break;
                case ExcelSheetData.ClassType.kSwordman:
                    SwordmanSkill(kind, caster, skill, stand_y, skill_rect, event_data);
                    break;
                case ExcelSheetData.ClassType.kGunner:
                    GunnerSkill(kind, caster, skill, stand_y, skill_rect, event_data);
                    break;
                default:
                    // Any class not matched above falls through to OtherSkill.
                    OtherSkill(kind, caster, skill, stand_y, skill_rect, event_data);
                    break;
            }

            for (int i = 0; i < skill._stat_type_list.Count; ++i) {
                // Removes the same pairs with Del, undoing the Add above so the bonuses last only
                // for this event.
                caster.final_stat.Del(skill._stat_type_list[i], skill._param_list[i]);
            }
        }

        /// <summary>
        /// Sorceress handler, with the same pipeline as AssassinSkill and the same unhalved aggro
        /// weight. It adds skill-ID branching for the shooting effect.
        /// </summary>
        public static void SorceressSkill(AnimationEventKind kind,
                                   BaseEntity caster, SkillState skill, float stand_y, Rect skill_rect, EventData event_data) {
            float damage = 0.0f;
            float crit_damage = 0.0f;
            int core_count = 0;
            ExcelSheetData.SkillType core_type = ExcelSheetData.SkillType.kNone;
            bool cri = false;

            // Knockback state, distance and height come from the event and are shared by every
            // target.
            BeHitState condition_change = (BeHitState)event_data._condition_change;
            float distance = event_data._distance;
            float height = event_data._height;

            List<BaseEntity> targets = null;

            // 어그로 스킬이면 적 어그로 적용
            if (skill._skill_data.AggroType == ExcelSheetData.AggroType.kBuff && kind == AnimationEventKind.kCollision) {
                Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kAlly, out targets);
                if (targets.Count > 0) {
                    // Full weight: attack 100 and spell 60 give 160, so an AggroParam of 2 adds
                    // 320 aggro per enemy.
                    float formula_value = caster.final_stat.GetFormula(FormulaType.kSumAttack) + caster.final_stat.GetFormula(FormulaType.kSumSpell);

                    Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kEnemy, out targets);
                    for (int i = 0; i < targets.Count; ++i) {
                        targets[i].SetAggro(caster.entity_id, skill._skill_data.AggroParam * formula_value);
                    }

                    if (caster.category == EntityCategory.kHero) {
                        // Heroes gain HitSucessPoint + SpRegen AP for the aggro pass.
                        caster.PlusApGage(skill._skill_data.HitSucessPoint + caster.final_stat.Get(StatType.kSpRegen));
                    }
                }

                targets = null;
            }

            int ability_id = skill._skill_data.ID;

            // IDs 190 to 193 spawn a projectile effect on shooting whatever their shape; other
            // kinds deal damage.
            switch (ability_id) {
                // 화염구술/백옥 신수
                case 190:
                // 화염구술/무구의 성문
                case 191:
                // 화염구술/존재자의 집행카드
                case 192:
                // 화염구술/비전의 집행자
                case 193:
                    // Projectile effect at the rect centre, with its height relative to the
                    // caster.
                    if (kind == AnimationEventKind.kShooting) {
                        Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kProjectile, skill
                                                                    , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                    }

                    else {
                        // 기본 대미지 산출 옵션
                        SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                        // SpecialOptionType - None
                        Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    }
                    break;
                // Other sorceress IDs: the skill's shape decides the shooting effect.
                default:
                    if (kind == AnimationEventKind.kShooting) {
                        // In this branch a projectile-shaped skill spawns a zone effect, not a
                        // projectile effect; any other shape spawns a normal effect.
                        if (skill._skill_data.SkillShape == ExcelSheetData.SkillShapeType.kProjectile) {
                            Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kZone, skill
                            , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                        }

                        else {
                            // Normal effect for skills whose shape is not projectile.
                            Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kNormal, skill
                                , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
                        }
                    }

                    else {
                        // 기본 대미지 산출 옵션
                        SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                        // SpecialOptionType - None
                        Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
                    }
                    break;
            }
            // Hit-effect lookup by skill ID and caster skin.
            ExcelSheetData.skill_animationData meta_info = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, caster.skin);

            if (targets != null && targets.Count > 0) {
                float ori_damage = damage;
                float ori_crit_damage = crit_damage;
                // Each target starts from the saved base damage values.
                for (int i = 0; i < targets.Count; ++i) {
                    damage = ori_damage;
                    crit_damage = ori_crit_damage;
                    Calculater.CalculateDamage(caster, targets[i], core_type, core_count,
                        ref damage, ref crit_damage, ref cri);

                    // 대미지 전달
                    float direction = Calculater.CalculateDirection(caster, targets[i], skill_rect, event_data);

                    // Per-target damage with its own direction and crit result.
                    targets[i].Damage(caster, damage, crit_damage, cri, condition_change, distance, height, direction, skill, event_data);

                    // 애니메이션 이펙트
                    if (!targets[i].is_immortal) {
                        // No effect on immortal targets; otherwise the crit flag picks the effect
                        // at bone index 3.
                        if (cri == true) {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.CriEffect, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }

                        else {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.BehitEffectAni, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }
                    }

                    // 대미지 정보창
                    if (caster.category == EntityCategory.kHero) {
                        Hub.game_world.GetIngameBattleInfo(skill._skill_slot, skill._skill_data.ID, cri, damage, crit_damage);
                    }
                }

                // First-hit rewards, guarded by the SkillState's flag.
                if (skill._hit_flag == false) {
                    if (caster.category == EntityCategory.kHero && skill._skill_data.AggroType != ExcelSheetData.AggroType.kBuff) {
                        // AP example: (10 + 2 + 3) * (1 + 0.2) = 18; heroes only, and not for
                        // buff-aggro skills.
                        caster.PlusApGage((skill._skill_data.HitSucessPoint + skill._sp_regen + caster.final_stat.Get(StatType.kSpRegen)) * (1.0f + caster.final_stat.Get(StatType.kSpRegenRate)));

                        if (skill._skill_data.SkillType == ExcelSheetData.SkillType.kNormal) {
                            caster.PlusHp(caster.final_stat.Get(StatType.kHPRegenHit));
                            caster.PlusMp(caster.final_stat.Get(StatType.kMPRegenHit));
                        }
                    }
                    // Passes the final target's damage + crit_damage with the whole list.
                    caster.tracker_executer.SetHitOption(caster.entity_id, skill, damage + crit_damage, targets);

                    skill._hit_flag = true;
                }

                // Debuff tracking on every hitting event.
                caster.tracker_executer.SetDebufOption(caster.entity_id, skill, damage + crit_damage, targets);
            }
        }

        /// <summary>
        /// Swordman handler, with the same pipeline as FighterSkill: a halved aggro weight, a
        /// normal effect on shooting, and damage on every other event kind.
        /// </summary>
        public static void SwordmanSkill(AnimationEventKind kind,
                                   BaseEntity caster, SkillState skill, float stand_y, Rect skill_rect, EventData event_data) {
            float damage = 0.0f;
            float crit_damage = 0.0f;
            int core_count = 0;
            ExcelSheetData.SkillType core_type = ExcelSheetData.SkillType.kNone;
            bool cri = false;

            BeHitState condition_change = (BeHitState)event_data._condition_change;
            float distance = event_data._distance;
            float height = event_data._height;

            List<BaseEntity> targets = null;

            // 어그로 스킬이면 적 어그로 적용
            if (skill._skill_data.AggroType == ExcelSheetData.AggroType.kBuff && kind == AnimationEventKind.kCollision) {
                Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kAlly, out targets);
                if (targets.Count > 0) {
                    // Halved weight: (100 + 60) * 0.5 = 80 before AggroParam.
                    float formula_value = (caster.final_stat.GetFormula(FormulaType.kSumAttack) + caster.final_stat.GetFormula(FormulaType.kSumSpell)) * 0.5f;

                    Hub.game_world.GetTargetEntities(caster.entity_id, ExcelSheetData.TargetType.kEnemy, out targets);
                    for (int i = 0; i < targets.Count; ++i) {
                        targets[i].SetAggro(caster.entity_id, skill._skill_data.AggroParam * formula_value);
                    }

                    if (caster.category == EntityCategory.kHero) {
                        caster.PlusApGage(skill._skill_data.HitSucessPoint + caster.final_stat.Get(StatType.kSpRegen));
                    }
                }

                targets = null;
            }

            int ability_id = skill._skill_data.ID;

            // No per-skill branching: shooting only spawns a normal effect and leaves targets
            // null.
            if (kind == AnimationEventKind.kShooting) {
                Hub.single_effect_mgr.PlaySingleEffect(SingleEffectType.kNormal, skill
                    , caster.entity_id, skill_rect.center, skill_rect.center.y - caster.position.y);
            }

            else {
                // 기본 대미지 산출 옵션
                SpecialOption.GetValue(skill, caster.final_stat, ref damage, ref crit_damage, ref core_count, ref core_type);
                // SpecialOptionType - None
                Hub.game_world.GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, skill_rect, out targets);
            }
            // Lookup by skill ID and caster skin, done even when nothing was hit.
            ExcelSheetData.skill_animationData meta_info = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, caster.skin);

            if (targets != null && targets.Count > 0) {
                float ori_damage = damage;
                float ori_crit_damage = crit_damage;
                for (int i = 0; i < targets.Count; ++i) {
                    // Restores the base values so each target's result is independent of the one
                    // before.
                    damage = ori_damage;
                    crit_damage = ori_crit_damage;
                    Calculater.CalculateDamage(caster, targets[i], core_type, core_count,
                        ref damage, ref crit_damage, ref cri);

                    // 대미지 전달
                    float direction = Calculater.CalculateDirection(caster, targets[i], skill_rect, event_data);

                    // Damage is delivered before the immortal check below.
                    targets[i].Damage(caster, damage, crit_damage, cri, condition_change, distance, height, direction, skill, event_data);

                    // 애니메이션 이펙트
                    if (!targets[i].is_immortal) {
                        // Critical hits play CriEffect, others BehitEffectAni, for non-immortal
                        // targets only.
                        if (cri == true) {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.CriEffect, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }

                        else {
                            Hub.animation_event_mgr.PlayAnimationSingleEvent(targets[i].entity_id, meta_info.BehitEffectAni, targets[i].bone_trans_array[3].position
                            , skill, direction, stand_y);
                        }
                    }

                    // 대미지 정보창
                    if (caster.category == EntityCategory.kHero) {
                        Hub.game_world.GetIngameBattleInfo(skill._skill_slot, skill._skill_data.ID, cri, damage, crit_damage);
                    }
                }

                // Skipped while the flag set by an earlier hitting event remains.
                if (skill._hit_flag == false) {
                    if (caster.category == EntityCategory.kHero && skill._skill_data.AggroType != ExcelSheetData.AggroType.kBuff) {
                        // Same AP reward formula as the other class handlers, for heroes with
                        // non-buff-aggro skills.
                        caster.PlusApGage((skill._skill_data.HitSucessPoint + skill._sp_regen + caster.final_stat.Get(StatType.kSpRegen)) * (1.0f + caster.final_stat.Get(StatType.kSpRegenRate)));

                        if (skill._skill_data.SkillType == ExcelSheetData.SkillType.kNormal) {
                            caster.PlusHp(caster.final_stat.Get(StatType.kHPRegenHit));
                            caster.PlusMp(caster.final_stat.Get(StatType.kMPRegenHit));
                        }
                    }
                    // Hit option with the last target's damage + crit_damage.
                    caster.tracker_executer.SetHitOption(caster.entity_id, skill, damage + crit_damage, targets);

                    skill._hit_flag = true;
                }

                // Debuff tracking runs on every event with at least one hit target.
                caster.tracker_executer.SetDebufOption(caster.entity_id, skill, damage + crit_damage, targets);
            }
        }
    }
}
