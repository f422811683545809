/*
 * Reads a seventeen-column row: three integer keys, then seven SpiritPoint values and seven
 * CombinePrice values, each array filled in index order.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_pet_combineData
	{
		public int ItemID;
		public int SpiritGroup;
		public int SpiritAttribute;
		public int[] SpiritPoint = new int[7];
		public int[] CombinePrice = new int[7];

		public static item_pet_combineData Load(string[] parts)
		{
			int i = 0;
			item_pet_combineData load = new item_pet_combineData();
			// Any parse failure throws, so no partly filled record reaches the caller.
			load.ItemID = int.Parse(parts[i++]);
			load.SpiritGroup = int.Parse(parts[i++]);
			load.SpiritAttribute = int.Parse(parts[i++]);
			// SpiritPoint[k] comes from parts[3 + k] and CombinePrice[k] from parts[10 + k]; for k
			// = 6 those are parts[9] and parts[16], the last column read.
			load.SpiritPoint[0] = int.Parse(parts[i++]);
			load.SpiritPoint[1] = int.Parse(parts[i++]);
			load.SpiritPoint[2] = int.Parse(parts[i++]);
			load.SpiritPoint[3] = int.Parse(parts[i++]);
			load.SpiritPoint[4] = int.Parse(parts[i++]);
			load.SpiritPoint[5] = int.Parse(parts[i++]);
			load.SpiritPoint[6] = int.Parse(parts[i++]);
			load.CombinePrice[0] = int.Parse(parts[i++]);
			load.CombinePrice[1] = int.Parse(parts[i++]);
			load.CombinePrice[2] = int.Parse(parts[i++]);
			load.CombinePrice[3] = int.Parse(parts[i++]);
			load.CombinePrice[4] = int.Parse(parts[i++]);
			load.CombinePrice[5] = int.Parse(parts[i++]);
			load.CombinePrice[6] = int.Parse(parts[i++]);
			return load;
		}
	}

}
