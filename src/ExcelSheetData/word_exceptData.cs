namespace ExcelSheetData
{
    public class word_exceptData
    {
        public string ExceptWord;

        public static word_exceptData Load(string[] parts)
        {
            int idx = 0;
            var ret = new word_exceptData();
            ret.ExceptWord = parts[idx++];
            return ret;
        }
    }
}
