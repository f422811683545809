namespace ExcelSheetData
{
    public class word_cheatapp_exceptData
    {
        public string ExceptAppName;

        public static word_cheatapp_exceptData Load(string[] parts)
        {
            int idx = 0;
            var ret = new word_cheatapp_exceptData();
            ret.ExceptAppName = parts[idx++];
            return ret;
        }
    }
}
