/*
 * Holds one row of stage reward settings as public fields, filled by one of eight constructors
 * that each take a different sheet row type: four story reward types and four abyssbreak reward
 * types. Each constructor copies plain values by assignment and copies arrays element by element
 * into arrays that this class creates in its field initializers. The instance's arrays therefore
 * have fixed lengths that do not depend on the source. The four story constructors fill the same
 * set of fields, while the four abyssbreak constructors fill a smaller set and leave the rest at
 * their defaults. No constructor checks ranges or keeps any state beyond the copied values.
 */
using UnityEngine;

namespace TorsaLio
{
    /// <summary>
    /// Every field is public and writable, so any code holding an instance can change values after
    /// construction. The constructors are the only logic in the class.
    /// </summary>
    public class stage_story_stage_reward_difficulty_level_data
    {
        /// <summary>
        /// ID is copied directly from the row, and nothing here compares it with IDs of instances
        /// built from other row types.
        /// </summary>
        public int ID;
        public int RewardBoxNum;
        public int DropLevel;
        public int DropLevelMax;
        public int OptionCode;
        public int OptionMin;
        public int OptionMax;
        public int SetOption;
        public int EquipChance;
        public int RareChance;
        public int PetChance;
        public int EtcChance;
        public int MoneyChance;
        /// <summary>
        /// RewardInfoType, RewardInfoID and RewardInfoGrade each hold three entries and are copied
        /// at matching indexes. Entry j of the three arrays therefore comes from entry j of the
        /// same three source arrays.
        /// </summary>
        public ExcelSheetData.RewardType[] RewardInfoType = new ExcelSheetData.RewardType[3];
        public int[] RewardInfoID = new int[3];
        public ExcelSheetData.ItemGradeType[] RewardInfoGrade = new ExcelSheetData.ItemGradeType[3];
        /// <summary>
        /// ClearRewardType, ClearRewardID, ClearRewardGrade and ClearRewardValue are single values
        /// rather than three-slot arrays like RewardInfo. Every constructor copies them by plain
        /// assignment.
        /// </summary>
        public ExcelSheetData.RewardType ClearRewardType;
        public int ClearRewardID;
        public ExcelSheetData.ItemGradeType ClearRewardGrade;
        public int ClearRewardValue;
        public int EquipCodeMin;
        public int EquipCodeMax;
        public string EquipParts;
        /// <summary>
        /// EquipGrade, RareGrade and PetGrade each have six slots, and a constructor reads exactly
        /// six entries from the matching source array. A shorter source array throws
        /// IndexOutOfRangeException, and entries past the sixth are ignored.
        /// </summary>
        public int[] EquipGrade = new int[6];
        public int RareCodeMin;
        public int RareCodeMax;
        public string RareParts;
        public int[] RareGrade = new int[6];
        public int PetCodeMin;
        public int PetCodeMax;
        public string PetAttribute;
        public int[] PetGrade = new int[6];
        public int MoneyID;
        public int MoneyMin;
        public int MoneyMax;
        /// <summary>
        /// RewardID, MinNum, MaxNum and RewardChance all have a length of five and are filled index
        /// by index. Entry j of each stays aligned with entry j of the others, exactly as in the
        /// source.
        /// </summary>
        public int[] RewardID = new int[5];
        public int[] MinNum = new int[5];
        public int[] MaxNum = new int[5];
        public int[] RewardChance = new int[5];
        /// <summary>
        /// ClearTime has four slots, while ClearExp and ClearGold have five. The copy loops take
        /// their bounds from these lengths, so changing an initializer here changes how many source
        /// entries every constructor reads.
        /// </summary>
        public int[] ClearTime = new int[4];
        public int[] ClearExp = new int[5];
        public int[] ClearGold = new int[5];
        /// <summary>
        /// Pstone is filled only by the story constructors. The abyssbreak constructors never
        /// assign it, so it stays 0 for them.
        /// </summary>
        public int Pstone;

