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
            stage_abyssbreak_rewardData ret = new stage_abyssbreak_rewardData();
            ret.Read(parts);
            return ret;
        }

        // 난이도별 테이블 (_NM, _HD, _EX) 도 같은 열을 같은 순서로 읽는다.
        protected void Read(string[] parts)
        {
            int idx = 0;
            ID = int.Parse(parts[idx++]);
            RewardBoxNum = int.Parse(parts[idx++]);
            DropLevel = int.Parse(parts[idx++]);
            SetOption = int.Parse(parts[idx++]);
            EquipChance = int.Parse(parts[idx++]);
            PetChance = int.Parse(parts[idx++]);
            EtcChance = int.Parse(parts[idx++]);
            MoneyChance = int.Parse(parts[idx++]);
            RewardInfoType[0] = (RewardType)int.Parse(parts[idx++]);
            RewardInfoID[0] = int.Parse(parts[idx++]);
            RewardInfoGrade[0] = (ItemGradeType)int.Parse(parts[idx++]);
            RewardInfoType[1] = (RewardType)int.Parse(parts[idx++]);
            RewardInfoID[1] = int.Parse(parts[idx++]);
            RewardInfoGrade[1] = (ItemGradeType)int.Parse(parts[idx++]);
            RewardInfoType[2] = (RewardType)int.Parse(parts[idx++]);
            RewardInfoID[2] = int.Parse(parts[idx++]);
            RewardInfoGrade[2] = (ItemGradeType)int.Parse(parts[idx++]);
            ClearRewardType = (RewardType)int.Parse(parts[idx++]);
            ClearRewardID = int.Parse(parts[idx++]);
            ClearRewardGrade = (ItemGradeType)int.Parse(parts[idx++]);
            ClearRewardValue = int.Parse(parts[idx++]);
            EquipCodeMin = int.Parse(parts[idx++]);
            EquipCodeMax = int.Parse(parts[idx++]);
            EquipParts = parts[idx++];
            EquipGrade[0] = int.Parse(parts[idx++]);
            EquipGrade[1] = int.Parse(parts[idx++]);
            EquipGrade[2] = int.Parse(parts[idx++]);
            EquipGrade[3] = int.Parse(parts[idx++]);
            EquipGrade[4] = int.Parse(parts[idx++]);
            EquipGrade[5] = int.Parse(parts[idx++]);
            PetCodeMin = int.Parse(parts[idx++]);
            PetCodeMax = int.Parse(parts[idx++]);
            PetAttribute = parts[idx++];
            PetGrade[0] = int.Parse(parts[idx++]);
            PetGrade[1] = int.Parse(parts[idx++]);
            PetGrade[2] = int.Parse(parts[idx++]);
            PetGrade[3] = int.Parse(parts[idx++]);
            PetGrade[4] = int.Parse(parts[idx++]);
            PetGrade[5] = int.Parse(parts[idx++]);
            MoneyID = int.Parse(parts[idx++]);
            MoneyMin = int.Parse(parts[idx++]);
            MoneyMax = int.Parse(parts[idx++]);
            RewardID[0] = int.Parse(parts[idx++]);
            MinNum[0] = int.Parse(parts[idx++]);
            MaxNum[0] = int.Parse(parts[idx++]);
            RewardChance[0] = int.Parse(parts[idx++]);
            RewardID[1] = int.Parse(parts[idx++]);
            MinNum[1] = int.Parse(parts[idx++]);
            MaxNum[1] = int.Parse(parts[idx++]);
            RewardChance[1] = int.Parse(parts[idx++]);
            RewardID[2] = int.Parse(parts[idx++]);
            MinNum[2] = int.Parse(parts[idx++]);
            MaxNum[2] = int.Parse(parts[idx++]);
            RewardChance[2] = int.Parse(parts[idx++]);
            RewardID[3] = int.Parse(parts[idx++]);
            MinNum[3] = int.Parse(parts[idx++]);
            MaxNum[3] = int.Parse(parts[idx++]);
            RewardChance[3] = int.Parse(parts[idx++]);
            RewardID[4] = int.Parse(parts[idx++]);
            MinNum[4] = int.Parse(parts[idx++]);
            MaxNum[4] = int.Parse(parts[idx++]);
            RewardChance[4] = int.Parse(parts[idx++]);
            ClearTime[0] = int.Parse(parts[idx++]);
            ClearTime[1] = int.Parse(parts[idx++]);
            ClearTime[2] = int.Parse(parts[idx++]);
            ClearTime[3] = int.Parse(parts[idx++]);
            ClearExp[0] = int.Parse(parts[idx++]);
            ClearExp[1] = int.Parse(parts[idx++]);
            ClearExp[2] = int.Parse(parts[idx++]);
            ClearExp[3] = int.Parse(parts[idx++]);
            ClearExp[4] = int.Parse(parts[idx++]);
            ClearGold[0] = int.Parse(parts[idx++]);
            ClearGold[1] = int.Parse(parts[idx++]);
            ClearGold[2] = int.Parse(parts[idx++]);
            ClearGold[3] = int.Parse(parts[idx++]);
            ClearGold[4] = int.Parse(parts[idx++]);
        }
    }
}
