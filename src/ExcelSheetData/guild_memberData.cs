/*
 * Builds one record from an eight-column row; parts[1] stays a string and the other seven columns
 * go through int.Parse, so a blank or non-numeric cell throws FormatException.
 */
namespace ExcelSheetData
{
    public class guild_memberData
    {
        public int ID;
        public string Name;
        public int GuildSettingPermission;
        public int ApprovePermission;
        public int ExitPermission;
        public int PromotionLevel;
        public int RelegationLevel;
        public int KickPermission;

        public static guild_memberData Load(string[] parts)
        {
            // idx advances once per field, tying each field to a column: ID comes from parts[0]
            // and KickPermission from parts[7].
            int idx = 0;
            var ret = new guild_memberData();
            ret.ID = int.Parse(parts[idx++]);
            ret.Name = parts[idx++];
            ret.GuildSettingPermission = int.Parse(parts[idx++]);
            ret.ApprovePermission = int.Parse(parts[idx++]);
            ret.ExitPermission = int.Parse(parts[idx++]);
            ret.PromotionLevel = int.Parse(parts[idx++]);
            ret.RelegationLevel = int.Parse(parts[idx++]);
            ret.KickPermission = int.Parse(parts[idx++]);
            return ret;

        }
    }
}