        /// <summary>
        /// Copies a story reward row. The field initializers have already created every array
        /// before this body runs, so each loop writes into a new array owned by this instance.
        /// Later writes to the source arrays do not reach this object, and writes here do not reach
        /// the source.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data(ExcelSheetData.stage_story_rewardData data)
        {
            ID = data.ID;
            RewardBoxNum = data.RewardBoxNum;
            DropLevel = data.DropLevel;
            DropLevelMax = data.DropLevelMax;
            OptionCode = data.OptionCode;
            SetOption = data.SetOption;
            EquipChance = data.EquipChance;
            RareChance = data.RareChance;
            PetChance = data.PetChance;
            EtcChance = data.EtcChance;
            MoneyChance = data.MoneyChance;
            // The loop bound comes from this object's array, not the source. data.RewardInfoType
            // must therefore be non-null and hold at least three entries; with exactly three,
            // indexes 0, 1 and 2 are read. A null array throws NullReferenceException.
            for (int j = 0; j < RewardInfoType.Length; j++) RewardInfoType[j] = data.RewardInfoType[j];
            for (int j = 0; j < RewardInfoID.Length; j++) RewardInfoID[j] = data.RewardInfoID[j];
            for (int j = 0; j < RewardInfoGrade.Length; j++) RewardInfoGrade[j] = data.RewardInfoGrade[j];
            ClearRewardType = data.ClearRewardType;
            ClearRewardID = data.ClearRewardID;
            ClearRewardGrade = data.ClearRewardGrade;
            ClearRewardValue = data.ClearRewardValue;
            // EquipCodeMin and EquipCodeMax, like the Rare and Pet code pairs below, are copied as
            // two separate values. Nothing here checks that the minimum is not above the maximum.
            EquipCodeMin = data.EquipCodeMin;
            EquipCodeMax = data.EquipCodeMax;
            // Strings are assigned by reference, since C# strings are immutable. A null EquipParts
            // in the source stays null here; it is not replaced by an empty string.
            EquipParts = data.EquipParts;
            for (int j = 0; j < EquipGrade.Length; j++) EquipGrade[j] = data.EquipGrade[j];
            RareCodeMin = data.RareCodeMin;
            RareCodeMax = data.RareCodeMax;
            RareParts = data.RareParts;
            for (int j = 0; j < RareGrade.Length; j++) RareGrade[j] = data.RareGrade[j];
            PetCodeMin = data.PetCodeMin;
            PetCodeMax = data.PetCodeMax;
            PetAttribute = data.PetAttribute;
            for (int j = 0; j < PetGrade.Length; j++) PetGrade[j] = data.PetGrade[j];
            MoneyID = data.MoneyID;
            MoneyMin = data.MoneyMin;
            MoneyMax = data.MoneyMax;
            for (int j = 0; j < RewardID.Length; j++) RewardID[j] = data.RewardID[j];
            for (int j = 0; j < MinNum.Length; j++) MinNum[j] = data.MinNum[j];
            for (int j = 0; j < MaxNum.Length; j++) MaxNum[j] = data.MaxNum[j];
            for (int j = 0; j < RewardChance.Length; j++) RewardChance[j] = data.RewardChance[j];
            // ClearTime reads four source entries (indexes 0 to 3), while the next two loops read
            // five each. A source with five ClearTime entries therefore leaves its last one
            // unread.
            for (int j = 0; j < ClearTime.Length; j++) ClearTime[j] = data.ClearTime[j];
            for (int j = 0; j < ClearExp.Length; j++) ClearExp[j] = data.ClearExp[j];
            for (int j = 0; j < ClearGold.Length; j++) ClearGold[j] = data.ClearGold[j];
            Pstone = data.Pstone;
        }

