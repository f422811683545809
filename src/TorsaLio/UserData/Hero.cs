/*
 * Holds the selected hero's profile, currencies and five energy pools, filled from the server's
 * GameServer.Hero. Init(hero) copies the server fields, looks up the sheet row and recomputes
 * stats. The full Init also records the server time against local real time, then hands the
 * inventories to the class's other methods. Each frame, Update uses that time pair to estimate the
 * server clock and tops up every energy pool by whole charge intervals.
 */
using UnityEngine;
using TorsaLio.GameServer;

namespace TorsaLio.UserData
{
    // 선택한 영웅 (Hub.user._selected_hero): 서버의 GameServer.Hero 와 인벤토리로부터 만든다.
    public partial class Hero
    {
        public long _hero_id;
        public int _data_id;
        public string _nickname;
        public int _level;
        public int _exp;
        public int _chapter;                        // 진행한 챕터
        public ExcelSheetData.heroData _hero_data;
        public ulong _unique_id;                    // 멀티 플레이에서 플레이어 구분
        public byte[] _global_variable = new byte[0];
        public string _multi_player_session_key;

        uint _trophy;                               // 우호도
        uint _dimension_stone;                      // 차원석

        // 에너지 (값, 최대, 마지막 충전 시각)
        public int _raid_energy;
        int _max_raid_energy;
        long _raid_energy_refresh_time;
        public int _arcade_energy;
        int _max_arcade_energy;
        long _arcade_energy_refresh_time;
        public int _arena_1vs1_energy;
        int _max_arena_1vs1_energy;
        long _arena_1vs1_energy_refresh_time;
        public int _arena_3vs3_energy;
        int _max_arena_3vs3_energy;
        long _arena_3vs3_energy_refresh_time;
        public int _challenge_energy;
        int _max_challenge_energy;
        long _challenge_energy_refresh_time;

        // 서버 시각 (Init 때 받은 값과 그때의 실시간)
        long _server_time;
        /// <summary>
        /// This holds Time.realtimeSinceStartup taken when _server_time was set; Update measures
        /// elapsed time from it.
        /// </summary>
        float _server_time_realtime;

        public uint trophy
        {
            get { return _trophy; }
            set { _trophy = value; }
        }

        public uint dimension_stone
        {
            get { return _dimension_stone; }
            set { _dimension_stone = value; }
        }

        public static string GetHeroNickName(int data_id)
        {
            ExcelSheetData.heroData hero_data = Hub.data_mgr.GetHeroData(data_id);
            // Returns an empty string when the sheet has no row for the id.
            return hero_data != null ? hero_data.Name : string.Empty;
        }

        // 서버가 보낸 영웅 정보로 갱신
        public void Init(GameServer.Hero hero)
        {
            // A null hero leaves every field untouched, but the full Init still continues after
            // this returns.
            if (hero == null)
                return;

            _hero_id = hero.hero_id;
            _data_id = hero.data_id;
            // A missing or empty server nickname falls back to the sheet name, and to an empty
            // string if there is no row.
            _nickname = string.IsNullOrEmpty(hero.nickname) ? GetHeroNickName(hero.data_id) : hero.nickname;
            _level = hero.level;
            _exp = hero.exp;
            _chapter = hero.chapter;
            _trophy = hero.trophy;
            _dimension_stone = hero.dimension_stone;

            _raid_energy = hero.raid_energy;
            _max_raid_energy = hero.max_raid_energy;
            _raid_energy_refresh_time = hero.latest_raid_energy_refresh_time;
            _arcade_energy = hero.arcade_energy;
            _max_arcade_energy = hero.max_arcade_energy;
            _arcade_energy_refresh_time = hero.latest_arcade_energy_refresh_time;
            _arena_1vs1_energy = hero.arena_1vs1_energy;
            _max_arena_1vs1_energy = hero.max_arena_1vs1_energy;
            _arena_1vs1_energy_refresh_time = hero.latest_arena_1vs1_energy_refresh_time;
            _arena_3vs3_energy = hero.arena_3vs3_energy;
            _max_arena_3vs3_energy = hero.max_arena_3vs3_energy;
            _arena_3vs3_energy_refresh_time = hero.latest_arena_3vs3_energy_refresh_time;
            _challenge_energy = hero.challenge_energy;
            _max_challenge_energy = hero.max_challenge_energy;
            _challenge_energy_refresh_time = hero.latest_challenge_energy_refresh_time;

            _hero_data = Hub.data_mgr.GetHeroData(_data_id);

            // Runs last because CalculateStat reads the _data_id and _level assigned above.
            RefreshStat();
        }

