/*
 * Snapshot of a hero for battle or display: identity, level, equipped preset, skills, guild
 * emblem, and weekly records for 1vs1, 3vs3 and world gate.
 */
using System;
using System.Collections.Generic;
using TorsaLio.UserData;

namespace TorsaLio.GameServer
{
    public class BattleHero
    {
        public Int64 hero_id = 0;
        public int hero_data_id = 0;
        public int level = 0;
        public string nickname = null;
        public ItemPreset item_preset = null;
        /// <summary>
        /// Has no explicit initializer, but as a reference-type field it still starts null.
        /// </summary>
        public List<TorsaLio.UserData.Skill> skill_list;
        public GuildEmblem guild_emblem = null; //길드 엠블렘
        public Arena1vs1WeeklyRankRecord arena_1vs1_weekly_ranking_record;
        public Arena3vs3WeeklyRankingRecord arena_3vs3_weekly_ranking_record;
        public WorldGateWeeklyRankingRecord world_gate_weekly_ranking_record;
    }
}
