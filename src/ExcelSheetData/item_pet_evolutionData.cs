/*
 * Parses a twelve-column row into a grade key, a gold amount and five item ID and count pairs,
 * using the same column layout as the equipment evolution table.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_pet_evolutionData
	{
		public int PetTypeGrade;
		public int NeedsGold;
		public int[] NeedsItemID = new int[5];
		public int[] NeedsItemNum = new int[5];

		public static item_pet_evolutionData Load(string[] parts)
		{
			int i = 0;
			item_pet_evolutionData load = new item_pet_evolutionData();
			load.PetTypeGrade = int.Parse(parts[i++]);
			load.NeedsGold = int.Parse(parts[i++]);
			// NeedsItemID[k] reads parts[2 + k] and NeedsItemNum[k] reads parts[7 + k].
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
			return load;
		}
	}

}
