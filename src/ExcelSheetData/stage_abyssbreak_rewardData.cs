namespace ExcelSheetData
{
    public class stage_abyssbreak_rewardData
    {
        public int ID;
        public int RewardBoxNum;
        public int DropLevel;
        public int SetOption;
        public int EquipChance;
        public int PetChance;
        public int EtcChance;
        public int MoneyChance;
        public RewardType[] RewardInfoType = new RewardType[3];
        public int[] RewardInfoID = new int[3];
        public ItemGradeType[] RewardInfoGrade = new ItemGradeType[3];
        public RewardType ClearRewardType;
        public int ClearRewardID;
        public ItemGradeType ClearRewardGrade;
        public int ClearRewardValue;
        public int EquipCodeMin;
        public int EquipCodeMax;
        public string EquipParts;
        public int[] EquipGrade = new int[6];
        public int PetCodeMin;
        public int PetCodeMax;
        public string PetAttribute;
        public int[] PetGrade = new int[6];
        public int MoneyID;
        public int MoneyMin;
        public int MoneyMax;
        public int[] RewardID = new int[5];
        public int[] MinNum = new int[5];
        public int[] MaxNum = new int[5];
        public int[] RewardChance = new int[5];
        public int[] ClearTime = new int[4];
        public int[] ClearExp = new int[5];
        public int[] ClearGold = new int[5];

        public static stage_abyssbreak_rewardData Load(string[] parts)
        {
            return Fill(new stage_abyssbreak_rewardData(), parts);
        }

        // 난이도별 테이블 (_NM, _HD, _EX) 도 같은 열을 같은 순서로 읽는다.
        protected static T Fill<T>(T ret, string[] parts) where T : stage_abyssbreak_rewardData
        {
            int idx = 0;
            ret.ID = int.Parse(parts[idx++]);
            ret.RewardBoxNum = int.Parse(parts[idx++]);
            ret.DropLevel = int.Parse(parts[idx++]);
            ret.SetOption = int.Parse(parts[idx++]);
            ret.EquipChance = int.Parse(parts[idx++]);
            ret.PetChance = int.Parse(parts[idx++]);
            ret.EtcChance = int.Parse(parts[idx++]);
            ret.MoneyChance = int.Parse(parts[idx++]);
            ret.RewardInfoType[0] = (RewardType)int.Parse(parts[idx++]);
            ret.RewardInfoID[0] = int.Parse(parts[idx++]);
            ret.RewardInfoGrade[0] = (ItemGradeType)int.Parse(parts[idx++]);
            ret.RewardInfoType[1] = (RewardType)int.Parse(parts[idx++]);
            ret.RewardInfoID[1] = int.Parse(parts[idx++]);
            ret.RewardInfoGrade[1] = (ItemGradeType)int.Parse(parts[idx++]);
            ret.RewardInfoType[2] = (RewardType)int.Parse(parts[idx++]);
            ret.RewardInfoID[2] = int.Parse(parts[idx++]);
            ret.RewardInfoGrade[2] = (ItemGradeType)int.Parse(parts[idx++]);
            ret.ClearRewardType = (RewardType)int.Parse(parts[idx++]);
            ret.ClearRewardID = int.Parse(parts[idx++]);
            ret.ClearRewardGrade = (ItemGradeType)int.Parse(parts[idx++]);
            ret.ClearRewardValue = int.Parse(parts[idx++]);
            ret.EquipCodeMin = int.Parse(parts[idx++]);
            ret.EquipCodeMax = int.Parse(parts[idx++]);
            ret.EquipParts = parts[idx++];
            ret.EquipGrade[0] = int.Parse(parts[idx++]);
            ret.EquipGrade[1] = int.Parse(parts[idx++]);
            ret.EquipGrade[2] = int.Parse(parts[idx++]);
            ret.EquipGrade[3] = int.Parse(parts[idx++]);
            ret.EquipGrade[4] = int.Parse(parts[idx++]);
            ret.EquipGrade[5] = int.Parse(parts[idx++]);
            ret.PetCodeMin = int.Parse(parts[idx++]);
            ret.PetCodeMax = int.Parse(parts[idx++]);
            ret.PetAttribute = parts[idx++];
            ret.PetGrade[0] = int.Parse(parts[idx++]);
            ret.PetGrade[1] = int.Parse(parts[idx++]);
            ret.PetGrade[2] = int.Parse(parts[idx++]);
            ret.PetGrade[3] = int.Parse(parts[idx++]);
            ret.PetGrade[4] = int.Parse(parts[idx++]);
            ret.PetGrade[5] = int.Parse(parts[idx++]);
            ret.MoneyID = int.Parse(parts[idx++]);
            ret.MoneyMin = int.Parse(parts[idx++]);
            ret.MoneyMax = int.Parse(parts[idx++]);
            ret.RewardID[0] = int.Parse(parts[idx++]);
            ret.MinNum[0] = int.Parse(parts[idx++]);
            ret.MaxNum[0] = int.Parse(parts[idx++]);
            ret.RewardChance[0] = int.Parse(parts[idx++]);
            ret.RewardID[1] = int.Parse(parts[idx++]);
            ret.MinNum[1] = int.Parse(parts[idx++]);
            ret.MaxNum[1] = int.Parse(parts[idx++]);
            ret.RewardChance[1] = int.Parse(parts[idx++]);
            ret.RewardID[2] = int.Parse(parts[idx++]);
            ret.MinNum[2] = int.Parse(parts[idx++]);
            ret.MaxNum[2] = int.Parse(parts[idx++]);
            ret.RewardChance[2] = int.Parse(parts[idx++]);
            ret.RewardID[3] = int.Parse(parts[idx++]);
            ret.MinNum[3] = int.Parse(parts[idx++]);
            ret.MaxNum[3] = int.Parse(parts[idx++]);
            ret.RewardChance[3] = int.Parse(parts[idx++]);
            ret.RewardID[4] = int.Parse(parts[idx++]);
            ret.MinNum[4] = int.Parse(parts[idx++]);
            ret.MaxNum[4] = int.Parse(parts[idx++]);
            ret.RewardChance[4] = int.Parse(parts[idx++]);
            ret.ClearTime[0] = int.Parse(parts[idx++]);
            ret.ClearTime[1] = int.Parse(parts[idx++]);
            ret.ClearTime[2] = int.Parse(parts[idx++]);
            ret.ClearTime[3] = int.Parse(parts[idx++]);
            ret.ClearExp[0] = int.Parse(parts[idx++]);
            ret.ClearExp[1] = int.Parse(parts[idx++]);
            ret.ClearExp[2] = int.Parse(parts[idx++]);
            ret.ClearExp[3] = int.Parse(parts[idx++]);
            ret.ClearExp[4] = int.Parse(parts[idx++]);
            ret.ClearGold[0] = int.Parse(parts[idx++]);
            ret.ClearGold[1] = int.Parse(parts[idx++]);
            ret.ClearGold[2] = int.Parse(parts[idx++]);
            ret.ClearGold[3] = int.Parse(parts[idx++]);
            ret.ClearGold[4] = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
