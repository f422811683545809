/*
 * Load never reads parts, even when it is null, and returns a new instance with no fields.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_stat_option_randomData
	{
		public static item_stat_option_randomData Load(string[] parts)
		{
			item_stat_option_randomData load = new item_stat_option_randomData();
			return load;
		}
	}

}
