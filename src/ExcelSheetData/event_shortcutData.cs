namespace ExcelSheetData
{
    public class event_shortcutData
    {
        public int ID;
        public int EventRelease;
        public ShortCut ShortCut;
        public int EventIconIDX;
        public string EventStart;
        public string EventEnd;

        public static event_shortcutData Load(string[] parts)
        {
            int idx = 0;
            var ret = new event_shortcutData();
            ret.ID = int.Parse(parts[idx++]);
            ret.EventRelease = int.Parse(parts[idx++]);
            ret.ShortCut = (ShortCut)int.Parse(parts[idx++]);
            ret.EventIconIDX = int.Parse(parts[idx++]);
            ret.EventStart = parts[idx++];
            ret.EventEnd = parts[idx++];
            return ret;
        }
    }
}
