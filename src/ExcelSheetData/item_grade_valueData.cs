using UnityEngine;

namespace ExcelSheetData
{
	/// <summary>
	/// Reads one eight-column row: a value key in parts[0] and seven integers into GradeValue,
	/// where GradeValue[k] comes from parts[k + 1].
	/// </summary>
	public class item_grade_valueData
	{
		public int ValueID;
		public int[] GradeValue = new int[7];

		public static item_grade_valueData Load(string[] parts)
		{
			int i = 0;
			item_grade_valueData load = new item_grade_valueData();
			// Any non-numeric cell, or a row under eight columns, throws, and no record is
			// returned.
			load.ValueID = int.Parse(parts[i++]);
			load.GradeValue[0] = int.Parse(parts[i++]);
			load.GradeValue[1] = int.Parse(parts[i++]);
			load.GradeValue[2] = int.Parse(parts[i++]);
			load.GradeValue[3] = int.Parse(parts[i++]);
			load.GradeValue[4] = int.Parse(parts[i++]);
			load.GradeValue[5] = int.Parse(parts[i++]);
			load.GradeValue[6] = int.Parse(parts[i++]);
			return load;
		}
	}

}
