/*
 * Maps one sixteen-column row to an equipment model record, converting numeric cells to ints, enum
 * values or floats and copying the text cells unchanged.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class item_equip_modelData
	{
		public int ID;
		public string File;
		public string Name;
		public ClassType Class;
		public ItemType ItemType;
		public ItemGradeType ItemGrade;
		public string Prefab;
		public int OpenType;
		public int OpenQuestID;
		public int Hot;
		public int Set;
		public CurrencyType RemodelCostType;
		public float Price;
		public float Sale;
		public int Open;
		public int Release;

		public static item_equip_modelData Load(string[] parts)
		{
			int i = 0;
			item_equip_modelData load = new item_equip_modelData();
			load.ID = int.Parse(parts[i++]);
			load.File = parts[i++];
			load.Name = parts[i++];
			// Casting a parsed int to an enum does not check that it is a defined member, so an
			// unknown code is stored as-is.
			load.Class = (ClassType)int.Parse(parts[i++]);
			load.ItemType = (ItemType)int.Parse(parts[i++]);
			load.ItemGrade = (ItemGradeType)int.Parse(parts[i++]);
			load.Prefab = parts[i++];
			load.OpenType = int.Parse(parts[i++]);
			load.OpenQuestID = int.Parse(parts[i++]);
			load.Hot = int.Parse(parts[i++]);
			load.Set = int.Parse(parts[i++]);
			load.RemodelCostType = (CurrencyType)int.Parse(parts[i++]);
			// Parsing with the invariant culture keeps a period as the decimal separator whatever
			// the device locale, so "1.5" reads as 1.5 everywhere.
			load.Price = float.Parse(parts[i++], System.Globalization.CultureInfo.InvariantCulture);
			load.Sale = float.Parse(parts[i++], System.Globalization.CultureInfo.InvariantCulture);
			load.Open = int.Parse(parts[i++]);
			load.Release = int.Parse(parts[i++]);
			return load;
		}
	}

}
