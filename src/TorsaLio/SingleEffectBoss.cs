/*
 * Runs boss gimmick effects. Init takes the boss (_entity_id) and a marked target (_target_id),
 * copies the boss's stats and position, shows a HUD mark on the target, spawns the skill's
 * projectile effects as looping children of data._transform, and keeps the first event's
 * collision. Proc moves data._transform onto the target each frame and counts the mark time down.
 * When it runs out, Proc calls the boss's OnMonorithFreeEvent and ends the effect. The switch on
 * data._index decides what happens on that last frame (bomb damage, lightning strike or fallback
 * skill, extermination effect) or on frames before it (recovery once per second, shield). Exit
 * destroys every child effect.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TorsaLio
{
    /// <summary>
    /// Gimmick kinds stored in SingleData._index and matched by the switch in SingleGimmick.Proc.
    /// </summary>
    public class GimmickKind
    {
        public const int kBomb = 1;              // ボム
        public const int kExtermination = 2;     // 絶滅
        public const int kEyes = 3;              // 視線
        public const int kLightningRod = 4;      // 落雷
        public const int kRecovery = 5;          // 再生
        public const int kShield = 6;            // 防壁
    };

    public class SingleGimmick : SingleBase
    {
        /// <summary>
        /// When the boss is not found nothing is set up, and the first Proc call ends the effect
        /// because the entity lookup fails.
        /// </summary>
        public override void Init(SingleData data)
        {
            BaseEntity boss_entity = Hub.game_world.FindEntity(data._entity_id);
            BaseEntity target_entity = Hub.game_world.FindEntity(data._target_id);
            if (boss_entity != null)
            {
                // data._skill must be set before Init; its skill data supplies the id used for
                // every later lookup.
                data._skill_id = data._skill._skill_data.ID;
                // The boss skeleton's y scale becomes the scale passed to every spawned effect.
                data._scale = boss_entity.skeleton_obj.transform.localScale.y;
                data._process_timer = data._skill._skill_data.ObjectTime;
                // The first recovery tick comes one second after start.
                data._per_second = 1.0f;
                data._entity_category = boss_entity.category;
                // A snapshot of the boss stats at start; damage later uses this copy, not the live
                // stats.
                data._stat.CopyFrom(boss_entity.final_stat);
                data._position = boss_entity.position;
                ExcelSheetData.monster_monorithData monster_monorith_data = Hub.data_mgr.GetMonsterMonorithData(boss_entity.data_id);
                // The animation row is looked up by skill id and boss skin; its
                // ProjectileEffectAni names the event set spawned below.
                ExcelSheetData.skill_animationData skill_data = Hub.data_mgr.GetSkillAnimationData(data._skill_id, boss_entity.skin);
                AnimationEventData animation_event_data = AnimationEventManager.instance.GetAnimationEventData(skill_data.ProjectileEffectAni);


                if (target_entity != null)
                {
                    // The HUD mark is shown only when the target exists.
                    Hub.in_game_hud.PlayGimmick(data._target_id, data._index, monster_monorith_data.MarkTime);
                }

                // MarkTime is the countdown Proc uses for the end of the gimmick.
                data._process_timer = monster_monorith_data.MarkTime;
                if (animation_event_data != null)
                {
                    for (int i = 0; i < animation_event_data._effect_data_list.Count; ++i)
                    {
                        EffectData effect_data = animation_event_data._effect_data_list[i];
                        GameObject effect_object = AnimationEventManager.instance.GetEffectObject(effect_data._name);
                        EffectObject effect = effect_object.GetComponent<EffectObject>();
                        // Effects are placed for the target's entity id with no base position and
                        // no linked event, so they never chain a follow-up event.
                        effect.InitEffectObject(null, effect_data, data._target_id,
                            data._dir, data._scale, 1.0f, 1.0f, Vector3.zero);
                        // With worldPositionStays false, the position just computed is reused as
                        // an offset from data._transform, which Proc keeps on the target.
                        effect_object.transform.SetParent(data._transform, false);
                        data._skeleton_animation = effect_object.GetComponent<Spine.Unity.SkeletonAnimation>();
                        // Each effect must carry a SkeletonAnimation. Loop is forced on before
                        // Play, so the effect does not time out unless its EffectData duration is
                        // positive, and it lasts until Exit; data._skeleton_animation ends up
                        // pointing at the last effect spawned.
                        data._skeleton_animation.GetComponent<Spine.Unity.SkeletonAnimation>().loop = true;
                        effect.Play();
                    }

                    if (animation_event_data._event_data_list.Count > 0)
                    {
                        // Only the first event is used. A collision is kept only for a collision
                        // event, so when _collision is non-null _event_data is non-null too, which
                        // the damage code depends on.
                        data._event_data = animation_event_data._event_data_list[0];
                        if (data._event_data._event_kind == AnimationEventKind.kCollision)
                        {
                            data._collision = data._event_data._collision;
                        }
                    }
                }
            }
        }

        public override bool Proc(SingleData data, float delta_time)
        {
            bool is_continue = true;
            BaseEntity entity;
            BaseEntity target;

            // The mark countdown and the once-per-second recovery timer run side by side.
            data._process_timer -= delta_time;
            data._per_second -= delta_time;

            entity = Hub.game_world.FindEntity(data._entity_id);
            target = Hub.game_world.FindEntity(data._target_id);

            // Losing either the boss or the target ends the gimmick at once, without
            // OnMonorithFreeEvent; Exit still cleans up the child effects.
            if (entity == null || target == null)
            {
                return false;
            }

            ExcelSheetData.monster_monorithData monster_monorith_data = Hub.data_mgr.GetMonsterMonorithData(entity.data_id);


            if(target!=null)
            {
                // z copies y, the same depth-from-y rule the effect start methods use.
                data._transform.position = new Vector3(target.position.x,
                    target.position.y,
                    target.position.y);
            }

            // On expiry the boss gets OnMonorithFreeEvent with the mark type, and the switch below
            // still runs once for this final frame before false is returned.
            if (data._process_timer <= 0.0f)
            {
                entity.OnMonorithFreeEvent(monster_monorith_data.MarkType);
                is_continue = false;
            }

            switch (data._index)
            {
                case GimmickKind.kBomb:
                    {
                        // The bomb acts only on the final frame.
                        if (is_continue == false)
                        {
                            List<BaseEntity> entities = null;

                            // コリジョンが存在している場合
                            if (data._collision != null)
                            {
                                // The hit rectangle is the collision placed at the current,
                                // target-following position.
                                Rect rect = data._collision.GetRect(data._transform.position, 1.0f);
                                // 当たっている敵を配列を取得
                                Hub.game_world.GetProjectileHittingEnemies(entity, data._skill, rect, entity.position.y, out entities);

                                ExcelSheetData.skill_animationData skill_data = Hub.data_mgr.GetSkillAnimationData(data._skill_id, entity.skin);

                                // ヒット演出
                                Hub.animation_event_mgr.PlayAnimationSingleEvent(data._entity_id, skill_data.ActionEffect, data._transform.position, data._skill, data._dir, entity.position.y);

                                // 自分の身体からはダメージを与えない
                                if (target != null && entities != null && entities.Contains(target))
                                    entities.Remove(target);

                                // 配列がある場合
                                if (entities != null)
                                {
                                    float power = 0.0f;
                                    float magic = 0.0f;
                                    int add_atk = 0;
                                    ExcelSheetData.SkillType skill_type = ExcelSheetData.SkillType.kNone;
                                    SpecialOption.GetValue(data._skill, data._stat, ref power, ref magic, ref add_atk, ref skill_type);

                                    // CalculateDamage changes power and magic by ref, so each
                                    // victim starts again from these base values.
                                    float copy_power = power;
                                    float copy_magic = magic;
                                    bool is_critical = false;
                                    
                                    for (int i = 0; i < entities.Count; i++)
                                    {
                                        power = copy_power;
                                        magic = copy_magic;
                                        Calculater.CalculateDamage(entity, entities[i], skill_type, add_atk, ref power, ref magic, ref is_critical);
                                        
                                        // ダメージ。
                                        float direction = Calculater.CalculateDirection(data._transform.position, data._dir, entities[i], rect, data._event_data);
                                        // The hit state, knock distance, height and direction all
                                        // come from the first event.
                                        entities[i].Damage(entity, power, magic, is_critical, (BeHitState)data._event_data._condition_change, data._event_data._distance, data._event_data._height, direction, null, null);

                                        // ダメージ演出。
                                        string effect = (is_critical) ? skill_data.CriEffect : skill_data.BehitEffectAni;

                                        // The hit or critical effect plays at the victim's bone
                                        // slot 3, facing opposite data._dir.
                                        Hub.animation_event_mgr.PlayAnimationSingleEvent(sender_entity_id: entities[i].entity_id, animation_event_name: effect, pos: entities[i].bone_trans_array[3].position, skill: data._skill, dir: data._dir * -1, stand_y: data._stand_y);
                                    }
                                }
                            }
                        }
                    }
                    break;

                case GimmickKind.kExtermination:
                    // Extermination only plays the action effect at the final position; any damage
                    // lies outside this method.
                    if (is_continue == false)
                    {
                        ExcelSheetData.skill_animationData skill_data = Hub.data_mgr.GetSkillAnimationData(data._skill_id, entity.skin);
                        Hub.animation_event_mgr.PlayAnimationSingleEvent(data._entity_id, skill_data.ActionEffect, data._transform.position, data._skill, data._dir, data._stand_y);
                    }
                    break;

                case GimmickKind.kLightningRod:
                    if (is_continue == false)
                    {
                        List<BaseEntity> entities = null;

                        if (data._collision != null)
                        {
                            Rect rect = data._collision.GetRect(data._transform.position, 1.0f);
                            Hub.game_world.GetProjectileHittingEnemies(entity, data._skill, rect, entity.position.y, out entities);

                            ExcelSheetData.skill_animationData skill_data = Hub.data_mgr.GetSkillAnimationData(data._skill_id, entity.skin);

                            // 当たっていなかったら通常状態。
                            if (entities == null || (entities != null && entities.Count == 0))
                            {
                                entity.SetActiveSkill(null);
                                for (int i = 0; i < entity.skills.Length; ++i)
                                {
                                    if (entity.skills[i] != null &&
                                        entity.skills[i]._skill_data != null &&
                                        entity.skills[i]._skill_data.ID == monster_monorith_data.SkillIndex[1])
                                    {
                                        entity.SetActiveSkill(entity.skills[i]);
                                        break;
                                    }
                                }

                                if (entity.activated_skill == null)
                                {
                                    return false;
                                }
                            }
                            else
                            {

                                float power = 0.0f;
                                float magic = 0.0f;
                                int add_atk = 0;
                                ExcelSheetData.SkillType skill_type = ExcelSheetData.SkillType.kNone;
                                SpecialOption.GetValue(data._skill, data._stat, ref power, ref magic, ref add_atk, ref skill_type);

                                float copy_power = power;
                                float copy_magic = magic;
                                bool is_critical = false;

                                // Each hit enemy plays the action effect at the strike position
                                // again, then takes damage computed from the same base power and
                                // magic.
                                for (int i = 0; i < entities.Count; i++)
                                {
                                    // 攻撃演出。
                                    Hub.animation_event_mgr.PlayAnimationSingleEvent(data._entity_id, skill_data.ActionEffect, data._transform.position, data._skill, data._dir, entity.position.y);

                                    power = copy_power;
                                    magic = copy_magic;
                                    Calculater.CalculateDamage(entity, entities[i], skill_type, add_atk, ref power, ref magic, ref is_critical);

                                    // ダメージ。
                                    float direction = Calculater.CalculateDirection(data._transform.position, data._dir, entities[i], rect, data._event_data);
                                    entities[i].Damage(entity, power, magic, is_critical, (BeHitState)data._event_data._condition_change, data._event_data._distance, data._event_data._height, direction, null, null);

                                    // ダメージ演出。
                                    string effect = (is_critical) ? skill_data.CriEffect : skill_data.BehitEffectAni;
                                    Hub.animation_event_mgr.PlayAnimationSingleEvent(entities[i].entity_id, effect, entities[i].bone_trans_array[3].position,
                                        data._skill, data._dir * -1.0f, data._stand_y);

                                }
                            }
                        }
                    }
                    break;

                case GimmickKind.kRecovery:
                    // Gated once per second. Adding 1 keeps the leftover: -0.02 becomes 0.98, so
                    // the next tick comes about a second later with no drift.
                    if (data._per_second <= 0.0f)
                    {
                        data._per_second++;
                        // Each option id on the skill is handled on its own; ids with no option
                        // row are skipped.
                        for (int i = 0; i < data._skill._skill_data.OptionID.Length; i++)
                        {
                            ExcelSheetData.option_listData option_data = Hub.data_mgr.GetOptionListData(data._skill._skill_data.OptionID[i]);
                            if (option_data != null)
                            {
                                List<BaseEntity> entities = null;

                                Hub.game_world.GetGimmicTarget(data._entity_id, option_data.TargetType, out entities);

                                for (int j = 0; j < entities.Count; ++j)
                                {
                                    BaseEntity base_entity = entities[j];

                                    if (base_entity != null && base_entity.is_death == false)
                                    {
                                        Vector2 center = base_entity.GetRootBonePosition();
                                        Vector2 size = base_entity.damage_area;
                                        // damage_area holds half extents around the root bone.
                                        // Example: center (5,2) and size (1,0.5) give x from 4 to
                                        // 6 and y from 1.5 to 2.5.
                                        Rect damage_area = new Rect(
                                            center.x - size.x,
                                            center.y - size.y,
                                        size.x * 2.0f, size.y * 2.0f);

                                        // The heal area is the collision at the boss position
                                        // taken in Init, not the target-following transform; it
                                        // needs a collision event.
                                        if (data._collision.GetRect(data._position, 1.0f).Overlaps(damage_area))
                                        {
                                            // ゼロ以外はオプション
                                            TrackerLine option_tracker;
                                            StatType option_stat_type;
                                            float option_stat_change;
                                            float option_stat_time;

                                            SpecialOption.GetOptionType(0, base_entity.final_stat, data._skill._skill_data.OptionID[i],
                                                out option_tracker, out option_stat_type, out option_stat_change, out option_stat_time);

                                            // オプションチェック
                                            if (option_stat_type == StatType.kHpRegen)
                                            {
                                                Hub.in_game_hud.PlayHealNum(base_entity.entity_id, (int)option_data.OptionTypeParam[0]);
                                                base_entity.PlusHp((int)option_data.OptionTypeParam[0]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;

                case GimmickKind.kShield:
                    // Unlike recovery, the shield has no one-second gate: each Proc call adds
                    // option_stat_change to add_stat again for every living target that overlaps.
                    for (int i = 0; i < data._skill._skill_data.OptionID.Length; i++)
                    {
                        ExcelSheetData.option_listData option_data = Hub.data_mgr.GetOptionListData(data._skill._skill_data.OptionID[i]);
                        if (option_data != null)
                        {
                            List<BaseEntity> entities = null;

                            Hub.game_world.GetGimmicTarget(data._entity_id, option_data.TargetType, out entities);

                            for (int j = 0; j < entities.Count; ++j)
                            {
                                BaseEntity base_entity = entities[j];

                                if (base_entity != null && base_entity.is_death == false)
                                {
                                    Vector2 center = base_entity.GetRootBonePosition();
                                    Vector2 size = base_entity.damage_area;
                                    Rect damage_area = new Rect(
                                        center.x - size.x,
                                        center.y - size.y,
                                        size.x * 2.0f, size.y * 2.0f);

                                    if (data._collision.GetRect(data._position, 1.0f).Overlaps(damage_area))
                                    {
                                        // ゼロ以外はオプション
                                        TrackerLine option_tracker;
                                        StatType option_stat_type;
                                        float option_stat_change;
                                        float option_stat_time;

                                        SpecialOption.GetOptionType(0, base_entity.final_stat, data._skill._skill_data.OptionID[i],
                                            out option_tracker, out option_stat_type, out option_stat_change, out option_stat_time);

                                        // オプションチェック
                                        if (option_stat_type != StatType.kNone)
                                        {
                                            base_entity.add_stat.Add(option_stat_type, option_stat_change);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
            // True while the mark time remains; the lightning fallback can return false earlier.
            return is_continue;
        }


        public override void Exit(SingleData data)
        {
            // Always takes child 0, so the loop ends only because each Destroy call moves that
            // child out from under data._transform.
            while (data._transform.childCount > 0)
            {
                data._transform.GetChild(0).GetComponent<EffectObject>().Destroy();
            }
        }
    }
}
