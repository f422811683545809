/*
 * Converts a three-column row into an ID, a set option ID and a Chance integer, in that column
 * order; parse failures throw.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_set_option_randomData
	{
		public int ID;
		public int SetOptionID;
		public int Chance;

		public static item_set_option_randomData Load(string[] parts)
		{
			int i = 0;
			item_set_option_randomData load = new item_set_option_randomData();
			load.ID = int.Parse(parts[i++]);
			load.SetOptionID = int.Parse(parts[i++]);
			load.Chance = int.Parse(parts[i++]);
			return load;
		}
	}

}
