/*
 * Builds a scenario_textData from a split row: an integer ID from cell 0 and the text from cell 1,
 * stored as is.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class scenario_textData
    {
        //ID;Text

        public int ID;
        public string Text;      
       
        public static scenario_textData Load(string[] parts)
        {
            int index = 0;

            return new scenario_textData()
            {
                ID = int.Parse(parts[index++]),
                Text = parts[index++],            
            };
        }
    }
}
