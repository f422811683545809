/*
 * Builds a material item record from a nineteen-column row: identity and classification cells, a
 * description, four item IDs with four counts, and a trailing Release value.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_materialData
	{
		public int ItemID;
		public string Name;
		public int OpenChapter;
		public ItemType ItemType;
		public ItemGradeType ItemGrade;
		public ClassType Class;
		public int OptionCode;
		public int SetOption;
		public int DropLevel;
		public string Description;
		/// <summary>
		/// Filled from parts[10..13], while Num is filled from parts[14..17], so NeedsItemID[k] and
		/// Num[k] sit four columns apart.
		/// </summary>
		public int[] NeedsItemID = new int[4];
		public int[] Num = new int[4];
		public int Release;

		public static item_materialData Load(string[] parts)
		{
			int i = 0;
			item_materialData load = new item_materialData();
			load.ItemID = int.Parse(parts[i++]);
			load.Name = parts[i++];
			load.OpenChapter = int.Parse(parts[i++]);
			load.ItemType = (ItemType)int.Parse(parts[i++]);
			load.ItemGrade = (ItemGradeType)int.Parse(parts[i++]);
			load.Class = (ClassType)int.Parse(parts[i++]);
			load.OptionCode = int.Parse(parts[i++]);
			load.SetOption = int.Parse(parts[i++]);
			load.DropLevel = int.Parse(parts[i++]);
			// Name and Description are stored as the raw cell text, so an empty cell gives an
			// empty string.
			load.Description = parts[i++];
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