        /// <summary>
        /// Performs the same field-for-field copy as the story rewardData constructor, but for the
        /// _HD row type. An instance built from either type ends up with the same fields filled.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data(ExcelSheetData.stage_story_reward_HDData data)
        {
            ID = data.ID;
            RewardBoxNum = data.RewardBoxNum;
            DropLevel = data.DropLevel;
            DropLevelMax = data.DropLevelMax;
            OptionCode = data.OptionCode;
            SetOption = data.SetOption;
            EquipChance = data.EquipChance;
            RareChance = data.RareChance;
            PetChance = data.PetChance;
            EtcChance = data.EtcChance;
            MoneyChance = data.MoneyChance;
            // If the source RewardInfoType has four entries, indexes 0 to 2 are copied and index 3
            // is dropped. If it has only two, reading index 2 throws IndexOutOfRangeException and
            // the constructor does not complete.
            for (int j = 0; j < RewardInfoType.Length; j++) RewardInfoType[j] = data.RewardInfoType[j];
            for (int j = 0; j < RewardInfoID.Length; j++) RewardInfoID[j] = data.RewardInfoID[j];
            for (int j = 0; j < RewardInfoGrade.Length; j++) RewardInfoGrade[j] = data.RewardInfoGrade[j];
            ClearRewardType = data.ClearRewardType;
            ClearRewardID = data.ClearRewardID;
            ClearRewardGrade = data.ClearRewardGrade;
            ClearRewardValue = data.ClearRewardValue;
            EquipCodeMin = data.EquipCodeMin;
            EquipCodeMax = data.EquipCodeMax;
            EquipParts = data.EquipParts;
            for (int j = 0; j < EquipGrade.Length; j++) EquipGrade[j] = data.EquipGrade[j];
            RareCodeMin = data.RareCodeMin;
            RareCodeMax = data.RareCodeMax;
            RareParts = data.RareParts;
            for (int j = 0; j < RareGrade.Length; j++) RareGrade[j] = data.RareGrade[j];
            PetCodeMin = data.PetCodeMin;
            PetCodeMax = data.PetCodeMax;
            PetAttribute = data.PetAttribute;
            for (int j = 0; j < PetGrade.Length; j++) PetGrade[j] = data.PetGrade[j];
            MoneyID = data.MoneyID;
            MoneyMin = data.MoneyMin;
            MoneyMax = data.MoneyMax;
            for (int j = 0; j < RewardID.Length; j++) RewardID[j] = data.RewardID[j];
            // Each MinNum/MaxNum pair is copied as it stands. If MinNum[j] is greater than
            // MaxNum[j] in the source, the pair arrives here in that order, unchanged.
            for (int j = 0; j < MinNum.Length; j++) MinNum[j] = data.MinNum[j];
            for (int j = 0; j < MaxNum.Length; j++) MaxNum[j] = data.MaxNum[j];
            for (int j = 0; j < RewardChance.Length; j++) RewardChance[j] = data.RewardChance[j];
            for (int j = 0; j < ClearTime.Length; j++) ClearTime[j] = data.ClearTime[j];
            for (int j = 0; j < ClearExp.Length; j++) ClearExp[j] = data.ClearExp[j];
            for (int j = 0; j < ClearGold.Length; j++) ClearGold[j] = data.ClearGold[j];
            Pstone = data.Pstone;
        }

