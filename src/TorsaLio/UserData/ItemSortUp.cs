/*
 * Orders inventory entries for display by ranking two key/value pairs on a fixed chain of keys,
 * moving to the next key only when the current one ties. The dictionary key of each pair is never
 * read; every comparison looks only at the value. Each Compare first looks up static data for both
 * sides through Hub.data_mgr. An entry whose lookup returns null is placed after any entry whose
 * lookup succeeds, and two failed lookups compare equal. Most keys order from low to high, but
 * IsTypeSort is compared the other way round, so higher results come first.
 */
using System.Collections;
using System.Collections.Generic;
using ExcelSheetData;

namespace TorsaLio.UserData
{
	/// <summary>
	/// Equipment order led by level, then IsEquipSort, grade type, IsTypeSort (reversed), data_id,
	/// set_option_id and finally item_id. For example, levels 5 and 3 return 1, so the level 5
	/// entry sorts after the level 3 one.
	/// </summary>
	public class ItemSortUpCompareLevel : IComparer<KeyValuePair<long, EquipmentItem>>
	{
		public int Compare(KeyValuePair<long, EquipmentItem> x, KeyValuePair<long, EquipmentItem> y)
		{
			// The looked-up records are only tested for null; every key compared below is read
			// from the item itself, not from this data.
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);

