using ExcelSheetData;
using UnityEngine;

namespace ExcelSheetData
{
/// <summary>
/// 스테이지 - 아레나 - 주간 랭킹 (stage_arena_weekly_ranking)
/// </summary>
public class stage_arena_weekly_rankingData
{
    /// <summary>
    /// 랭킹 ID
    /// [int]
    /// </summary>
	public int RankingID;

    /// <summary>
    /// 랭킹 파일명
    /// [string]
    /// </summary>
	public string File;

    /// <summary>
    /// 랭킹 ID에 해당하는 이름 (StringTable)
    /// [string]
    /// </summary>
	public string Name;

    /// <summary>
    /// 기준 포인트
    /// [int]
    /// </summary>
	public int StandardPoint;

    /// <summary>
    /// 기준 랭킹의 최소
    /// [int]
    /// </summary>
	public int RankingMin;

    /// <summary>
    /// 기준 랭킹
    /// [int]
    /// </summary>
	public int StandardRanking;

    /// <summary>
    /// 주간 초기화 포인트
    /// [int]
    /// </summary>
	public int WeeklyResetPoint;

    /// <summary>
    /// 보상 타입
    /// [int(RewardType)]
    /// </summary>
	public RewardType RewardType;

    /// <summary>
    /// 보상 관련 ID(화폐 아이템 ID)
    /// [int]
    /// </summary>
	public int RewardItem;

    /// <summary>
    /// 보상 수치(RewardType에 해당하는 수치)
    /// [int]
    /// </summary>
	public int RewardValue;

    /// <summary>
    /// Reads 10 cells in column order. An int cell throws FormatException on empty or non-numeric
    /// text, and fewer cells throw IndexOutOfRangeException.
    /// </summary>
    public static stage_arena_weekly_rankingData Load(string[] parts)
    {
        int idx = 0;
        var Data = new stage_arena_weekly_rankingData();

        Data.RankingID = int.Parse(parts[idx++]);
        Data.File = parts[idx++];
        Data.Name = parts[idx++];
        Data.StandardPoint = int.Parse(parts[idx++]);
        Data.RankingMin = int.Parse(parts[idx++]);
        Data.StandardRanking = int.Parse(parts[idx++]);
        Data.WeeklyResetPoint = int.Parse(parts[idx++]);
        // The field named RewardType shares its name with the enum, and C# resolves the name in
        // the cast to the type. The cast accepts any integer, so an undefined code is stored
        // without error.
        Data.RewardType = (RewardType)int.Parse(parts[idx++]);
        Data.RewardItem = int.Parse(parts[idx++]);
        Data.RewardValue = int.Parse(parts[idx++]);

        return Data;
    }
}
}