        /// <summary>
        /// Performs the same story copy again, this time from the _EX row type, with the same
        /// fields filled and the same array lengths required of the source.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data(ExcelSheetData.stage_story_reward_EXData data)
        {
            ID = data.ID;
            RewardBoxNum = data.RewardBoxNum;
            DropLevel = data.DropLevel;
            DropLevelMax = data.DropLevelMax;
            OptionCode = data.OptionCode;
            SetOption = data.SetOption;
            EquipChance = data.EquipChance;
            RareChance = data.RareChance;
            PetChance = data.PetChance;
            EtcChance = data.EtcChance;
            MoneyChance = data.MoneyChance;
            // Each loop here needs the _EX source arrays to have at least as many entries as this
            // object's arrays: 3, 6, 5 or 4 depending on the field.
            for (int j = 0; j < RewardInfoType.Length; j++) RewardInfoType[j] = data.RewardInfoType[j];
            for (int j = 0; j < RewardInfoID.Length; j++) RewardInfoID[j] = data.RewardInfoID[j];
            for (int j = 0; j < RewardInfoGrade.Length; j++) RewardInfoGrade[j] = data.RewardInfoGrade[j];
            ClearRewardType = data.ClearRewardType;
            ClearRewardID = data.ClearRewardID;
            ClearRewardGrade = data.ClearRewardGrade;
            ClearRewardValue = data.ClearRewardValue;
            EquipCodeMin = data.EquipCodeMin;
            EquipCodeMax = data.EquipCodeMax;
            EquipParts = data.EquipParts;
            for (int j = 0; j < EquipGrade.Length; j++) EquipGrade[j] = data.EquipGrade[j];
            RareCodeMin = data.RareCodeMin;
            RareCodeMax = data.RareCodeMax;
            RareParts = data.RareParts;
            for (int j = 0; j < RareGrade.Length; j++) RareGrade[j] = data.RareGrade[j];
            PetCodeMin = data.PetCodeMin;
            PetCodeMax = data.PetCodeMax;
            PetAttribute = data.PetAttribute;
            for (int j = 0; j < PetGrade.Length; j++) PetGrade[j] = data.PetGrade[j];
            MoneyID = data.MoneyID;
            MoneyMin = data.MoneyMin;
            MoneyMax = data.MoneyMax;
            for (int j = 0; j < RewardID.Length; j++) RewardID[j] = data.RewardID[j];
            for (int j = 0; j < MinNum.Length; j++) MinNum[j] = data.MinNum[j];
            for (int j = 0; j < MaxNum.Length; j++) MaxNum[j] = data.MaxNum[j];
            for (int j = 0; j < RewardChance.Length; j++) RewardChance[j] = data.RewardChance[j];
            for (int j = 0; j < ClearTime.Length; j++) ClearTime[j] = data.ClearTime[j];
            for (int j = 0; j < ClearExp.Length; j++) ClearExp[j] = data.ClearExp[j];
            for (int j = 0; j < ClearGold.Length; j++) ClearGold[j] = data.ClearGold[j];
            Pstone = data.Pstone;
        }

        /// <summary>
        /// Performs the story copy for the _NM row type. It is identical to the other three story
        /// constructors, so a change to one normally has to be repeated in all four to keep them in
        /// step.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data(ExcelSheetData.stage_story_reward_NMData data)
        {
            ID = data.ID;
            RewardBoxNum = data.RewardBoxNum;
            DropLevel = data.DropLevel;
            DropLevelMax = data.DropLevelMax;
            OptionCode = data.OptionCode;
            SetOption = data.SetOption;
            EquipChance = data.EquipChance;
            RareChance = data.RareChance;
            PetChance = data.PetChance;
            EtcChance = data.EtcChance;
            MoneyChance = data.MoneyChance;
            for (int j = 0; j < RewardInfoType.Length; j++) RewardInfoType[j] = data.RewardInfoType[j];
            for (int j = 0; j < RewardInfoID.Length; j++) RewardInfoID[j] = data.RewardInfoID[j];
            for (int j = 0; j < RewardInfoGrade.Length; j++) RewardInfoGrade[j] = data.RewardInfoGrade[j];
            ClearRewardType = data.ClearRewardType;
            ClearRewardID = data.ClearRewardID;
            ClearRewardGrade = data.ClearRewardGrade;
            ClearRewardValue = data.ClearRewardValue;
            EquipCodeMin = data.EquipCodeMin;
            EquipCodeMax = data.EquipCodeMax;
            EquipParts = data.EquipParts;
            for (int j = 0; j < EquipGrade.Length; j++) EquipGrade[j] = data.EquipGrade[j];
            RareCodeMin = data.RareCodeMin;
            RareCodeMax = data.RareCodeMax;
            RareParts = data.RareParts;
            for (int j = 0; j < RareGrade.Length; j++) RareGrade[j] = data.RareGrade[j];
            PetCodeMin = data.PetCodeMin;
            PetCodeMax = data.PetCodeMax;
            PetAttribute = data.PetAttribute;
            for (int j = 0; j < PetGrade.Length; j++) PetGrade[j] = data.PetGrade[j];
            MoneyID = data.MoneyID;
            MoneyMin = data.MoneyMin;
            MoneyMax = data.MoneyMax;
            // RewardID is copied before MinNum, MaxNum and RewardChance. If a later loop throws,
            // the earlier arrays hold copied values but the constructor does not finish.
            for (int j = 0; j < RewardID.Length; j++) RewardID[j] = data.RewardID[j];
            for (int j = 0; j < MinNum.Length; j++) MinNum[j] = data.MinNum[j];
            for (int j = 0; j < MaxNum.Length; j++) MaxNum[j] = data.MaxNum[j];
            for (int j = 0; j < RewardChance.Length; j++) RewardChance[j] = data.RewardChance[j];
            for (int j = 0; j < ClearTime.Length; j++) ClearTime[j] = data.ClearTime[j];
            for (int j = 0; j < ClearExp.Length; j++) ClearExp[j] = data.ClearExp[j];
            for (int j = 0; j < ClearGold.Length; j++) ClearGold[j] = data.ClearGold[j];
            Pstone = data.Pstone;
        }

