/*
 * Inventory categories, where kNone (0) is a separate member from kInvenNone (6).
 */
namespace ExcelSheetData
{
	public enum Category
	{
		kNone = 0,
		kInvenWeapon = 1,
		kInvenArmor = 2,
		kInvenAccessory = 3,
		kInvenPet = 4,
		kInvenUseitem = 5,
		kInvenNone = 6,
	}
}
