namespace ExcelSheetData
{
    public class alchemy_chanceData
    {
        public int EquipChangeID;
        public int PartsChangeAvailable;

        public static alchemy_chanceData Load(string[] parts)
        {
            int idx = 0;
            var ret = new alchemy_chanceData();
            ret.EquipChangeID = int.Parse(parts[idx++]);
            ret.PartsChangeAvailable = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
