using ExcelSheetData;
using UnityEngine;

namespace ExcelSheetData
{
/// <summary>
/// 스테이지 - 던전 - 보상 (stage_dungeon_reward)
/// </summary>
public class stage_dungeon_rewardData
{
    /// <summary>
    /// ID
    /// [int(Link:stage_dungeon)]
    /// </summary>
	public int ID;

    /// <summary>
    /// 보상박스 숫자(랜덤 패턴)
    /// [int]
    /// </summary>
	public int RewardBoxNum;

    /// <summary>
    /// 드랍레벨_보상밸런스에서 직접 입력 그외에는 스테이지 층수로 대체
    /// [int]
    /// </summary>
	public int DropLevel;

    /// <summary>
    /// 드랍레벨 최대치
    /// [int]
    /// </summary>
	public int DropLevelMax;

    /// <summary>
    /// 옵션코드(장비/펫 가챠시 특정 옵션 우선 지급 보상밸런스_옵션시트 참조)
    /// [int]
    /// </summary>
	public int OptionCode;

    /// <summary>
    /// 세트옵션코드
    /// [int]
    /// </summary>
	public int SetOption;

    /// <summary>
    /// 확정박스 장비상자 종류별 비율(0: EquipChance 1: RareChance 2: PetChance 3: EtcChance 4: MoneyChance)
    /// [int(N%)]
    /// </summary>
    public int EquipChance;
    public int RareChance;
    public int PetChance;
    public int EtcChance;
    public int MoneyChance;

    /// <summary>
    /// 클리어보상-종류
    /// [int]
    /// </summary>
	public RewardType ClearRewardType;

    /// <summary>
    /// 클리어보상-ID (종류 중 아이템인 경우: Item참조)
    /// [int(Link:Item)]
    /// </summary>
	public int ClearRewardID;

    /// <summary>
    /// 클리어보상-등급 (0: 기본/1: 레어/2: 유니크/3: 에픽/4: 레전드)
    /// [int]
    /// </summary>
	public ItemGradeType ClearRewardGrade;

    /// <summary>
    /// 클리어보상 - 수치
    /// [int]
    /// </summary>
	public int ClearRewardValue;

    /// <summary>
    /// 보상장비-코드 Min
    /// [int(0: 기본 1: 굴림업 2: 리롤업 3: 특화업 4: 붕괴업 5: 시너지업)]
    /// </summary>
	public int EquipCodeMin;

    /// <summary>
    /// 보상장비-코드 Max
    /// [int(0: 기본 1: 굴림업 2: 리롤업 3: 특화업 4: 붕괴업 5: 시너지업)]
    /// </summary>
	public int EquipCodeMax;

    /// <summary>
    /// 보상장비-부위(콤마 구분자로 와일드카드(*) 사용 가능, 즉 전체는 "*")
    /// [string]
    /// </summary>
	public string EquipParts;

    /// <summary>
    /// 보상장비-등급_부위 적용되는 퀄리티 (0: 일반/1: 양호/2: 우수/3: 특별/4: 고급/5: 최고)
    /// [int]
    /// </summary>
    public int[] EquipGrade = new int[6];

    /// <summary>
    /// 보상문양-코드 Min
    /// [int(0: 기본 1: 굴림업 2: 리롤업 3: 특화업 4: 붕괴업 5: 시너지업)]
    /// </summary>
	public int RareCodeMin;

    /// <summary>
    /// 보상문양-코드 Max
    /// [int(0: 기본 1: 굴림업 2: 리롤업 3: 특화업 4: 붕괴업 5: 시너지업)]
    /// </summary>
	public int RareCodeMax;

    /// <summary>
    /// 보상문양-부위(콤마 구분자로 와일드카드(*) 사용 가능, 즉 전체는 "*")
    /// [string]
    /// </summary>
	public string RareParts;

