namespace ExcelSheetData
{
    // Guild class names of the guild_member table (its IDs are TorsaLio.GuildClass values). Callers compare
    // GuildMember.guild_class, a TorsaLio.GuildClass, with these, so they carry that type.
    public static class GuildClassType
    {
        public const TorsaLio.GuildClass kMaster = TorsaLio.GuildClass.LORD;
    }
}
