/*
 * Loads a row of exactly 49 integers into a fixed array, one column per slot, so NextLevelExp[i]
 * holds the value parsed from parts[i].
 */
namespace ExcelSheetData
{
    public class hero_expData
    {
        /// <summary>
        /// The array length of 49 is the contract with Load: it writes indices 0 through 48, so
        /// resizing either side alone makes Load throw IndexOutOfRangeException or leaves trailing
        /// slots at zero.
        /// </summary>
        public int[] NextLevelExp = new int[49];

        /// <summary>
        /// Each call allocates its own array through the field initializer, so records returned by
        /// separate calls never share storage.
        /// </summary>
        public static hero_expData Load(string[] parts)
        {
            // The index starts at 0 and ends at 49 after the last read; a parts array of 30
            // elements fails at NextLevelExp[30], since parts[30] does not exist, and nothing is
            // returned.
            int idx = 0;
            var ret = new hero_expData();
            // Values go through int.Parse with the current culture, so a cell above 2147483647
            // throws OverflowException and a blank cell throws FormatException; nothing checks
            // that values rise from slot to slot.
            ret.NextLevelExp[0] = int.Parse(parts[idx++]);
            ret.NextLevelExp[1] = int.Parse(parts[idx++]);
            ret.NextLevelExp[2] = int.Parse(parts[idx++]);
            ret.NextLevelExp[3] = int.Parse(parts[idx++]);
            ret.NextLevelExp[4] = int.Parse(parts[idx++]);
            ret.NextLevelExp[5] = int.Parse(parts[idx++]);
            ret.NextLevelExp[6] = int.Parse(parts[idx++]);
            ret.NextLevelExp[7] = int.Parse(parts[idx++]);
            ret.NextLevelExp[8] = int.Parse(parts[idx++]);
            ret.NextLevelExp[9] = int.Parse(parts[idx++]);
            ret.NextLevelExp[10] = int.Parse(parts[idx++]);
            ret.NextLevelExp[11] = int.Parse(parts[idx++]);
            ret.NextLevelExp[12] = int.Parse(parts[idx++]);
            ret.NextLevelExp[13] = int.Parse(parts[idx++]);
            ret.NextLevelExp[14] = int.Parse(parts[idx++]);
            ret.NextLevelExp[15] = int.Parse(parts[idx++]);
            ret.NextLevelExp[16] = int.Parse(parts[idx++]);
            ret.NextLevelExp[17] = int.Parse(parts[idx++]);
            ret.NextLevelExp[18] = int.Parse(parts[idx++]);
            ret.NextLevelExp[19] = int.Parse(parts[idx++]);
            ret.NextLevelExp[20] = int.Parse(parts[idx++]);
            ret.NextLevelExp[21] = int.Parse(parts[idx++]);
            ret.NextLevelExp[22] = int.Parse(parts[idx++]);
            ret.NextLevelExp[23] = int.Parse(parts[idx++]);
            ret.NextLevelExp[24] = int.Parse(parts[idx++]);
            ret.NextLevelExp[25] = int.Parse(parts[idx++]);
            ret.NextLevelExp[26] = int.Parse(parts[idx++]);
            ret.NextLevelExp[27] = int.Parse(parts[idx++]);
            ret.NextLevelExp[28] = int.Parse(parts[idx++]);
            ret.NextLevelExp[29] = int.Parse(parts[idx++]);
            ret.NextLevelExp[30] = int.Parse(parts[idx++]);
            ret.NextLevelExp[31] = int.Parse(parts[idx++]);
            ret.NextLevelExp[32] = int.Parse(parts[idx++]);
            ret.NextLevelExp[33] = int.Parse(parts[idx++]);
            ret.NextLevelExp[34] = int.Parse(parts[idx++]);
            ret.NextLevelExp[35] = int.Parse(parts[idx++]);
            ret.NextLevelExp[36] = int.Parse(parts[idx++]);
            ret.NextLevelExp[37] = int.Parse(parts[idx++]);
            ret.NextLevelExp[38] = int.Parse(parts[idx++]);
            ret.NextLevelExp[39] = int.Parse(parts[idx++]);
            ret.NextLevelExp[40] = int.Parse(parts[idx++]);
            ret.NextLevelExp[41] = int.Parse(parts[idx++]);
            ret.NextLevelExp[42] = int.Parse(parts[idx++]);
            ret.NextLevelExp[43] = int.Parse(parts[idx++]);
            ret.NextLevelExp[44] = int.Parse(parts[idx++]);
            ret.NextLevelExp[45] = int.Parse(parts[idx++]);
            ret.NextLevelExp[46] = int.Parse(parts[idx++]);
            ret.NextLevelExp[47] = int.Parse(parts[idx++]);
            // parts[48] is the last column read; any elements after it are ignored.
            ret.NextLevelExp[48] = int.Parse(parts[idx++]);
            return ret;

        }
    }
}