    /// <summary>
    /// 보상문양-등급_부위 적용되는 퀄리티 (0: 일반/1: 양호/2: 우수/3: 특별/4: 고급/5: 최고)
    /// [int]
    /// </summary>
    public int[] RareGrade = new int[6];

    /// <summary>
    /// 펫상자-코드 Min
    /// [int(0: 기본 1: 굴림업 2: 리롤업 3: 특화업 4: 붕괴업 5: 시너지업)]
    /// </summary>
	public int PetCodeMin;

    /// <summary>
    /// 펫상자-코드 Max
    /// [int(0: 기본 1: 굴림업 2: 리롤업 3: 특화업 4: 붕괴업 5: 시너지업)]
    /// </summary>
	public int PetCodeMax;

    /// <summary>
    /// 펫상자-부위(콤마 구분자로 와일드카드(*) 사용 가능, 즉 전체는 "*")
    /// [string]
    /// </summary>
	public string PetAttribute;

    /// <summary>
    /// 펫상자-등급_부위 적용되는 퀄리티 (0: 일반/1: 양호/2: 우수/3: 특별/4: 고급/5: 최고)
    /// [int]
    /// </summary>
    public int[] PetGrade = new int[6];

    /// <summary>
    /// 일반상자 - 화폐 ID
    /// [int(Link:Item)]
    /// </summary>
	public int MoneyID;

    /// <summary>
    /// 일반상자 - 최소값
    /// [int]
    /// </summary>
	public int MoneyMin;

    /// <summary>
    /// 일반상자 - 최대값
    /// [int]
    /// </summary>
	public int MoneyMax;

    /// <summary>
    /// 보상종류
    /// [int]
    /// </summary>
    public RewardType[] RewardInfoType = new RewardType[5];

    /// <summary>
    /// 보상ID
    /// [int]
    /// </summary>
    public int[] RewardInfoID = new int[5];

    /// <summary>
    /// 보상등급
    /// [int]
    /// </summary>
    public ItemGradeType[] RewardInfoGrade = new ItemGradeType[5];

    /// <summary>
    /// 보상아이템ID
    /// [int(Link:Item)]
    /// </summary>
    public int[] RewardID = new int[5];

    /// <summary>
    /// 보상 지급량Min
    /// [int]
    /// </summary>
    public int[] MinNum = new int[5];

    /// <summary>
    /// 보상 지급량Max
    /// [int]
    /// </summary>
    public int[] MaxNum = new int[5];

    /// <summary>
    /// 보상 지급 확률
    /// [int(N%)]
    /// </summary>
    public int[] RewardChance = new int[5];

    /// <summary>
    /// 감소계수(0~3%)
    /// [int]
    /// </summary>
    public int[] ClearTime = new int[4];

    /// <summary>
    /// 경험치(일반, 길드, 명예, 길펫, 펫족)
    /// [int]
    /// </summary>
    public int[] ClearExp = new int[5];

    /// <summary>
    /// 골드(일반, 길드, 명예, 길펫, 펫족)
    /// [int]
    /// </summary>
    public int[] ClearGold = new int[5];

    /// <summary>
    /// 프로톤수석
    /// [int]
    /// </summary>
	public int Pstone;

