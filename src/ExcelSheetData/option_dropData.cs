/*
 * Reads one split row of the option drop sheet into an ID and ten drop codes, 11 integer cells in
 * header order.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class option_dropData
    {
        //ID;Dropcode01;Dropcode02;Dropcode03;Dropcode04;Dropcode05;Dropcode06;Dropcode07;Dropcode08;Dropcode09;Dropcode10

        public int ID;
        /// <summary>
        /// Ten slots from the initializer; column DropcodeNN (01 to 10) comes from cell NN and
        /// lands at index NN minus 1, so Dropcode10 is cell 10 in Dropcode[9].
        /// </summary>
        public int[] Dropcode = new int[10];

        public static option_dropData Load(string[] parts)
        {
            int index = 0;

            return new option_dropData()
            {
                ID = int.Parse(parts[index++]),
                Dropcode =
                {
                    [0] = int.Parse(parts[index++]),
                    [1] = int.Parse(parts[index++]),
                    [2] = int.Parse(parts[index++]),
                    [3] = int.Parse(parts[index++]),
                    [4] = int.Parse(parts[index++]),
                    [5] = int.Parse(parts[index++]),
                    [6] = int.Parse(parts[index++]),
                    [7] = int.Parse(parts[index++]),
                    [8] = int.Parse(parts[index++]),
                    [9] = int.Parse(parts[index++]),
                }
            };
        }
    }
}
