namespace ExcelSheetData
{
    public class word_chat_exceptData
    {
        public string ExceptWord;

        public static word_chat_exceptData Load(string[] parts)
        {
            int idx = 0;
            var ret = new word_chat_exceptData();
            ret.ExceptWord = parts[idx++];
            return ret;
        }
    }
}
