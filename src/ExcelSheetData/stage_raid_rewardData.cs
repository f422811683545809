/*
 * Builds one reward record from a row already split into strings, reading entries strictly by
 * position through a single running index. Load creates the instance, whose fixed-size arrays come
 * from the field initializers, then fills the scalar fields, the parallel arrays and the enum
 * fields in row order and returns it. A row needs at least 95 entries: the last one read, at index
 * 94, is Pstone, and any entries after that are ignored.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class stage_raid_rewardData // 보스 레이드
    {
        /// <summary>
        /// RewardInfoType, RewardInfoID and RewardInfoGrade are parallel. Slot k of each comes from
        /// the same triple in the row, at indexes 11+3k to 13+3k, so slot 2 reads indexes 17, 18
        /// and 19.
        /// </summary>
        public RewardType[] RewardInfoType = new RewardType[5];
        public int[] RewardInfoID = new int[5];
        public ItemGradeType[] RewardInfoGrade = new ItemGradeType[5];
        /// <summary>
        /// Each grade array holds six values, read consecutively right after its code range and its
        /// text entry. For example, EquipGrade takes indexes 33 to 38.
        /// </summary>
        public int[] EquipGrade = new int[6];
        public int[] RareGrade = new int[6];
        public int[] PetGrade = new int[6];
        /// <summary>
        /// RewardID, MinNum, MaxNum and RewardChance are parallel as well. They are filled from
        /// groups of four starting at index 60, so slot 4 reads indexes 76 to 79.
        /// </summary>
        public int[] RewardID = new int[5];
        public int[] MinNum = new int[5];
        public int[] MaxNum = new int[5];
        public int[] RewardChance = new int[5];
        /// <summary>
        /// ClearTime has four slots, while ClearExp and ClearGold have five. Load writes every slot
        /// by literal index, so shrinking an array throws IndexOutOfRangeException, and growing one
        /// leaves the extra slots at zero.
        /// </summary>
        public int[] ClearTime = new int[4];
        public int[] ClearExp = new int[5];
        public int[] ClearGold = new int[5];

        public int ID;
        public int RewardBoxNum;
        public int DropLevel;
        public int DropLevelMax;
        public int OptionCode;
        public int SetOption;
        public int EquipChance;
        public int RareChance;
        public int PetChance;
        public int EtcChance;
        public int MoneyChance;
        public RewardType ClearRewardType;
        public int ClearRewardID;
        public ItemGradeType ClearRewardGrade;
        public int ClearRewardValue;
        public int EquipCodeMin;
        public int EquipCodeMax;
        public string EquipParts;
        public int RareCodeMin;
        public int RareCodeMax;
        public string RareParts;
        public int PetCodeMin;
        public int PetCodeMax;
        public string PetAttribute;
        public int MoneyID;
        public int MoneyMin;
        public int MoneyMax;
        public int Pstone;
        /// <summary>
        /// Throws IndexOutOfRangeException when parts has fewer than 95 entries. It also throws
        /// FormatException or OverflowException when a numeric entry is empty, non-numeric or
        /// outside the int range, which int.Parse reads with the current culture. In those cases no
        /// partly filled record is returned.
        /// </summary>
        public static stage_raid_rewardData Load(string[] parts)
        {
            // Only the order of the statements below decides which row index feeds which field;
            // the order of the field declarations does not. Inserting, removing or moving one read
            // shifts every later field by one.
            var i = 0;

            // Object initializer members are evaluated in written order, so i moves from 0 to 10
            // across these eleven fields and the statements below start at index 11.
            var data = new stage_raid_rewardData
            {
                ID = int.Parse(parts[i++]),
                RewardBoxNum = int.Parse(parts[i++]),
                DropLevel = int.Parse(parts[i++]),
                DropLevelMax = int.Parse(parts[i++]),
                OptionCode = int.Parse(parts[i++]),
                SetOption = int.Parse(parts[i++]),

                EquipChance = int.Parse(parts[i++]),
                RareChance = int.Parse(parts[i++]),
                PetChance = int.Parse(parts[i++]),
                EtcChance = int.Parse(parts[i++]),
                MoneyChance = int.Parse(parts[i++]),
            };

            // Casting a parsed int to RewardType or ItemGradeType does not check that the value is
            // a defined enum member, so any integer in these entries is accepted.
            data.RewardInfoType[0] = (RewardType)int.Parse(parts[i++]);
            data.RewardInfoID[0] = int.Parse(parts[i++]);
            data.RewardInfoGrade[0] = (ItemGradeType)int.Parse(parts[i++]);
            data.RewardInfoType[1] = (RewardType)int.Parse(parts[i++]);
            data.RewardInfoID[1] = int.Parse(parts[i++]);
            data.RewardInfoGrade[1] = (ItemGradeType)int.Parse(parts[i++]);
            data.RewardInfoType[2] = (RewardType)int.Parse(parts[i++]);
            data.RewardInfoID[2] = int.Parse(parts[i++]);
            data.RewardInfoGrade[2] = (ItemGradeType)int.Parse(parts[i++]);
            data.RewardInfoType[3] = (RewardType)int.Parse(parts[i++]);
            data.RewardInfoID[3] = int.Parse(parts[i++]);
            data.RewardInfoGrade[3] = (ItemGradeType)int.Parse(parts[i++]);
            data.RewardInfoType[4] = (RewardType)int.Parse(parts[i++]);
            data.RewardInfoID[4] = int.Parse(parts[i++]);
            data.RewardInfoGrade[4] = (ItemGradeType)int.Parse(parts[i++]);

            // The four clear-reward entries sit at indexes 26 to 29, between the reward triples
            // and the equipment block.
            data.ClearRewardType = (RewardType)int.Parse(parts[i++]);
            data.ClearRewardID = int.Parse(parts[i++]);
            data.ClearRewardGrade = (ItemGradeType)int.Parse(parts[i++]);
            data.ClearRewardValue = int.Parse(parts[i++]);

            data.EquipCodeMin = int.Parse(parts[i++]);
            data.EquipCodeMax = int.Parse(parts[i++]);
            // EquipParts, RareParts and PetAttribute are stored as the raw entry text, with no
            // parsing or check, so they cannot make Load fail.
            data.EquipParts = (parts[i++]);

            data.EquipGrade[0] = int.Parse(parts[i++]);
            data.EquipGrade[1] = int.Parse(parts[i++]);
            data.EquipGrade[2] = int.Parse(parts[i++]);
            data.EquipGrade[3] = int.Parse(parts[i++]);
            data.EquipGrade[4] = int.Parse(parts[i++]);
            data.EquipGrade[5] = int.Parse(parts[i++]);
            data.RareCodeMin = int.Parse(parts[i++]);
            data.RareCodeMax = int.Parse(parts[i++]);
            data.RareParts = parts[i++];

            data.RareGrade[0] = int.Parse(parts[i++]);
            data.RareGrade[1] = int.Parse(parts[i++]);
            data.RareGrade[2] = int.Parse(parts[i++]);
            data.RareGrade[3] = int.Parse(parts[i++]);
            data.RareGrade[4] = int.Parse(parts[i++]);
            data.RareGrade[5] = int.Parse(parts[i++]);
            data.PetCodeMin = int.Parse(parts[i++]);
            data.PetCodeMax = int.Parse(parts[i++]);
            data.PetAttribute = parts[i++];


            data.PetGrade[0] = int.Parse(parts[i++]);
            data.PetGrade[1] = int.Parse(parts[i++]);
            data.PetGrade[2] = int.Parse(parts[i++]);
            data.PetGrade[3] = int.Parse(parts[i++]);
            data.PetGrade[4] = int.Parse(parts[i++]);
            data.PetGrade[5] = int.Parse(parts[i++]);

            // MoneyID, MoneyMin and MoneyMax take indexes 57 to 59. Nothing here checks that
            // MoneyMin is at most MoneyMax, and the same holds for the other min/max pairs.
            data.MoneyID = int.Parse(parts[i++]);
            data.MoneyMin = int.Parse(parts[i++]);
            data.MoneyMax = int.Parse(parts[i++]);
            data.RewardID[0] = int.Parse(parts[i++]);
            data.MinNum[0] = int.Parse(parts[i++]);
            data.MaxNum[0] = int.Parse(parts[i++]);
            data.RewardChance[0] = int.Parse(parts[i++]);
            data.RewardID[1] = int.Parse(parts[i++]);
            data.MinNum[1] = int.Parse(parts[i++]);
            data.MaxNum[1] = int.Parse(parts[i++]);
            data.RewardChance[1] = int.Parse(parts[i++]);
            data.RewardID[2] = int.Parse(parts[i++]);
            data.MinNum[2] = int.Parse(parts[i++]);
            data.MaxNum[2] = int.Parse(parts[i++]);
            data.RewardChance[2] = int.Parse(parts[i++]);
            data.RewardID[3] = int.Parse(parts[i++]);
            data.MinNum[3] = int.Parse(parts[i++]);
            data.MaxNum[3] = int.Parse(parts[i++]);
            data.RewardChance[3] = int.Parse(parts[i++]);
            data.RewardID[4] = int.Parse(parts[i++]);
            data.MinNum[4] = int.Parse(parts[i++]);
            data.MaxNum[4] = int.Parse(parts[i++]);
            data.RewardChance[4] = int.Parse(parts[i++]);
            data.ClearTime[0] = int.Parse(parts[i++]);
            data.ClearTime[1] = int.Parse(parts[i++]);
            data.ClearTime[2] = int.Parse(parts[i++]);
            data.ClearTime[3] = int.Parse(parts[i++]);
            data.ClearExp[0] = int.Parse(parts[i++]);
            data.ClearExp[1] = int.Parse(parts[i++]);
            data.ClearExp[2] = int.Parse(parts[i++]);
            data.ClearExp[3] = int.Parse(parts[i++]);
            data.ClearExp[4] = int.Parse(parts[i++]);
            data.ClearGold[0] = int.Parse(parts[i++]);
            data.ClearGold[1] = int.Parse(parts[i++]);
            data.ClearGold[2] = int.Parse(parts[i++]);
            data.ClearGold[3] = int.Parse(parts[i++]);
            data.ClearGold[4] = int.Parse(parts[i++]);

            // Pstone is the last entry read, at index 94, which leaves i at 95.
            data.Pstone = int.Parse(parts[i++]);

            return data;

        }
        
        
    }
}