        /// <summary>
        /// Copies an abyssbreak reward row. Unlike the story constructors, it never assigns
        /// DropLevelMax, OptionCode, RareChance, RareCodeMin, RareCodeMax, RareParts, RareGrade or
        /// Pstone. Those keep their defaults: 0 for the ints, null for RareParts, and a six-element
        /// RareGrade array of zeros.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data(ExcelSheetData.stage_abyssbreak_rewardData data)
        {
            ID = data.ID;
            RewardBoxNum = data.RewardBoxNum;
            DropLevel = data.DropLevel;
            // DropLevelMax and OptionCode are skipped between DropLevel and SetOption, so an
            // abyssbreak-built instance reads 0 for both.
            SetOption = data.SetOption;
            EquipChance = data.EquipChance;
            // RareChance is not copied, so it stays 0 while EquipChance, PetChance, EtcChance and
            // MoneyChance take the row's values.
            PetChance = data.PetChance;
            EtcChance = data.EtcChance;
            MoneyChance = data.MoneyChance;
            for (int j = 0; j < RewardInfoType.Length; j++) RewardInfoType[j] = data.RewardInfoType[j];
            for (int j = 0; j < RewardInfoID.Length; j++) RewardInfoID[j] = data.RewardInfoID[j];
            for (int j = 0; j < RewardInfoGrade.Length; j++) RewardInfoGrade[j] = data.RewardInfoGrade[j];
            ClearRewardType = data.ClearRewardType;
            ClearRewardID = data.ClearRewardID;
            ClearRewardGrade = data.ClearRewardGrade;
            ClearRewardValue = data.ClearRewardValue;
            EquipCodeMin = data.EquipCodeMin;
            EquipCodeMax = data.EquipCodeMax;
            EquipParts = data.EquipParts;
            for (int j = 0; j < EquipGrade.Length; j++) EquipGrade[j] = data.EquipGrade[j];
            // The Rare fields are skipped entirely here, and the Pet fields follow the Equip
            // fields directly. RareGrade is still a six-slot array because its initializer runs
            // regardless of which constructor is used.
            PetCodeMin = data.PetCodeMin;
            PetCodeMax = data.PetCodeMax;
            PetAttribute = data.PetAttribute;
            for (int j = 0; j < PetGrade.Length; j++) PetGrade[j] = data.PetGrade[j];
            MoneyID = data.MoneyID;
            MoneyMin = data.MoneyMin;
            MoneyMax = data.MoneyMax;
            for (int j = 0; j < RewardID.Length; j++) RewardID[j] = data.RewardID[j];
            for (int j = 0; j < MinNum.Length; j++) MinNum[j] = data.MinNum[j];
            for (int j = 0; j < MaxNum.Length; j++) MaxNum[j] = data.MaxNum[j];
            for (int j = 0; j < RewardChance.Length; j++) RewardChance[j] = data.RewardChance[j];
            for (int j = 0; j < ClearTime.Length; j++) ClearTime[j] = data.ClearTime[j];
            for (int j = 0; j < ClearExp.Length; j++) ClearExp[j] = data.ClearExp[j];
            // The copy ends with ClearGold and has no Pstone assignment, so Pstone keeps its
            // default of 0.
            for (int j = 0; j < ClearGold.Length; j++) ClearGold[j] = data.ClearGold[j];
        }

