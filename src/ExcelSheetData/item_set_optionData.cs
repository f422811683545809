/*
 * Parses a twenty-two-column set option row: six header cells, five two-value option pairs, five
 * counts and a Release value, read strictly in that order.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_set_optionData
	{
		public int ID;
		public string Name;
		public string Icon;
		public int OpenChapter;
		public ItemGradeType InchantGrade;
		public int InchantGroup;
		/// <summary>
		/// Each SetOptionN holds two adjacent cells: SetOptionN[0] from parts[4 + 2N] and
		/// SetOptionN[1] from parts[5 + 2N], so SetOption1 uses parts[6] and parts[7].
		/// </summary>
		public int[] SetOption1 = new int[2];
		public int[] SetOption2 = new int[2];
		public int[] SetOption3 = new int[2];
		public int[] SetOption4 = new int[2];
		public int[] SetOption5 = new int[2];
		/// <summary>
		/// Filled from parts[16..20] after all ten option cells; Release follows at parts[21].
		/// </summary>
		public int[] SetOptionCount = new int[5];
		public int Release;

		public static item_set_optionData Load(string[] parts)
		{
			int i = 0;
			item_set_optionData load = new item_set_optionData();
			load.ID = int.Parse(parts[i++]);
			load.Name = parts[i++];
			load.Icon = parts[i++];
			load.OpenChapter = int.Parse(parts[i++]);
			// The cell is cast to ItemGradeType without checking that the value is a defined
			// member.
			load.InchantGrade = (ItemGradeType)int.Parse(parts[i++]);
			load.InchantGroup = int.Parse(parts[i++]);
			load.SetOption1[0] = int.Parse(parts[i++]);
			load.SetOption1[1] = int.Parse(parts[i++]);
			load.SetOption2[0] = int.Parse(parts[i++]);
			load.SetOption2[1] = int.Parse(parts[i++]);
			load.SetOption3[0] = int.Parse(parts[i++]);
			load.SetOption3[1] = int.Parse(parts[i++]);
			load.SetOption4[0] = int.Parse(parts[i++]);
			load.SetOption4[1] = int.Parse(parts[i++]);
			load.SetOption5[0] = int.Parse(parts[i++]);
			load.SetOption5[1] = int.Parse(parts[i++]);
			load.SetOptionCount[0] = int.Parse(parts[i++]);
			load.SetOptionCount[1] = int.Parse(parts[i++]);
			load.SetOptionCount[2] = int.Parse(parts[i++]);
			load.SetOptionCount[3] = int.Parse(parts[i++]);
			load.SetOptionCount[4] = int.Parse(parts[i++]);
			load.Release = int.Parse(parts[i++]);
			return load;
		}
	}

}