        // 영웅 선택: 영웅, 인벤토리, 스킬, 스테이지, 어비스, 길드 정보 전부
        public void Init(GameServer.Hero hero, ItemInventory item_inven, SkillInventory skill_inven, StoryStageInventory stage_inven,
            AbyssBreakStageInventory abyss_break_inven, GuildEmblem guild_emblem, long server_time, string global_switch)
        {
            // Runs first so that _data_id is set before the new-item and store checkers load by
            // it.
            Init(hero);

            _server_time = server_time;
            // Pairing the server time with the local real-time clock lets Update estimate the
            // current server time without a new server value.
            _server_time_realtime = Time.realtimeSinceStartup;
            // A null switch string becomes an empty byte array. Strings are encoded with the
            // platform default encoding.
            _global_variable = System.Text.Encoding.Default.GetBytes(global_switch ?? string.Empty);
            _unique_id = (ulong)Hub.user._user_id;
            // A guild id of 0 or less stores null rather than an emblem without a guild.
            _my_guild_info = (guild_emblem != null && guild_emblem.guild_id > 0) ? guild_emblem : null;

            // 선택된 영웅만 새 아이템 표시/상점 표시 저장을 쓴다
            if (Hub.user._selected_hero == this)
            {
                NewItemChecker.Instance.Load(Hub.user._user_id, _data_id);
                NewStoreChecker.Instance.Load(Hub.user._user_id, _data_id);
            }

            AddSkillInventory(skill_inven);
            ChangeInventory(item_inven);
            SetAbyssBreakInventory(abyss_break_inven);
            ClearStoryStage(stage_inven);
        }

        // 매 프레임: 시간이 지나면 에너지 충전
        public void Update()
        {
            // _server_time stays at its default 0 until the full Init sets it, so energy does not
            // charge before then.
            if (_server_time <= 0)
                return;

            // Adds the real seconds elapsed since Init, truncated to a whole number, to the server
            // time received then.
            long now = _server_time + (long)(Time.realtimeSinceStartup - _server_time_realtime);
            ExcelSheetData.globalData global = Hub.data_mgr.GetGlobalData();

            ChargeEnergy(ref _raid_energy, _max_raid_energy, ref _raid_energy_refresh_time, global.RaidEnergyChargeTime, now);
            ChargeEnergy(ref _arcade_energy, _max_arcade_energy, ref _arcade_energy_refresh_time, global.ArcadeEnergyChargeTime, now);
            ChargeEnergy(ref _arena_1vs1_energy, _max_arena_1vs1_energy, ref _arena_1vs1_energy_refresh_time, global.ArenaEnergyChargeTime, now);
            ChargeEnergy(ref _arena_3vs3_energy, _max_arena_3vs3_energy, ref _arena_3vs3_energy_refresh_time, global.Arena3v3EnergyChargeTime, now);
            ChargeEnergy(ref _challenge_energy, _max_challenge_energy, ref _challenge_energy_refresh_time, global.ChallengeEnergyChargeTime, now);
        }

        static void ChargeEnergy(ref int energy, int max_energy, ref long refresh_time, int charge_time, long now)
        {
            // Nothing happens at or above the cap, with a non-positive charge time, or before one
            // full interval has passed since refresh_time.
            if (energy >= max_energy || charge_time <= 0 || now - refresh_time < charge_time)
                return;

            // Example: energy 2 of 5, charge time 300, refresh 1000, now 1750. Count is 2, energy
            // becomes 4 and refresh moves to 1600, keeping the 150 already accrued toward the next
            // point.
            long count = (now - refresh_time) / charge_time;
            // The cap clips the gain, but refresh_time still advances by every counted interval.
            // For example, energy 4 of 5 with count 2 ends at 5, and refresh still moves by 600.
            energy = (int)System.Math.Min(max_energy, energy + count);
            refresh_time += count * charge_time;
        }
    }
}
