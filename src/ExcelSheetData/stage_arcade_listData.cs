using ExcelSheetData;
using UnityEngine;

namespace ExcelSheetData
{
/// <summary>
/// 스테이지 - 아케이드 - 리스트 (stage_arcade_list)
/// </summary>
public class stage_arcade_listData
{
    /// <summary>
    /// 아케이드ID
    /// [int]
    /// </summary>
	public int ArcadeID;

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
    /// 아케이드 시작 시간(KST)
    /// [string]
    /// </summary>
	public string ArcadeStart;

    /// <summary>
    /// 아케이드 종료 시간(KST)
    /// [string]
    /// </summary>
	public string ArcadeEnd;

    /// <summary>
    /// 시작 아케이드 스테이지 ID (stage_arcade 참조)
    /// [int(Link:stage_arcade)]
    /// </summary>
	public int StartArcadeStageID;

    /// <summary>
    /// Reads 10 cells in column order. An int cell throws FormatException on empty or non-numeric
    /// text, and fewer cells throw IndexOutOfRangeException.
    /// </summary>
    public static stage_arcade_listData Load(string[] parts)
    {
        int idx = 0;
        var Data = new stage_arcade_listData();

        Data.ArcadeID = int.Parse(parts[idx++]);
        Data.Release = int.Parse(parts[idx++]);
        Data.ListFile = parts[idx++];
        Data.ListType = int.Parse(parts[idx++]);
        Data.Order = int.Parse(parts[idx++]);
        Data.ImageIDX = int.Parse(parts[idx++]);
        Data.Name = parts[idx++];
        // Start and end times are kept as raw text. Neither the time nor its zone is parsed at
        // load, so a malformed value is not rejected here.
        Data.ArcadeStart = parts[idx++];
        Data.ArcadeEnd = parts[idx++];
        Data.StartArcadeStageID = int.Parse(parts[idx++]);

        return Data;
    }
}
}
