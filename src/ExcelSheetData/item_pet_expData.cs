/*
 * Turns one row of forty-nine integer columns into an experience table. Unlike the other tables
 * here it has no key column, so parts[0] is already the first value.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_pet_expData
	{
		/// <summary>
		/// Fixed at 49 entries, one per column. The array is created with the object, so it is not
		/// null even before Load fills it.
		/// </summary>
		public int[] NextGradeExp = new int[49];

		/// <summary>
		/// With no ID field, the record carries nothing that identifies which row it came from.
		/// </summary>
		public static item_pet_expData Load(string[] parts)
		{
			// Starting i at 0 and reading with i++ maps NextGradeExp[k] to parts[k]: slot 0 from
			// parts[0], slot 48 from parts[48].
			int i = 0;
			item_pet_expData load = new item_pet_expData();
			// A blank, non-numeric or out-of-range cell throws from int.Parse, and a row under 49
			// cells throws IndexOutOfRangeException, so the record is never half built.
			load.NextGradeExp[0] = int.Parse(parts[i++]);
			load.NextGradeExp[1] = int.Parse(parts[i++]);
			load.NextGradeExp[2] = int.Parse(parts[i++]);
			load.NextGradeExp[3] = int.Parse(parts[i++]);
			load.NextGradeExp[4] = int.Parse(parts[i++]);
			load.NextGradeExp[5] = int.Parse(parts[i++]);
			load.NextGradeExp[6] = int.Parse(parts[i++]);
			load.NextGradeExp[7] = int.Parse(parts[i++]);
			load.NextGradeExp[8] = int.Parse(parts[i++]);
			load.NextGradeExp[9] = int.Parse(parts[i++]);
			load.NextGradeExp[10] = int.Parse(parts[i++]);
			load.NextGradeExp[11] = int.Parse(parts[i++]);
			load.NextGradeExp[12] = int.Parse(parts[i++]);
			load.NextGradeExp[13] = int.Parse(parts[i++]);
			load.NextGradeExp[14] = int.Parse(parts[i++]);
			load.NextGradeExp[15] = int.Parse(parts[i++]);
			load.NextGradeExp[16] = int.Parse(parts[i++]);
			load.NextGradeExp[17] = int.Parse(parts[i++]);
			load.NextGradeExp[18] = int.Parse(parts[i++]);
			load.NextGradeExp[19] = int.Parse(parts[i++]);
			load.NextGradeExp[20] = int.Parse(parts[i++]);
			load.NextGradeExp[21] = int.Parse(parts[i++]);
			load.NextGradeExp[22] = int.Parse(parts[i++]);
			load.NextGradeExp[23] = int.Parse(parts[i++]);
			load.NextGradeExp[24] = int.Parse(parts[i++]);
			load.NextGradeExp[25] = int.Parse(parts[i++]);
			load.NextGradeExp[26] = int.Parse(parts[i++]);
			load.NextGradeExp[27] = int.Parse(parts[i++]);
			load.NextGradeExp[28] = int.Parse(parts[i++]);
			load.NextGradeExp[29] = int.Parse(parts[i++]);
			load.NextGradeExp[30] = int.Parse(parts[i++]);
			load.NextGradeExp[31] = int.Parse(parts[i++]);
			load.NextGradeExp[32] = int.Parse(parts[i++]);
			load.NextGradeExp[33] = int.Parse(parts[i++]);
			load.NextGradeExp[34] = int.Parse(parts[i++]);
			load.NextGradeExp[35] = int.Parse(parts[i++]);
			load.NextGradeExp[36] = int.Parse(parts[i++]);
			load.NextGradeExp[37] = int.Parse(parts[i++]);
			load.NextGradeExp[38] = int.Parse(parts[i++]);
			load.NextGradeExp[39] = int.Parse(parts[i++]);
			load.NextGradeExp[40] = int.Parse(parts[i++]);
			load.NextGradeExp[41] = int.Parse(parts[i++]);
			load.NextGradeExp[42] = int.Parse(parts[i++]);
			load.NextGradeExp[43] = int.Parse(parts[i++]);
			load.NextGradeExp[44] = int.Parse(parts[i++]);
			load.NextGradeExp[45] = int.Parse(parts[i++]);
			load.NextGradeExp[46] = int.Parse(parts[i++]);
			load.NextGradeExp[47] = int.Parse(parts[i++]);
			// Last read; a fiftieth cell, if present, is ignored.
			load.NextGradeExp[48] = int.Parse(parts[i++]);
			return load;
		}
	}

}
