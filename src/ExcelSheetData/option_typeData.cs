/*
 * Builds an option_typeData from a split row holding an integer ID and a description string, read
 * in that order.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class option_typeData
    {
        //ID;Description

        public int ID;
        public string Description;
       
        public static option_typeData Load(string[] parts)
        {
            int index = 0;

            return new option_typeData()
            {
                ID = int.Parse(parts[index++]),
                Description = parts[index++],            
            };
        }
    }
}
