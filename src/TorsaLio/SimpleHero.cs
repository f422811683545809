/*
 * A serializable summary of one hero: id, data id, nickname and level. For each of six activities
 * (story, 1vs1 arena, 3vs3 arena, raid, challenge and arcade) it holds the current energy, its
 * maximum and the time of the last refresh. It has fields only and no logic.
 */
using System;

namespace TorsaLio
{
    namespace UserData
    {
        [Serializable]
        public class SimpleHero
        {
            public long hero_id;
            public int data_id;
            public string nickname;
            public int level;
            public int story_energy;
            public int max_story_energy;
            public long latest_story_energy_refresh_time;
            public int arena_1vs1_energy;
            public int max_arena_1vs1_energy;
            public long latest_arena_1vs1_energy_refresh_time;
            public int arena_3vs3_energy;
            public int max_arena_3vs3_energy;
            public long latest_arena_3vs3_energy_refresh_time;
            public int raid_energy;
            public int max_raid_energy;
            public long latest_raid_energy_refresh_time;
            public int challenge_energy;
            public int max_challenge_energy;
            public long latest_challenge_energy_refresh_time;
            public int arcade_energy;
            public int max_arcade_energy;
            public long latest_arcade_energy_refresh_time;
        }
    }
}
