/*
 * Turns one row of fifty integer columns into a record that holds a grade key and forty-nine
 * experience values, one per array slot, read strictly left to right.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_equip_grade_expData
	{
		/// <summary>
		/// Key column, parts[0]; the experience values follow it.
		/// </summary>
		public int GradeID;
		/// <summary>
		/// Sized for exactly 49 entries. Load writes every slot, so a row shorter than fifty
		/// columns fails instead of leaving trailing zeros.
		/// </summary>
		public int[] NextLevelExp = new int[49];

		/// <summary>
		/// A running index i walks parts once, and i++ after each read means NextLevelExp[k] comes
		/// from parts[k + 1]: slot 0 from parts[1] and slot 48 from parts[49].
		/// </summary>
		public static item_equip_grade_expData Load(string[] parts)
		{
			int i = 0;
			item_equip_grade_expData load = new item_equip_grade_expData();
			// int.Parse throws FormatException on an empty or non-numeric cell and
			// OverflowException past int range, so one bad cell aborts the whole row.
			load.GradeID = int.Parse(parts[i++]);
			load.NextLevelExp[0] = int.Parse(parts[i++]);
			load.NextLevelExp[1] = int.Parse(parts[i++]);
			load.NextLevelExp[2] = int.Parse(parts[i++]);
			load.NextLevelExp[3] = int.Parse(parts[i++]);
			load.NextLevelExp[4] = int.Parse(parts[i++]);
			load.NextLevelExp[5] = int.Parse(parts[i++]);
			load.NextLevelExp[6] = int.Parse(parts[i++]);
			load.NextLevelExp[7] = int.Parse(parts[i++]);
			load.NextLevelExp[8] = int.Parse(parts[i++]);
			load.NextLevelExp[9] = int.Parse(parts[i++]);
			load.NextLevelExp[10] = int.Parse(parts[i++]);
			load.NextLevelExp[11] = int.Parse(parts[i++]);
			load.NextLevelExp[12] = int.Parse(parts[i++]);
			load.NextLevelExp[13] = int.Parse(parts[i++]);
			load.NextLevelExp[14] = int.Parse(parts[i++]);
			load.NextLevelExp[15] = int.Parse(parts[i++]);
			load.NextLevelExp[16] = int.Parse(parts[i++]);
			load.NextLevelExp[17] = int.Parse(parts[i++]);
			load.NextLevelExp[18] = int.Parse(parts[i++]);
			load.NextLevelExp[19] = int.Parse(parts[i++]);
			load.NextLevelExp[20] = int.Parse(parts[i++]);
			load.NextLevelExp[21] = int.Parse(parts[i++]);
			load.NextLevelExp[22] = int.Parse(parts[i++]);
			load.NextLevelExp[23] = int.Parse(parts[i++]);
			load.NextLevelExp[24] = int.Parse(parts[i++]);
			load.NextLevelExp[25] = int.Parse(parts[i++]);
			load.NextLevelExp[26] = int.Parse(parts[i++]);
			load.NextLevelExp[27] = int.Parse(parts[i++]);
			load.NextLevelExp[28] = int.Parse(parts[i++]);
			load.NextLevelExp[29] = int.Parse(parts[i++]);
			load.NextLevelExp[30] = int.Parse(parts[i++]);
			load.NextLevelExp[31] = int.Parse(parts[i++]);
			load.NextLevelExp[32] = int.Parse(parts[i++]);
			load.NextLevelExp[33] = int.Parse(parts[i++]);
			load.NextLevelExp[34] = int.Parse(parts[i++]);
			load.NextLevelExp[35] = int.Parse(parts[i++]);
			load.NextLevelExp[36] = int.Parse(parts[i++]);
			load.NextLevelExp[37] = int.Parse(parts[i++]);
			load.NextLevelExp[38] = int.Parse(parts[i++]);
			load.NextLevelExp[39] = int.Parse(parts[i++]);
			load.NextLevelExp[40] = int.Parse(parts[i++]);
			load.NextLevelExp[41] = int.Parse(parts[i++]);
			load.NextLevelExp[42] = int.Parse(parts[i++]);
			load.NextLevelExp[43] = int.Parse(parts[i++]);
			load.NextLevelExp[44] = int.Parse(parts[i++]);
			load.NextLevelExp[45] = int.Parse(parts[i++]);
			load.NextLevelExp[46] = int.Parse(parts[i++]);
			load.NextLevelExp[47] = int.Parse(parts[i++]);
			// Last read; anything beyond parts[49] is never looked at.
			load.NextLevelExp[48] = int.Parse(parts[i++]);
			return load;
		}
	}

}
