/*
 * Builds a rune record from thirteen columns: ID, name, grade, description, four required item
 * IDs, their four counts and a Release value.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_runeData
	{
		public int ItemID;
		public string Name;
		public ItemGradeType ItemGrade;
		public string Description;
		public int[] NeedsItemID = new int[4];
		public int[] Num = new int[4];
		public int Release;

		public static item_runeData Load(string[] parts)
		{
			int i = 0;
			item_runeData load = new item_runeData();
			load.ItemID = int.Parse(parts[i++]);
			load.Name = parts[i++];
			// The grade cell is cast to ItemGradeType without range checking.
			load.ItemGrade = (ItemGradeType)int.Parse(parts[i++]);
			load.Description = parts[i++];
			// NeedsItemID[k] reads parts[4 + k] and Num[k] reads parts[8 + k]; Release then comes
			// from parts[12].
			load.NeedsItemID[0] = int.Parse(parts[i++]);
			load.NeedsItemID[1] = int.Parse(parts[i++]);
			load.NeedsItemID[2] = int.Parse(parts[i++]);
			load.NeedsItemID[3] = int.Parse(parts[i++]);
			load.Num[0] = int.Parse(parts[i++]);
			load.Num[1] = int.Parse(parts[i++]);
			load.Num[2] = int.Parse(parts[i++]);
			load.Num[3] = int.Parse(parts[i++]);
			load.Release = int.Parse(parts[i++]);
			return load;
		}
	}

}
