using ExcelSheetData;
using UnityEngine;

namespace ExcelSheetData
{
/// <summary>
/// 스테이지 - 아레나 (stage_arena)
/// </summary>
public class stage_arenaData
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
    /// 에셋번들명 (PVE 리스트[0])
    /// [string(Path)]
    /// </summary>
    public string[] BundleName = new string[1];

    /// <summary>
    /// 프리팹이름 (PVE 리스트[0])
    /// [string]
    /// </summary>
    public string[] PrefabFile = new string[1];

    /// <summary>
    /// 이름 (StringTable)
    /// [string]
    /// </summary>
	public string Name;

    /// <summary>
    /// Reads five cells: ID, Release, one bundle/prefab pair and Name. Only index 0 of the one-slot
    /// arrays is filled. A non-numeric ID or Release throws FormatException.
    /// </summary>
    public static stage_arenaData Load(string[] parts)
    {
        int idx = 0;
        var Data = new stage_arenaData();

        Data.ID = int.Parse(parts[idx++]);
        Data.Release = int.Parse(parts[idx++]);
        Data.BundleName[0] = parts[idx++];
        Data.PrefabFile[0] = parts[idx++];
        Data.Name = parts[idx++];

        return Data;
    }
}
}
