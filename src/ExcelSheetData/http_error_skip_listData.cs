/*
 * Maps a two-column row to a record, with an integer ID from parts[0] and Command copied from
 * parts[1].
 */
namespace ExcelSheetData
{
    public class http_error_skip_listData
    {
        public int ID;
        public string Command;

        public static http_error_skip_listData Load(string[] parts)
        {
            int idx = 0;
            var ret = new http_error_skip_listData();
            ret.ID = int.Parse(parts[idx++]);
            ret.Command = parts[idx++];
            return ret;

        }
    }
}
