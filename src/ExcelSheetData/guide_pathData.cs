/*
 * Maps a two-column row to a record: parts[0] is parsed as the integer ID, and parts[1] is kept
 * verbatim as GuidePath.
 */
namespace ExcelSheetData
{
    public class guide_pathData
    {
        public int ID;
        public string GuidePath;

        public static guide_pathData Load(string[] parts)
        {
            var ret = new guide_pathData();
            int idx = 0;
            ret.ID = int.Parse(parts[idx++]);
            ret.GuidePath = parts[idx++];
            return ret;

        }
    }
}
