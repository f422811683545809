/*
 * Reads a thirteen-column row into two integer keys, five item IDs, five counts and a Release
 * value.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_set_option_carvingData
	{
		public int SetOptionType;
		public int SetOptionID;
		public int[] NeedsItemID = new int[5];
		public int[] NeedsItemNum = new int[5];
		public int Release;

		/// <summary>
		/// A short row throws before Release is read, so nothing partial is returned.
		/// </summary>
		public static item_set_option_carvingData Load(string[] parts)
		{
			int i = 0;
			item_set_option_carvingData load = new item_set_option_carvingData();
			load.SetOptionType = int.Parse(parts[i++]);
			load.SetOptionID = int.Parse(parts[i++]);
			// NeedsItemID[k] comes from parts[2 + k] and NeedsItemNum[k] from parts[7 + k], so k =
			// 4 reads parts[6] and parts[11]; Release is parts[12].
			load.NeedsItemID[0] = int.Parse(parts[i++]);
			load.NeedsItemID[1] = int.Parse(parts[i++]);
			load.NeedsItemID[2] = int.Parse(parts[i++]);
			load.NeedsItemID[3] = int.Parse(parts[i++]);
			load.NeedsItemID[4] = int.Parse(parts[i++]);
			load.NeedsItemNum[0] = int.Parse(parts[i++]);
			load.NeedsItemNum[1] = int.Parse(parts[i++]);
			load.NeedsItemNum[2] = int.Parse(parts[i++]);
			load.NeedsItemNum[3] = int.Parse(parts[i++]);
			load.NeedsItemNum[4] = int.Parse(parts[i++]);
			load.Release = int.Parse(parts[i++]);
			return load;
		}
	}

}
