/*
 * Loads one split row of the monster phase sheet: an ID, three float NextPhase values, three
 * DestroyText integers and four ten-entry phase lists, 47 cells in all, read in header order by a
 * running index.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class monster_phaseData
    {
        //ID;NextPhase01;NextPhase02;NextPhase03;DestroyText01;DestroyText02;DestroyText03;Phase101;Phase102;Phase103;Phase104;Phase105;Phase106;Phase107;Phase108;Phase109;Phase110;Phase201;Phase202;Phase203;Phase204;Phase205;Phase206;Phase207;Phase208;Phase209;Phase210;Phase301;Phase302;Phase303;Phase304;Phase305;Phase306;Phase307;Phase308;Phase309;Phase310;Phase401;Phase402;Phase403;Phase404;Phase405;Phase406;Phase407;Phase408;Phase409;Phase410

        public int ID;
        /// <summary>
        /// Fixed-size arrays from the field initializers; Load's index initializers write into
        /// these instances, so each must keep its size or writing the last element throws
        /// IndexOutOfRangeException.
        /// </summary>
        public float[] NextPhase = new float[3];
        public int[] DestroyText = new int[3];
        public int[] Phase1 = new int[10];
        public int[] Phase2 = new int[10];
        public int[] Phase3 = new int[10];
        public int[] Phase4 = new int[10];

        public static monster_phaseData Load(string[] parts)
        {
            int index = 0;

            // Cell layout: NextPhase from cells 1 to 3 (floats, invariant culture), DestroyText 4
            // to 6, Phase1 7 to 16, Phase2 17 to 26, Phase3 27 to 36, Phase4 37 to 46. For
            // example, column Phase205 is cell 21 and ends up in Phase2[4], since the two-digit
            // suffixes count from 01 while the array counts from 0.
            return new monster_phaseData()
            {
                ID = int.Parse(parts[index++]),
                NextPhase = { [0] = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture), [1] = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture), [2] = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture) },
                DestroyText = { [0] = int.Parse(parts[index++]), [1] = int.Parse(parts[index++]), [2] = int.Parse(parts[index++]) },
                Phase1 = { [0] = int.Parse(parts[index++]), [1] = int.Parse(parts[index++]), [2] = int.Parse(parts[index++]), [3] = int.Parse(parts[index++]), [4] = int.Parse(parts[index++]), [5] = int.Parse(parts[index++]), [6] = int.Parse(parts[index++]), [7] = int.Parse(parts[index++]), [8] = int.Parse(parts[index++]), [9] = int.Parse(parts[index++]) },
                Phase2 = { [0] = int.Parse(parts[index++]), [1] = int.Parse(parts[index++]), [2] = int.Parse(parts[index++]), [3] = int.Parse(parts[index++]), [4] = int.Parse(parts[index++]), [5] = int.Parse(parts[index++]), [6] = int.Parse(parts[index++]), [7] = int.Parse(parts[index++]), [8] = int.Parse(parts[index++]), [9] = int.Parse(parts[index++]) },
                Phase3 = { [0] = int.Parse(parts[index++]), [1] = int.Parse(parts[index++]), [2] = int.Parse(parts[index++]), [3] = int.Parse(parts[index++]), [4] = int.Parse(parts[index++]), [5] = int.Parse(parts[index++]), [6] = int.Parse(parts[index++]), [7] = int.Parse(parts[index++]), [8] = int.Parse(parts[index++]), [9] = int.Parse(parts[index++]) },
                Phase4 = { [0] = int.Parse(parts[index++]), [1] = int.Parse(parts[index++]), [2] = int.Parse(parts[index++]), [3] = int.Parse(parts[index++]), [4] = int.Parse(parts[index++]), [5] = int.Parse(parts[index++]), [6] = int.Parse(parts[index++]), [7] = int.Parse(parts[index++]), [8] = int.Parse(parts[index++]), [9] = int.Parse(parts[index++]) },
            };
        }
    }
}
