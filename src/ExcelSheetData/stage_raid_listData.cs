using ExcelSheetData;
using UnityEngine;

namespace ExcelSheetData
{
/// <summary>
/// 스테이지 - 공격대 - 리스트 (stage_raid_list)
/// </summary>
public class stage_raid_listData
{
    /// <summary>
    /// 공격대ID
    /// [int]
    /// </summary>
	public int RaidID;

    /// <summary>
    /// 출시 여부 (0: 출시 전 1: 출시 완료 2: 출시 하지 않음)
    /// [int]
    /// </summary>
	public int Release;

    /// <summary>
    /// 리스트 파일
    /// [string]
    /// </summary>
	public string ListFile;

    /// <summary>
    /// 리스트 종류(0: 일반 1: 진행 2: 출현)
    /// [int]
    /// </summary>
	public int ListType;

    /// <summary>
    /// 리스트 종류에 따른 달 구분
    /// [int]
    /// </summary>
	public int Order;

    /// <summary>
    /// 이미지 인덱스 (0~2)
    /// [int]
    /// </summary>
	public int ImageIDX;

    /// <summary>
    /// 이름 (StringTable)
    /// [string]
    /// </summary>
	public string Name;

    /// <summary>
    /// 달에서 STAGE와 보스 난이도 오픈
    /// [int]
    /// </summary>
	public int OpenDifficulty;

    /// <summary>
    /// 달에서 오픈되는 챕터
    /// [int]
    /// </summary>
	public int OpenChapter;

    /// <summary>
    /// 달에서 오픈되는 레이드
    /// [int]
    /// </summary>
	public int OpenRaid;

    /// <summary>
    /// 레이드 시작 시간(KST)
    /// [string]
    /// </summary>
	public string RaidStart;

    /// <summary>
    /// 레이드 종료 시간(KST)
    /// [string]
    /// </summary>
	public string RaidEnd;

    /// <summary>
    /// 시작 레이드 스테이지 ID (stage_raid 참조)
    /// [int(Link:stage_raid)]
    /// </summary>
	public int StartRaidStageID;

    /// <summary>
    /// 분석용 텍스트
    /// [string]
    /// </summary>
	public string AnalyticsText;

    /// <summary>
    /// Reads 14 cells in column order. An int cell throws FormatException on empty or non-numeric
    /// text, and fewer cells throw IndexOutOfRangeException. Extra trailing cells are ignored.
    /// </summary>
    public static stage_raid_listData Load(string[] parts)
    {
        int idx = 0;
        var Data = new stage_raid_listData();

        Data.RaidID = int.Parse(parts[idx++]);
        Data.Release = int.Parse(parts[idx++]);
        Data.ListFile = parts[idx++];
        Data.ListType = int.Parse(parts[idx++]);
        Data.Order = int.Parse(parts[idx++]);
        Data.ImageIDX = int.Parse(parts[idx++]);
        Data.Name = parts[idx++];
        // The three open values sit between Name and the raid times, and none is range-checked.
        Data.OpenDifficulty = int.Parse(parts[idx++]);
        Data.OpenChapter = int.Parse(parts[idx++]);
        Data.OpenRaid = int.Parse(parts[idx++]);
        // Raid start and end stay raw strings. Neither the time nor its zone is parsed at load, so
        // a malformed value is not rejected here.
        Data.RaidStart = parts[idx++];
        Data.RaidEnd = parts[idx++];
        Data.StartRaidStageID = int.Parse(parts[idx++]);
        // AnalyticsText is the 14th and last cell and is stored as written, or as an empty string
        // if the cell is empty.
        Data.AnalyticsText = parts[idx++];

        return Data;
    }
}
}