        /// <summary>
        /// Performs the same copy as the abyssbreak rewardData constructor for the _HD row type.
        /// The same eight fields are left at their defaults.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data(ExcelSheetData.stage_abyssbreak_reward_HDData data)
        {
            ID = data.ID;
            RewardBoxNum = data.RewardBoxNum;
            DropLevel = data.DropLevel;
            SetOption = data.SetOption;
            EquipChance = data.EquipChance;
            PetChance = data.PetChance;
            EtcChance = data.EtcChance;
            MoneyChance = data.MoneyChance;
            // The array bounds match the story constructors, so the abyssbreak source arrays must
            // meet the same minimum lengths: three RewardInfo entries, six grades, five reward
            // entries and four clear times.
            for (int j = 0; j < RewardInfoType.Length; j++) RewardInfoType[j] = data.RewardInfoType[j];
            for (int j = 0; j < RewardInfoID.Length; j++) RewardInfoID[j] = data.RewardInfoID[j];
            for (int j = 0; j < RewardInfoGrade.Length; j++) RewardInfoGrade[j] = data.RewardInfoGrade[j];
            ClearRewardType = data.ClearRewardType;
            ClearRewardID = data.ClearRewardID;
            ClearRewardGrade = data.ClearRewardGrade;
            ClearRewardValue = data.ClearRewardValue;
            EquipCodeMin = data.EquipCodeMin;
            EquipCodeMax = data.EquipCodeMax;
            EquipParts = data.EquipParts;
            for (int j = 0; j < EquipGrade.Length; j++) EquipGrade[j] = data.EquipGrade[j];
            PetCodeMin = data.PetCodeMin;
            PetCodeMax = data.PetCodeMax;
            PetAttribute = data.PetAttribute;
            for (int j = 0; j < PetGrade.Length; j++) PetGrade[j] = data.PetGrade[j];
            MoneyID = data.MoneyID;
            MoneyMin = data.MoneyMin;
            MoneyMax = data.MoneyMax;
            for (int j = 0; j < RewardID.Length; j++) RewardID[j] = data.RewardID[j];
            for (int j = 0; j < MinNum.Length; j++) MinNum[j] = data.MinNum[j];
            for (int j = 0; j < MaxNum.Length; j++) MaxNum[j] = data.MaxNum[j];
            for (int j = 0; j < RewardChance.Length; j++) RewardChance[j] = data.RewardChance[j];
            for (int j = 0; j < ClearTime.Length; j++) ClearTime[j] = data.ClearTime[j];
            for (int j = 0; j < ClearExp.Length; j++) ClearExp[j] = data.ClearExp[j];
            for (int j = 0; j < ClearGold.Length; j++) ClearGold[j] = data.ClearGold[j];
        }