			if(data1 != null && data2 != null)
			{
				if(x.Value.level > y.Value.level) return 1;
				else if(x.Value.level < y.Value.level) return -1;
				else
				{
					// Each getter can be called up to twice per side, once for each inequality,
					// and only when every earlier key in the chain tied.
					if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
					else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
					else
					{
						if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
						else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
						else
						{
							// The result is reversed against the other keys. If x gives 2 and y
							// gives 1, this returns -1 and x goes first.
							if(x.Value.IsTypeSort() > y.Value.IsTypeSort()) return -1;
							else if(x.Value.IsTypeSort() < y.Value.IsTypeSort()) return 1;
							else
							{
								if(x.Value.data_id > y.Value.data_id) return 1;
								else if(x.Value.data_id < y.Value.data_id) return -1;
								else
								{
									// When set_option_id also ties, item_id decides through
									// CompareTo. Two entries therefore compare equal here only if
									// they share item_id as well.
									if(x.Value.set_option_id > y.Value.set_option_id) return 1;
									else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
									else return x.Value.item_id.CompareTo(y.Value.item_id);
								}
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				// Only y's lookup failed, so x sorts ahead of it.
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			// Neither side has item data, so both are treated as equal and no item key is checked.
			return 0;
		}
	}

	/// <summary>
	/// Equipment order that uses the same keys as the level order with a different priority:
	/// IsTypeSort (reversed), data_id, IsEquipSort, grade type, level, set_option_id, then item_id.
	/// </summary>
	public class ItemSortUpCompareType : IComparer<KeyValuePair<long, EquipmentItem>>
	{
		public int Compare(KeyValuePair<long, EquipmentItem> x, KeyValuePair<long, EquipmentItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				// Higher IsTypeSort comes first. On a tie, data_id is compared from low to high
				// before equip state, grade and level are checked.
				if(x.Value.IsTypeSort() > y.Value.IsTypeSort()) return -1;
				else if(x.Value.IsTypeSort() < y.Value.IsTypeSort()) return 1;
				else
				{
					if(x.Value.data_id > y.Value.data_id) return 1;
					else if(x.Value.data_id < y.Value.data_id) return -1;
					else
					{
						if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
						else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
						else
						{
							if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
							else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
							else
							{
								if(x.Value.level > y.Value.level) return 1;
								else if(x.Value.level < y.Value.level) return -1;
								else
								{
									if(x.Value.set_option_id > y.Value.set_option_id) return 1;
									else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
									else return x.Value.item_id.CompareTo(y.Value.item_id);
								}
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				// Only x has item data, so it goes first.
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Equipment order led by set_option_id, then IsEquipSort, grade type, level, IsTypeSort
	/// (reversed), data_id and item_id.
	/// </summary>
	public class ItemSortUpCompareMagic : IComparer<KeyValuePair<long, EquipmentItem>>
	{
		public int Compare(KeyValuePair<long, EquipmentItem> x, KeyValuePair<long, EquipmentItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				// For example, set_option_id 4 against 7 returns -1, so the entry with 4 sorts
				// first whatever its level or grade.
				if(x.Value.set_option_id > y.Value.set_option_id) return 1;
				else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
				else
				{
					if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
					else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
					else
					{
						if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
						else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
						else
						{
							if(x.Value.level > y.Value.level) return 1;
							else if(x.Value.level < y.Value.level) return -1;
							else
							{
								if(x.Value.IsTypeSort() > y.Value.IsTypeSort()) return -1;
								else if(x.Value.IsTypeSort() < y.Value.IsTypeSort()) return 1;
								else
								{
									if(x.Value.data_id > y.Value.data_id) return 1;
									else if(x.Value.data_id < y.Value.data_id) return -1;
									else return x.Value.item_id.CompareTo(y.Value.item_id);
								}
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Equipment order led by item_id, followed by IsEquipSort, grade type, level, IsTypeSort
	/// (reversed), data_id and set_option_id.
	/// </summary>
	public class ItemSortUpCompareGetTime : IComparer<KeyValuePair<long, EquipmentItem>>
	{
		public int Compare(KeyValuePair<long, EquipmentItem> x, KeyValuePair<long, EquipmentItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				// Because item_id is compared first, the later keys matter only for two entries
				// with the same item_id. For example, 120 against 98 returns 1.
				if(x.Value.item_id > y.Value.item_id) return 1;
				else if(x.Value.item_id < y.Value.item_id) return -1;
				else
				{
					if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
					else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
					else
					{
						if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
						else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
						else
						{
							if(x.Value.level > y.Value.level) return 1;
							else if(x.Value.level < y.Value.level) return -1;
							else
							{
								if(x.Value.IsTypeSort() > y.Value.IsTypeSort()) return -1;
								else if(x.Value.IsTypeSort() < y.Value.IsTypeSort()) return 1;
								else
								{
									if(x.Value.data_id > y.Value.data_id) return 1;
									else if(x.Value.data_id < y.Value.data_id) return -1;
									else
									{
										// When every key ties, the result is 0. item_id was
										// already compared at the top, so it is not used again as
										// a final tie-break.
										if(x.Value.set_option_id > y.Value.set_option_id) return 1;
										else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
										else return 0;								
									}
								}
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				// Only x has item data, so x sorts ahead.
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			// Both lookups failed, so the pair compares equal.
			return 0;
		}
	}

	/// <summary>
	/// Pet order: IsEquipSort, grade type, level, data_id, set_option_id, then item_id. None of the
	/// pet comparers read IsTypeSort.
	/// </summary>
	public class PetSortUpCompareNormal : IComparer<KeyValuePair<long, PetItem>>
	{
		public int Compare(KeyValuePair<long, PetItem> x, KeyValuePair<long, PetItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);

			if(data1 != null && data2 != null)
			{
				// Lower IsEquipSort results come first. Later keys are consulted only when both
				// sides return the same value.
				if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
				else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
				else
				{
					if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
					else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
					else
					{
						if(x.Value.level > y.Value.level) return 1;
						else if(x.Value.level < y.Value.level) return -1;
						else
						{
							if(x.Value.data_id > y.Value.data_id) return 1;
							else if(x.Value.data_id < y.Value.data_id) return -1;
							else
							{
								if(x.Value.set_option_id > y.Value.set_option_id) return 1;
								else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
								else return x.Value.item_id.CompareTo(y.Value.item_id);
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				// Only x has item data, so x sorts ahead; the reverse case follows.
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Pet order that matches the normal pet order except that grade type and IsEquipSort swap
	/// priority: grade type, IsEquipSort, level, data_id, set_option_id, item_id.
	/// </summary>
	public class PetSortUpCompareGrade : IComparer<KeyValuePair<long, PetItem>>
	{
		public int Compare(KeyValuePair<long, PetItem> x, KeyValuePair<long, PetItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
				else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
				else
				{
					if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
					else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
					else
					{
						if(x.Value.level > y.Value.level) return 1;
						else if(x.Value.level < y.Value.level) return -1;
						else
						{
							if(x.Value.data_id > y.Value.data_id) return 1;
							else if(x.Value.data_id < y.Value.data_id) return -1;
							else
							{
								if(x.Value.set_option_id > y.Value.set_option_id) return 1;
								else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
								else return x.Value.item_id.CompareTo(y.Value.item_id);
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Pet order led by level, then IsEquipSort, grade type, data_id, set_option_id and item_id.
	/// </summary>
	public class PetSortUpCompareLevel : IComparer<KeyValuePair<long, PetItem>>
	{
		public int Compare(KeyValuePair<long, PetItem> x, KeyValuePair<long, PetItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				if(x.Value.level > y.Value.level) return 1;
				else if(x.Value.level < y.Value.level) return -1;
				else
				{
					if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
					else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
					else
					{
						if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
						else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
						else
						{
							if(x.Value.data_id > y.Value.data_id) return 1;
							else if(x.Value.data_id < y.Value.data_id) return -1;
							else
							{
								if(x.Value.set_option_id > y.Value.set_option_id) return 1;
								else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
								else return x.Value.item_id.CompareTo(y.Value.item_id);
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Pet order led by data_id, then IsEquipSort, grade type, level, set_option_id and item_id.
	/// The equipment type order starts with IsTypeSort instead.
	/// </summary>
	public class PetSortUpCompareType : IComparer<KeyValuePair<long, PetItem>>
	{
		public int Compare(KeyValuePair<long, PetItem> x, KeyValuePair<long, PetItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				// Entries sharing a data_id end up next to each other. Within that group they are
				// separated by equip state, grade and level.
				if(x.Value.data_id > y.Value.data_id) return 1;
				else if(x.Value.data_id < y.Value.data_id) return -1;
				else
				{
					if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
					else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
					else
					{
						if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
						else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
						else
						{
							if(x.Value.level > y.Value.level) return 1;
							else if(x.Value.level < y.Value.level) return -1;
							else
							{
								if(x.Value.set_option_id > y.Value.set_option_id) return 1;
								else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
								else return x.Value.item_id.CompareTo(y.Value.item_id);
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Pet order led by set_option_id, then IsEquipSort, grade type, level, data_id and item_id.
	/// </summary>
	public class PetSortUpCompareMagic : IComparer<KeyValuePair<long, PetItem>>
	{
		public int Compare(KeyValuePair<long, PetItem> x, KeyValuePair<long, PetItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				if(x.Value.set_option_id > y.Value.set_option_id) return 1;
				else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
				else
				{
					if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
					else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
					else
					{
						if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
						else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
						else
						{
							if(x.Value.level > y.Value.level) return 1;
							else if(x.Value.level < y.Value.level) return -1;
							else
							{
								if(x.Value.data_id > y.Value.data_id) return 1;
								else if(x.Value.data_id < y.Value.data_id) return -1;
								else return x.Value.item_id.CompareTo(y.Value.item_id);
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Pet order led by item_id, then IsEquipSort, grade type, level, data_id and set_option_id. A
	/// full tie returns 0 without a further item_id check.
	/// </summary>
	public class PetSortUpCompareGetTime : IComparer<KeyValuePair<long, PetItem>>
	{
		public int Compare(KeyValuePair<long, PetItem> x, KeyValuePair<long, PetItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				// Later keys can only break a tie between two entries whose item_id is equal.
				if(x.Value.item_id > y.Value.item_id) return 1;
				else if(x.Value.item_id < y.Value.item_id) return -1;
				else
				{
					if(x.Value.IsEquipSort() > y.Value.IsEquipSort()) return 1;
					else if(x.Value.IsEquipSort() < y.Value.IsEquipSort()) return -1;
					else
					{
						if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
						else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
						else
						{
							if(x.Value.level > y.Value.level) return 1;
							else if(x.Value.level < y.Value.level) return -1;
							else
							{
								if(x.Value.data_id > y.Value.data_id) return 1;
								else if(x.Value.data_id < y.Value.data_id) return -1;
								else
								{
									if(x.Value.set_option_id > y.Value.set_option_id) return 1;
									else if(x.Value.set_option_id < y.Value.set_option_id) return -1;
									else return 0;	
								}
							}
						}
					}
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Consumable order with three keys: grade type, IsTypeSort (reversed), then item_id. Level,
	/// data_id and set_option_id are not read.
	/// </summary>
	public class ConsumableItemSortUpCompareNormal : IComparer<KeyValuePair<long, ConsumableItem>>
	{
		public int Compare(KeyValuePair<long, ConsumableItem> x, KeyValuePair<long, ConsumableItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
				else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
				else
				{
					// Higher IsTypeSort comes first. If both sides match, item_id settles the
					// order through CompareTo.
					if(x.Value.IsTypeSort() > y.Value.IsTypeSort()) return -1;
					else if(x.Value.IsTypeSort() < y.Value.IsTypeSort()) return 1;
					else return x.Value.item_id.CompareTo(y.Value.item_id);
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}

			return 0;
		}
	}
	
	/// <summary>
	/// Uses the same chain as the normal consumable order, key for key, so both give the same
	/// result for any pair.
	/// </summary>
	public class ConsumableItemSortUpCompareGrade : IComparer<KeyValuePair<long, ConsumableItem>>
	{
		public int Compare(KeyValuePair<long, ConsumableItem> x, KeyValuePair<long, ConsumableItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
				else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
				else
				{
					if(x.Value.IsTypeSort() > y.Value.IsTypeSort()) return -1;
					else if(x.Value.IsTypeSort() < y.Value.IsTypeSort()) return 1;
					else return x.Value.item_id.CompareTo(y.Value.item_id);
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			
			return 0;
		}
	}
	
	/// <summary>
	/// Consumable order led by IsTypeSort (reversed), then grade type, then item_id.
	/// </summary>
	public class ConsumableItemSortUpCompareType : IComparer<KeyValuePair<long, ConsumableItem>>
	{
		public int Compare(KeyValuePair<long, ConsumableItem> x, KeyValuePair<long, ConsumableItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				// For example, IsTypeSort 3 against 1 returns -1, so the first entry goes ahead
				// regardless of grade.
				if(x.Value.IsTypeSort() > y.Value.IsTypeSort()) return -1;
				else if(x.Value.IsTypeSort() < y.Value.IsTypeSort()) return 1;
				else
				{
					if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
					else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
					else 
					{
						return x.Value.item_id.CompareTo(y.Value.item_id);
					}
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			
			return 0;
		}
	}
	
	/// <summary>
	/// Consumable order led by item_id, then grade type, then IsTypeSort (reversed), with 0 on a
	/// full tie.
	/// </summary>
	public class ConsumableItemSortUpCompareGetTime : IComparer<KeyValuePair<long, ConsumableItem>>
	{
		public int Compare(KeyValuePair<long, ConsumableItem> x, KeyValuePair<long, ConsumableItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				// item_id decides almost every pair. Grade and IsTypeSort only matter when both
				// entries carry the same item_id.
				if(x.Value.item_id > y.Value.item_id) return 1;
				else if(x.Value.item_id < y.Value.item_id) return -1;
				else
				{
					if(x.Value.GetItemGradeType() > y.Value.GetItemGradeType()) return 1;
					else if(x.Value.GetItemGradeType() < y.Value.GetItemGradeType()) return -1;
					else
					{
						if(x.Value.IsTypeSort() > y.Value.IsTypeSort()) return -1;
						else if(x.Value.IsTypeSort() < y.Value.IsTypeSort()) return 1;
						else return 0;
					}
				}
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			
			return 0;
		}
	}

	/// <summary>
	/// Rune records ranked with the highest ItemID first. Each side's ItemID is used to fetch the
	/// rune record again, and the fetched records are compared rather than the values passed in.
	/// </summary>
	public class RuneMixSortCompare : IComparer<KeyValuePair<int, ExcelSheetData.item_runeData>>
	{
		public int Compare(KeyValuePair<int, ExcelSheetData.item_runeData> x, KeyValuePair<int, ExcelSheetData.item_runeData> y)
		{
			// The lookup key is the value's own ItemID. A null result means the rune table has no
			// row for it, and that side sorts last.
			ExcelSheetData.item_runeData data1 = Hub.data_mgr.GetItemRuneData(x.Value.ItemID);
			ExcelSheetData.item_runeData data2 = Hub.data_mgr.GetItemRuneData(y.Value.ItemID);
			
			if(data1 != null && data2 != null)
			{
				// Descending: ItemID 300 against 250 returns -1, so 300 comes first. Equal ItemIDs
				// compare as 0.
				if(data1.ItemID > data2.ItemID) return -1;
				else if(data1.ItemID < data2.ItemID) return 1;
				else return 0;
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			
			return 0;
		}
	}

	/// <summary>
	/// Material records ranked with the highest ItemID first, using GetItemMaterialData to refetch
	/// each side by its ItemID.
	/// </summary>
	public class ItemMixSortCompare : IComparer<KeyValuePair<int, ExcelSheetData.item_materialData>>
	{
		public int Compare(KeyValuePair<int, ExcelSheetData.item_materialData> x, KeyValuePair<int, ExcelSheetData.item_materialData> y)
		{
			ExcelSheetData.item_materialData data1 = Hub.data_mgr.GetItemMaterialData(x.Value.ItemID);
			ExcelSheetData.item_materialData data2 = Hub.data_mgr.GetItemMaterialData(y.Value.ItemID);
			
			if(data1 != null && data2 != null)
			{
				// Descending by ItemID of the fetched records. No other key is compared, so equal
				// ItemIDs tie.
				if(data1.ItemID > data2.ItemID) return -1;
				else if(data1.ItemID < data2.ItemID) return 1;
				else return 0;
			}
			else if(data1 != null)
			{
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			
			return 0;
		}
	}

	/// <summary>
	/// Consumable entries ranked only by the ID of their looked-up item data, highest first.
	/// Entries with equal ID compare equal, with no item-level tie-break.
	/// </summary>
	public class RuneEquipSortCompare : IComparer<KeyValuePair<long, ConsumableItem>>
	{
		public int Compare(KeyValuePair<long, ConsumableItem> x, KeyValuePair<long, ConsumableItem> y)
		{
			ExcelSheetData.itemData data1 = Hub.data_mgr.GetItemData(x.Value.data_id);
			ExcelSheetData.itemData data2 = Hub.data_mgr.GetItemData(y.Value.data_id);
			
			if(data1 != null && data2 != null)
			{
				// Example: IDs 50 and 40 return -1, so the entry with ID 50 sorts ahead.
				if(data1.ID > data2.ID) return -1;
				else if(data1.ID < data2.ID) return 1;
				else return 0;
			}
			else if(data1 != null)
			{
				// Only x has item data, so it is placed before y.
				return -1;
			}
			else if(data2 != null)
			{
				return 1;
			}
			
			// Both lookups failed, so the entries compare equal.
			return 0;
		}
	}
}