    /// <summary>
    /// Builds one reward row from 95 cells read strictly by position. The read order differs from
    /// the declaration order: the reward-info triples come right after the chances and before the
    /// clear reward. Reordering these lines shifts every later column. Fewer cells throw
    /// IndexOutOfRangeException, and extra cells are ignored.
    /// </summary>
    public static stage_dungeon_rewardData Load(string[] parts)
    {
        int idx = 0;
        var Data = new stage_dungeon_rewardData();

        // Each int.Parse throws FormatException on an empty or non-numeric cell and
        // OverflowException beyond int range. No cell has a default.
        Data.ID = int.Parse(parts[idx++]);
        Data.RewardBoxNum = int.Parse(parts[idx++]);
        Data.DropLevel = int.Parse(parts[idx++]);
        Data.DropLevelMax = int.Parse(parts[idx++]);
        Data.OptionCode = int.Parse(parts[idx++]);
        Data.SetOption = int.Parse(parts[idx++]);
        // The five chances are separate fields, read in the 0–4 order named in the summary above
        // EquipChance. Nothing here checks that they sum to 100.
        Data.EquipChance = int.Parse(parts[idx++]);
        Data.RareChance = int.Parse(parts[idx++]);
        Data.PetChance = int.Parse(parts[idx++]);
        Data.EtcChance = int.Parse(parts[idx++]);
        Data.MoneyChance = int.Parse(parts[idx++]);
        // Reward info is read as one triple per slot: type, ID, grade for slot 0, then slot 1, and
        // so on. The enum casts accept any integer, so an undefined code is stored as an unnamed
        // RewardType or ItemGradeType value instead of failing.
        Data.RewardInfoType[0] = (RewardType)int.Parse(parts[idx++]);
        Data.RewardInfoID[0] = int.Parse(parts[idx++]);
        Data.RewardInfoGrade[0] = (ItemGradeType)int.Parse(parts[idx++]);
        Data.RewardInfoType[1] = (RewardType)int.Parse(parts[idx++]);
        Data.RewardInfoID[1] = int.Parse(parts[idx++]);
        Data.RewardInfoGrade[1] = (ItemGradeType)int.Parse(parts[idx++]);
        Data.RewardInfoType[2] = (RewardType)int.Parse(parts[idx++]);
        Data.RewardInfoID[2] = int.Parse(parts[idx++]);
        Data.RewardInfoGrade[2] = (ItemGradeType)int.Parse(parts[idx++]);
        Data.RewardInfoType[3] = (RewardType)int.Parse(parts[idx++]);
        Data.RewardInfoID[3] = int.Parse(parts[idx++]);
        Data.RewardInfoGrade[3] = (ItemGradeType)int.Parse(parts[idx++]);
        Data.RewardInfoType[4] = (RewardType)int.Parse(parts[idx++]);
        Data.RewardInfoID[4] = int.Parse(parts[idx++]);
        Data.RewardInfoGrade[4] = (ItemGradeType)int.Parse(parts[idx++]);
        // The clear reward uses the same unchecked enum casts. ClearRewardGrade takes the 0–4
        // grade code.
        Data.ClearRewardType = (RewardType)int.Parse(parts[idx++]);
        Data.ClearRewardID = int.Parse(parts[idx++]);
        Data.ClearRewardGrade = (ItemGradeType)int.Parse(parts[idx++]);
        Data.ClearRewardValue = int.Parse(parts[idx++]);
        Data.EquipCodeMin = int.Parse(parts[idx++]);
        Data.EquipCodeMax = int.Parse(parts[idx++]);
        // Parts strings are stored exactly as written, commas and "*" included. They are not split
        // or matched here, and an empty cell yields an empty string.
        Data.EquipParts = parts[idx++];
        // Six grade cells fill indices 0–5 in the quality order given in the field summary.
        Data.EquipGrade[0] = int.Parse(parts[idx++]);
        Data.EquipGrade[1] = int.Parse(parts[idx++]);
        Data.EquipGrade[2] = int.Parse(parts[idx++]);
        Data.EquipGrade[3] = int.Parse(parts[idx++]);
        Data.EquipGrade[4] = int.Parse(parts[idx++]);
        Data.EquipGrade[5] = int.Parse(parts[idx++]);
        // Code min and max are not compared, so a min above its max loads as is.
        Data.RareCodeMin = int.Parse(parts[idx++]);
        Data.RareCodeMax = int.Parse(parts[idx++]);
        Data.RareParts = parts[idx++];
        Data.RareGrade[0] = int.Parse(parts[idx++]);
        Data.RareGrade[1] = int.Parse(parts[idx++]);
        Data.RareGrade[2] = int.Parse(parts[idx++]);
        Data.RareGrade[3] = int.Parse(parts[idx++]);
        Data.RareGrade[4] = int.Parse(parts[idx++]);
        Data.RareGrade[5] = int.Parse(parts[idx++]);
        Data.PetCodeMin = int.Parse(parts[idx++]);
        Data.PetCodeMax = int.Parse(parts[idx++]);
        Data.PetAttribute = parts[idx++];
        Data.PetGrade[0] = int.Parse(parts[idx++]);
        Data.PetGrade[1] = int.Parse(parts[idx++]);
        Data.PetGrade[2] = int.Parse(parts[idx++]);
        Data.PetGrade[3] = int.Parse(parts[idx++]);
        Data.PetGrade[4] = int.Parse(parts[idx++]);
        Data.PetGrade[5] = int.Parse(parts[idx++]);
        Data.MoneyID = int.Parse(parts[idx++]);
        Data.MoneyMin = int.Parse(parts[idx++]);
        Data.MoneyMax = int.Parse(parts[idx++]);
        // Item rewards are read per slot as four cells each (ID, min, max, chance), 20 cells in
        // all. Min and max are not compared.
        Data.RewardID[0] = int.Parse(parts[idx++]);
        Data.MinNum[0] = int.Parse(parts[idx++]);
        Data.MaxNum[0] = int.Parse(parts[idx++]);
        Data.RewardChance[0] = int.Parse(parts[idx++]);
        Data.RewardID[1] = int.Parse(parts[idx++]);
        Data.MinNum[1] = int.Parse(parts[idx++]);
        Data.MaxNum[1] = int.Parse(parts[idx++]);
        Data.RewardChance[1] = int.Parse(parts[idx++]);
        Data.RewardID[2] = int.Parse(parts[idx++]);
        Data.MinNum[2] = int.Parse(parts[idx++]);
        Data.MaxNum[2] = int.Parse(parts[idx++]);
        Data.RewardChance[2] = int.Parse(parts[idx++]);
        Data.RewardID[3] = int.Parse(parts[idx++]);
        Data.MinNum[3] = int.Parse(parts[idx++]);
        Data.MaxNum[3] = int.Parse(parts[idx++]);
        Data.RewardChance[3] = int.Parse(parts[idx++]);
        Data.RewardID[4] = int.Parse(parts[idx++]);
        Data.MinNum[4] = int.Parse(parts[idx++]);
        Data.MaxNum[4] = int.Parse(parts[idx++]);
        Data.RewardChance[4] = int.Parse(parts[idx++]);
        // ClearTime takes four cells. ClearExp and ClearGold take five each, in the order 일반, 길드,
        // 명예, 길펫, 펫족.
        Data.ClearTime[0] = int.Parse(parts[idx++]);
        Data.ClearTime[1] = int.Parse(parts[idx++]);
        Data.ClearTime[2] = int.Parse(parts[idx++]);
        Data.ClearTime[3] = int.Parse(parts[idx++]);
        Data.ClearExp[0] = int.Parse(parts[idx++]);
        Data.ClearExp[1] = int.Parse(parts[idx++]);
        Data.ClearExp[2] = int.Parse(parts[idx++]);
        Data.ClearExp[3] = int.Parse(parts[idx++]);
        Data.ClearExp[4] = int.Parse(parts[idx++]);
        Data.ClearGold[0] = int.Parse(parts[idx++]);
        Data.ClearGold[1] = int.Parse(parts[idx++]);
        Data.ClearGold[2] = int.Parse(parts[idx++]);
        Data.ClearGold[3] = int.Parse(parts[idx++]);
        Data.ClearGold[4] = int.Parse(parts[idx++]);
        // Pstone is the 95th and last cell.
        Data.Pstone = int.Parse(parts[idx++]);

        return Data;
    }
}
}
