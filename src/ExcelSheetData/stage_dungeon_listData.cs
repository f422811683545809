using ExcelSheetData;
using UnityEngine;

namespace ExcelSheetData
{
/// <summary>
/// 스테이지 - 던전 - 리스트 (stage_dungeon_list)
/// </summary>
public class stage_dungeon_listData
{
    /// <summary>
    /// 던전ID
    /// [int]
    /// </summary>
	public int DungeonID;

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
    /// 리스트 종류(0: 골드 1: 젬 2: 기어 3: 힙 4: 명예의 전당 5: 마일리지)
    /// [int]
    /// </summary>
	public int ListType;

    /// <summary>
    /// 이름 (StringTable)
    /// [string]
    /// </summary>
	public string Name;

    /// <summary>
    /// 던전 시작 시간(KST)
    /// [string]
    /// </summary>
	public string DungeonStart;

    /// <summary>
    /// 던전 종료 시간(KST)
    /// [string]
    /// </summary>
	public string DungeonEnd;

    /// <summary>
    /// 시작 던전 스테이지 ID (stage_dungeon 참조)
    /// [int(Link:stage_dungeon)]
    /// </summary>
	public int StartDungeonStageID;

    /// <summary>
    /// Reads 8 cells in column order. This list has no Order or ImageIDX column. An int cell throws
    /// FormatException on empty or non-numeric text.
    /// </summary>
    public static stage_dungeon_listData Load(string[] parts)
    {
        int idx = 0;
        var Data = new stage_dungeon_listData();

        Data.DungeonID = int.Parse(parts[idx++]);
        Data.Release = int.Parse(parts[idx++]);
        Data.ListFile = parts[idx++];
        Data.ListType = int.Parse(parts[idx++]);
        Data.Name = parts[idx++];
        // Start and end times stay raw strings. Neither the time nor its zone is parsed at load,
        // so a malformed value is not rejected here.
        Data.DungeonStart = parts[idx++];
        Data.DungeonEnd = parts[idx++];
        Data.StartDungeonStageID = int.Parse(parts[idx++]);

        return Data;
    }
}
}
