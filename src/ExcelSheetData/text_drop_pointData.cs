namespace ExcelSheetData
{
    public class text_drop_pointData
    {
        public int ID;
        public string Text;
        public string[] LinkScene = new string[3];

        public static text_drop_pointData Load(string[] parts)
        {
            int idx = 0;
            var ret = new text_drop_pointData();
            ret.ID = int.Parse(parts[idx++]);
            ret.Text = parts[idx++];
            ret.LinkScene[0] = parts[idx++];
            ret.LinkScene[1] = parts[idx++];
            ret.LinkScene[2] = parts[idx++];
            return ret;
        }
    }
}