        /// <summary>
        /// Performs the abyssbreak copy for the _EX row type. The filled fields are identical to
        /// those of the other abyssbreak constructors.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data(ExcelSheetData.stage_abyssbreak_reward_EXData data)
        {
            ID = data.ID;
            RewardBoxNum = data.RewardBoxNum;
            DropLevel = data.DropLevel;
            SetOption = data.SetOption;
            EquipChance = data.EquipChance;
            PetChance = data.PetChance;
            EtcChance = data.EtcChance;
            MoneyChance = data.MoneyChance;
            for (int j = 0; j < RewardInfoType.Length; j++) RewardInfoType[j] = data.RewardInfoType[j];
            for (int j = 0; j < RewardInfoID.Length; j++) RewardInfoID[j] = data.RewardInfoID[j];
            for (int j = 0; j < RewardInfoGrade.Length; j++) RewardInfoGrade[j] = data.RewardInfoGrade[j];
            ClearRewardType = data.ClearRewardType;
            ClearRewardID = data.ClearRewardID;
            ClearRewardGrade = data.ClearRewardGrade;
            ClearRewardValue = data.ClearRewardValue;
            EquipCodeMin = data.EquipCodeMin;
            EquipCodeMax = data.EquipCodeMax;
            // EquipParts and PetAttribute are the only strings an abyssbreak constructor assigns.
            // RareParts stays null for this row type.
            EquipParts = data.EquipParts;
            for (int j = 0; j < EquipGrade.Length; j++) EquipGrade[j] = data.EquipGrade[j];
            PetCodeMin = data.PetCodeMin;
            PetCodeMax = data.PetCodeMax;
            PetAttribute = data.PetAttribute;
            for (int j = 0; j < PetGrade.Length; j++) PetGrade[j] = data.PetGrade[j];
            MoneyID = data.MoneyID;
            MoneyMin = data.MoneyMin;
            MoneyMax = data.MoneyMax;
            for (int j = 0; j < RewardID.Length; j++) RewardID[j] = data.RewardID[j];
            for (int j = 0; j < MinNum.Length; j++) MinNum[j] = data.MinNum[j];
            for (int j = 0; j < MaxNum.Length; j++) MaxNum[j] = data.MaxNum[j];
            for (int j = 0; j < RewardChance.Length; j++) RewardChance[j] = data.RewardChance[j];
            for (int j = 0; j < ClearTime.Length; j++) ClearTime[j] = data.ClearTime[j];
            for (int j = 0; j < ClearExp.Length; j++) ClearExp[j] = data.ClearExp[j];
            for (int j = 0; j < ClearGold.Length; j++) ClearGold[j] = data.ClearGold[j];
        }

        /// <summary>
        /// Performs the abyssbreak copy for the _NM row type. It matches the other three abyssbreak
        /// constructors line for line, so edits to one normally need repeating in the others.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data(ExcelSheetData.stage_abyssbreak_reward_NMData data)
        {
            ID = data.ID;
            RewardBoxNum = data.RewardBoxNum;
            DropLevel = data.DropLevel;
            SetOption = data.SetOption;
            EquipChance = data.EquipChance;
            PetChance = data.PetChance;
            EtcChance = data.EtcChance;
            MoneyChance = data.MoneyChance;
            for (int j = 0; j < RewardInfoType.Length; j++) RewardInfoType[j] = data.RewardInfoType[j];
            for (int j = 0; j < RewardInfoID.Length; j++) RewardInfoID[j] = data.RewardInfoID[j];
            for (int j = 0; j < RewardInfoGrade.Length; j++) RewardInfoGrade[j] = data.RewardInfoGrade[j];
            ClearRewardType = data.ClearRewardType;
            ClearRewardID = data.ClearRewardID;
            ClearRewardGrade = data.ClearRewardGrade;
            ClearRewardValue = data.ClearRewardValue;
            EquipCodeMin = data.EquipCodeMin;
            EquipCodeMax = data.EquipCodeMax;
            EquipParts = data.EquipParts;
            for (int j = 0; j < EquipGrade.Length; j++) EquipGrade[j] = data.EquipGrade[j];
            PetCodeMin = data.PetCodeMin;
            PetCodeMax = data.PetCodeMax;
            PetAttribute = data.PetAttribute;
            for (int j = 0; j < PetGrade.Length; j++) PetGrade[j] = data.PetGrade[j];
            MoneyID = data.MoneyID;
            MoneyMin = data.MoneyMin;
            MoneyMax = data.MoneyMax;
            for (int j = 0; j < RewardID.Length; j++) RewardID[j] = data.RewardID[j];
            for (int j = 0; j < MinNum.Length; j++) MinNum[j] = data.MinNum[j];
            for (int j = 0; j < MaxNum.Length; j++) MaxNum[j] = data.MaxNum[j];
            for (int j = 0; j < RewardChance.Length; j++) RewardChance[j] = data.RewardChance[j];
            // Four ClearTime entries and five each of ClearExp and ClearGold are read from the _NM
            // row, the same counts as every other constructor in the class.
            for (int j = 0; j < ClearTime.Length; j++) ClearTime[j] = data.ClearTime[j];
            for (int j = 0; j < ClearExp.Length; j++) ClearExp[j] = data.ClearExp[j];
            for (int j = 0; j < ClearGold.Length; j++) ClearGold[j] = data.ClearGold[j];
        }
    }
}
