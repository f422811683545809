/*
 * Shared game constants: effect, sound and skill names, layer names with their indices, movement
 * and slot tuning values, and integer result codes. Values holds three static arrays of five
 * floats each.
 */
using UnityEngine;

namespace TorsaLio
{
    public class Const
    {
        public const string kDust = "ef_dust_0";
        /// <summary>
        /// Each layer name pairs with the index constant of the same layer below, so changing one
        /// means checking the other.
        /// </summary>
        public const string kBossLayer = "Boss";
        public const string kWallLayer = "Wall";
        public const string kFenceLayer = "Fence";
        public const int kDefaultLayer = 0;
        public const int kBossLayerIndex = 10;
        public const int kFenceLayerIndex = 9;
        public const int kWallLayerIndex = 8;
        public const int kBoosterCount = 4;
        public const int kSkyAltarStage = 30;
        public const int kBossStageIndex = 8;
        public const float kRegenTimeSec = 1;
        public const float kWalkSpeedRate = 0.5f;
        public const float kChaseSpeedRate = 1.2f;
        public const int kMaxRatio = 10000;
        public const float kDefaultRecognizeRange = 50;
        public const int kTreasureID = 50010;
        public const int kTreasureLevel = 1001;
        public const int kPetLevel = 1001;
        public const int kSkillSlotNum = 10;
        /// <summary>
        /// kSuperSkillSlotIndex through kDefaultSkillSlotIndex (4 to 7) all fall inside
        /// kSkillSlotNum (10) slots.
        /// </summary>
        public const int kSuperSkillSlotIndex = 4;
        public const int kBossSkillSlotIndex = 5;
        public const int kShiftSlotIndex = 6;
        public const int kDefaultSkillSlotIndex = 7;
        public const int kDefaultSkillMaxCount = 6;
        public const int kWheelWindID = 603;
        public const float kShadowTimer = 0.5f;
        public const float kComboAbleTiem = 5;
        public const int kMaxStage = 9;
        public const float kPerSecound = 1;
        public const int kMaxNetMonster = 8;
        public const int kMaxAppearMonsterCount = 20;

        public const int kMaxGlobalSwitchCount = 50;
        public const int kBossSkillOptionType = 3110;


        /// <summary>
        /// kLose shares 0 with kFalse and kWin shares 1 with kTrue, so comparisons cannot tell
        /// those pairs apart. kRunning (-1) is distinct from both.
        /// </summary>
        public const int kFalse = 0;
        public const int kTrue = 1;
        public const int kRunning = -1;
        public const int kLose = 0;
        public const int kWin = 1;
        public const int kAttributeAttack = 0;
        public const int kAttributeSpell = 1;
        public const float kArenaTimeLimited = 100.0f;

        public const string kChallengeMapSound = "10020_bgm_stage_selection";

        public const string kSkillCancel = "skill_cancel";
        
    }

    public class Values
    {
        /// <summary>
        /// The three arrays are public static and not readonly, so any code can change their
        /// entries at runtime. Each has five entries, and the same index is read across all three.
        /// </summary>
        public static float[] _behit_height = new float[] { 1, 1, 0.8f, 0, 0 };
        public static float[] _behit_distance = new float[] { 1, 1, 0.6f, 0, 0 };
        public static float[] _behit_duration = new float[] { 1, 1, 0.8f, 1, 0 };
    }
}
