/*
 * Parses one sixty-one-column row into a value key plus sixty integers, filling the fixed-size
 * LevelValue array in column order with a single advancing index.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_level_valueData
	{
		/// <summary>
		/// Taken from parts[0]; every later column is a level value.
		/// </summary>
		public int ValueID;
		/// <summary>
		/// Fixed at 60 slots by this initializer. Load assigns all of them, so the row must carry
		/// at least 61 cells.
		/// </summary>
		public int[] LevelValue = new int[60];

		/// <summary>
		/// The caller supplies a row already split into cells. Load neither trims nor checks its
		/// length, and the first missing cell raises IndexOutOfRangeException.
		/// </summary>
		public static item_level_valueData Load(string[] parts)
		{
			// i is incremented after each read, so LevelValue[k] takes parts[k + 1]: LevelValue[0]
			// from parts[1], LevelValue[59] from parts[60].
			int i = 0;
			item_level_valueData load = new item_level_valueData();
			load.ValueID = int.Parse(parts[i++]);
			// int.Parse rejects empty cells and decimals such as "1.5", so a blank or fractional
			// cell makes the whole row fail.
			load.LevelValue[0] = int.Parse(parts[i++]);
			load.LevelValue[1] = int.Parse(parts[i++]);
			load.LevelValue[2] = int.Parse(parts[i++]);
			load.LevelValue[3] = int.Parse(parts[i++]);
			load.LevelValue[4] = int.Parse(parts[i++]);
			load.LevelValue[5] = int.Parse(parts[i++]);
			load.LevelValue[6] = int.Parse(parts[i++]);
			load.LevelValue[7] = int.Parse(parts[i++]);
			load.LevelValue[8] = int.Parse(parts[i++]);
			load.LevelValue[9] = int.Parse(parts[i++]);
			load.LevelValue[10] = int.Parse(parts[i++]);
			load.LevelValue[11] = int.Parse(parts[i++]);
			load.LevelValue[12] = int.Parse(parts[i++]);
			load.LevelValue[13] = int.Parse(parts[i++]);
			load.LevelValue[14] = int.Parse(parts[i++]);
			load.LevelValue[15] = int.Parse(parts[i++]);
			load.LevelValue[16] = int.Parse(parts[i++]);
			load.LevelValue[17] = int.Parse(parts[i++]);
			load.LevelValue[18] = int.Parse(parts[i++]);
			load.LevelValue[19] = int.Parse(parts[i++]);
			load.LevelValue[20] = int.Parse(parts[i++]);
			load.LevelValue[21] = int.Parse(parts[i++]);
			load.LevelValue[22] = int.Parse(parts[i++]);
			load.LevelValue[23] = int.Parse(parts[i++]);
			load.LevelValue[24] = int.Parse(parts[i++]);
			load.LevelValue[25] = int.Parse(parts[i++]);
			load.LevelValue[26] = int.Parse(parts[i++]);
			load.LevelValue[27] = int.Parse(parts[i++]);
			load.LevelValue[28] = int.Parse(parts[i++]);
			load.LevelValue[29] = int.Parse(parts[i++]);
			load.LevelValue[30] = int.Parse(parts[i++]);
			load.LevelValue[31] = int.Parse(parts[i++]);
			load.LevelValue[32] = int.Parse(parts[i++]);
			load.LevelValue[33] = int.Parse(parts[i++]);
			load.LevelValue[34] = int.Parse(parts[i++]);
			load.LevelValue[35] = int.Parse(parts[i++]);
			load.LevelValue[36] = int.Parse(parts[i++]);
			load.LevelValue[37] = int.Parse(parts[i++]);
			load.LevelValue[38] = int.Parse(parts[i++]);
			load.LevelValue[39] = int.Parse(parts[i++]);
			load.LevelValue[40] = int.Parse(parts[i++]);
			load.LevelValue[41] = int.Parse(parts[i++]);
			load.LevelValue[42] = int.Parse(parts[i++]);
			load.LevelValue[43] = int.Parse(parts[i++]);
			load.LevelValue[44] = int.Parse(parts[i++]);
			load.LevelValue[45] = int.Parse(parts[i++]);
			load.LevelValue[46] = int.Parse(parts[i++]);
			load.LevelValue[47] = int.Parse(parts[i++]);
			load.LevelValue[48] = int.Parse(parts[i++]);
			load.LevelValue[49] = int.Parse(parts[i++]);
			load.LevelValue[50] = int.Parse(parts[i++]);
			load.LevelValue[51] = int.Parse(parts[i++]);
			load.LevelValue[52] = int.Parse(parts[i++]);
			load.LevelValue[53] = int.Parse(parts[i++]);
			load.LevelValue[54] = int.Parse(parts[i++]);
			load.LevelValue[55] = int.Parse(parts[i++]);
			load.LevelValue[56] = int.Parse(parts[i++]);
			load.LevelValue[57] = int.Parse(parts[i++]);
			load.LevelValue[58] = int.Parse(parts[i++]);
			// Final column read; cells past parts[60] are ignored.
			load.LevelValue[59] = int.Parse(parts[i++]);
			return load;
		}
	}

}
