namespace ExcelSheetData
{
    public class text_helpData
    {
        public string HelpID;
        public string Name;

        public static text_helpData Load(string[] parts)
        {
            int idx = 0;
            var ret = new text_helpData();
            ret.HelpID = parts[idx++];
            ret.Name = parts[idx++];
            return ret;
        }
    }
}
