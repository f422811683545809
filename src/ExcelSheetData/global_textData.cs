/*
 * Turns a split row into a record whose Name is parts[0], taken as is; any further elements are
 * ignored.
 */
namespace ExcelSheetData
{
    public class global_textData
    {
        public string Name;

        public static global_textData Load(string[] parts)
        {
            var ret = new global_textData();
            int idx = 0;
            ret.Name = parts[idx++];
            return ret;

        }
    }
}
