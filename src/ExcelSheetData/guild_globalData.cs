/*
 * Loads a single fourteen-column row of numeric limits and point values into one record; every
 * column but two is parsed as an integer, and Load reads them strictly in declaration order.
 */
namespace ExcelSheetData
{
    public class guild_globalData
    {
        public int GuildFoundationRuby;
        public int GuildMemberMax;
        public int GuildNameMin;
        public int GuildNameLimit;
        public int GuildIntroduceLimit;
        public int GuildNoticeLimit;
        public int GuildPointByRaid;
        public int GuildPointByArcade;
        public int GuildPointByPVPWin;
        public int GuildPointByPVP;
        public int GuildPointByWorldgate;
        public string DayRefreshTime;
        public string WeeklyRefreshDay;
        public int GuildLeavePenalty;

        public static guild_globalData Load(string[] parts)
        {
            int idx = 0;
            var ret = new guild_globalData();
            ret.GuildFoundationRuby = int.Parse(parts[idx++]);
            ret.GuildMemberMax = int.Parse(parts[idx++]);
            ret.GuildNameMin = int.Parse(parts[idx++]);
            ret.GuildNameLimit = int.Parse(parts[idx++]);
            ret.GuildIntroduceLimit = int.Parse(parts[idx++]);
            ret.GuildNoticeLimit = int.Parse(parts[idx++]);
            ret.GuildPointByRaid = int.Parse(parts[idx++]);
            ret.GuildPointByArcade = int.Parse(parts[idx++]);
            ret.GuildPointByPVPWin = int.Parse(parts[idx++]);
            ret.GuildPointByPVP = int.Parse(parts[idx++]);
            ret.GuildPointByWorldgate = int.Parse(parts[idx++]);
            // parts[11] and parts[12] stay raw strings; any time or day format is left for the
            // caller to interpret.
            ret.DayRefreshTime = parts[idx++];
            ret.WeeklyRefreshDay = parts[idx++];
            // The last column read is parts[13]; an array shorter than fourteen throws
            // IndexOutOfRangeException, while extra elements are ignored.
            ret.GuildLeavePenalty = int.Parse(parts[idx++]);
            return ret;

        }
    }
}
