using ExcelSheetData;
using UnityEngine;

namespace ExcelSheetData
{
/// <summary>
/// 스테이지 - 공격대 (stage_raid)
/// </summary>
public class stage_raidData
{
    /// <summary>
    /// ID
    /// [int]
    /// </summary>
	public int ID;

    /// <summary>
    /// 출시 여부 (0: 출시 전 1: 출시 완료 2: 출시 하지 않음)
    /// [int]
    /// </summary>
	public int Release;

    /// <summary>
    /// 에셋번들명 (PVE 리스트[0], 몬스터[1])
    /// [string(Path)]
    /// </summary>
    public string[] BundleName = new string[2];

    /// <summary>
    /// 프리팹이름 (PVE 리스트[0], 몬스터[1])
    /// [string]
    /// </summary>
    public string[] PrefabFile = new string[2];

    /// <summary>
    /// 공격대ID (stage_raid_list 참조)
    /// [int(Link:stage_raid_list)]
    /// </summary>
	public int RaidID;

    /// <summary>
    /// 그룹단계(방 순서)
    /// [int]
    /// </summary>
	public int GroupLevel;

    /// <summary>
    /// 이름 (StringTable)
    /// [string]
    /// </summary>
	public string Name;

    /// <summary>
    /// 에너지 소모량
    /// [int]
    /// </summary>
	public int EnergyCost;

    /// <summary>
    /// 몬스터ID (0~4)
    /// [int(Link:monster)]
    /// </summary>
    public int[] MonsterID = new int[5];

    /// <summary>
    /// 몬스터AI(0~4)
    /// [int(Link:ai)]
    /// </summary>
    public int[] MonsterAI = new int[5];

    /// <summary>
    /// 몬스터레벨(0~4)
    /// [int(Link:monster_level)]
    /// </summary>
    public int[] MonsterLV = new int[5];

    /// <summary>
    /// 몬스터레벨 스테이지영향계수
    /// [float]
    /// </summary>
	public float StageLV;

    /// <summary>
    /// 극복해야 하는 덱파워(전투력)
    /// [int]
    /// </summary>
	public int ChallengeLV;

    /// <summary>
    /// 면역(0: 기절 1: 스턴 2: 슬로우 3: 방향 4: 도발 5: 돌격 6: 폭격 7: 힐감소)
    /// [int]
    /// </summary>
    public int[] Immune = new int[8];

    /// <summary>
    /// 디버프(0: 화상 1: 독 2: 출혈 3: 고통 4: 침식 5: 부패 6: 감전)
    /// [int]
    /// </summary>
    public int[] Debuff = new int[7];

    /// <summary>
    /// 다음스테이지ID
    /// [int(Link:stage_raid)]
    /// </summary>
	public int NextID;

    /// <summary>
    /// 패시브ID
    /// [int]
    /// </summary>
	public int Passive;

    /// <summary>
    /// 패시브발현확률
    /// [int(N%)]
    /// </summary>
	public int PassiveRate;

    /// <summary>
    /// Builds one stage_raid row from 45 cells by position, in sheet column order rather than
    /// declaration order. Fewer cells throw IndexOutOfRangeException, and extra cells are ignored.
    /// </summary>
    public static stage_raidData Load(string[] parts)
    {
        int idx = 0;
        var Data = new stage_raidData();

        // An empty or non-numeric int cell throws FormatException, and an out-of-range one throws
        // OverflowException. Nothing is defaulted.
        Data.ID = int.Parse(parts[idx++]);
        Data.Release = int.Parse(parts[idx++]);
        // Bundle and prefab alternate per slot: bundle 0, prefab 0, bundle 1, prefab 1. Strings
        // are stored untrimmed.
        Data.BundleName[0] = parts[idx++];
        Data.PrefabFile[0] = parts[idx++];
        Data.BundleName[1] = parts[idx++];
        Data.PrefabFile[1] = parts[idx++];
        Data.RaidID = int.Parse(parts[idx++]);
        Data.GroupLevel = int.Parse(parts[idx++]);
        Data.Name = parts[idx++];
        Data.EnergyCost = int.Parse(parts[idx++]);
        // The array sizes come from their initializers. Adding a slot means resizing the array and
        // adding a read, which shifts every later column.
        Data.MonsterID[0] = int.Parse(parts[idx++]);
        Data.MonsterID[1] = int.Parse(parts[idx++]);
        Data.MonsterID[2] = int.Parse(parts[idx++]);
        Data.MonsterID[3] = int.Parse(parts[idx++]);
        Data.MonsterID[4] = int.Parse(parts[idx++]);
        // InvariantCulture keeps "1.5" reading as one and a half under a comma-decimal locale.
        // ChallengeLV follows StageLV directly, before the AI block.
        Data.StageLV = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
        Data.ChallengeLV = int.Parse(parts[idx++]);
        Data.MonsterAI[0] = int.Parse(parts[idx++]);
        Data.MonsterAI[1] = int.Parse(parts[idx++]);
        Data.MonsterAI[2] = int.Parse(parts[idx++]);
        Data.MonsterAI[3] = int.Parse(parts[idx++]);
        Data.MonsterAI[4] = int.Parse(parts[idx++]);
        Data.MonsterLV[0] = int.Parse(parts[idx++]);
        Data.MonsterLV[1] = int.Parse(parts[idx++]);
        Data.MonsterLV[2] = int.Parse(parts[idx++]);
        Data.MonsterLV[3] = int.Parse(parts[idx++]);
        Data.MonsterLV[4] = int.Parse(parts[idx++]);
        // NextID comes before the immune and debuff blocks in the sheet, though it is declared
        // after them.
        Data.NextID = int.Parse(parts[idx++]);
        Data.Immune[0] = int.Parse(parts[idx++]);
        Data.Immune[1] = int.Parse(parts[idx++]);
        Data.Immune[2] = int.Parse(parts[idx++]);
        Data.Immune[3] = int.Parse(parts[idx++]);
        Data.Immune[4] = int.Parse(parts[idx++]);
        Data.Immune[5] = int.Parse(parts[idx++]);
        Data.Immune[6] = int.Parse(parts[idx++]);
        Data.Immune[7] = int.Parse(parts[idx++]);
        Data.Debuff[0] = int.Parse(parts[idx++]);
        Data.Debuff[1] = int.Parse(parts[idx++]);
        Data.Debuff[2] = int.Parse(parts[idx++]);
        Data.Debuff[3] = int.Parse(parts[idx++]);
        Data.Debuff[4] = int.Parse(parts[idx++]);
        Data.Debuff[5] = int.Parse(parts[idx++]);
        Data.Debuff[6] = int.Parse(parts[idx++]);
        Data.Passive = int.Parse(parts[idx++]);
        Data.PassiveRate = int.Parse(parts[idx++]);

        return Data;
    }
}
}
