/*
 * Turns one split row of the option carving sheet into an option_carvingData, parsing its three
 * integer cells in header order; a short row or a non-integer cell throws.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class option_carvingData
    {
        //ID;GoldPrice;ChangeChance

        public int ID;
        public int GoldPrice;
        public int ChangeChance;      
        public static option_carvingData Load(string[] parts)
        {
            int index = 0;

            return new option_carvingData()
            {
                ID = int.Parse(parts[index++]),
                GoldPrice = int.Parse(parts[index++]),
                ChangeChance = int.Parse(parts[index++]),            
            };
        }
    }
}
