/*
 * Holds the hero's community data received from the game server: mail, achievements and event
 * missions, guild, friends and buffs. Setters replace whole lists and turn a null argument into an
 * empty list. Incoming mail is split into reward mail and message mail, and taking mail moves the
 * taken items into a list of mail just received. Achievement queries filter by the category of
 * each achievement's start data and hide finished ones unless finish view is on.
 */
using System.Collections.Generic;
using ExcelSheetData;
using TorsaLio.GameServer;

namespace TorsaLio.UserData
{
    // 우편, 업적, 이벤트 미션, 길드, 친구, 버프
    public partial class Hero
    {
        // 우편: 보상 우편(영웅/계정)과 메시지 우편(길드 알림), 방금 받은 우편
        public List<Mail> _mail = new List<Mail>();
        /// <summary>
        /// Holds guild kick-out and guild join notices, which IsMessageMail separates out.
        /// </summary>
        public List<Mail> _message_mail = new List<Mail>();
        /// <summary>
        /// Filled by DeleteMailList with the mail just taken and cleared on every call.
        /// </summary>
        public List<Mail> _get_mail_list = new List<Mail>();

        // 업적
        List<Achievement> _achievement_list = new List<Achievement>();
        /// <summary>
        /// When false, GetAchevementTabList drops finished achievements.
        /// </summary>
        public bool Achievement_FinishView { get; set; }
        bool _is_new_guild_achievement;
        List<int> _released_model_id_list = new List<int>();
        List<MissionGroup> _mission_group_list = new List<MissionGroup>();
        List<MissionAchievement> _mission_achievement_list = new List<MissionAchievement>();

        // 길드
        public GuildEmblem _my_guild_info;
        public GuildMember _my_guild_my_member_info;
        List<GuildMember> _my_guild_member_list = new List<GuildMember>();
        List<GuildAchievement> _guild_achievement_list = new List<GuildAchievement>();
        public List<long> _applying_guild_id_list = new List<long>();
        public List<int> _guild_icon_list = new List<int>();

        // 친구
        List<Friend> _friend_list = new List<Friend>();
        public List<long> _send_recommend_friend_list = new List<long>();
        bool _is_new_friend;
        bool _is_new_friend_request;
        bool _is_possible_to_give_present;

        // 버프
        List<Buff> _store_buff_list = new List<Buff>();
        List<Buff> _hottime_buff_list = new List<Buff>();

        /// <summary>
        /// Returns the stored list itself, so it reflects the last SetHotTimeBuffList call.
        /// </summary>
        public List<Buff> HotTimeBuffList
        {
            get { return _hottime_buff_list; }
        }

        static bool IsMessageMail(Mail mail)
        {
            // Only these two mail types count as messages; every other type goes to the reward
            // list.
            return mail.mail_type == MailType.kGUILD_KICK_OUT || mail.mail_type == MailType.kGUILD_JOIN;
        }

        // 우편 목록 (서버가 보낸 전체 목록으로 교체)
        public void AddMailList(List<Mail> mail_list)
        {
            // Both lists are cleared before the null check, so a null argument leaves the hero
            // with no mail at all.
            _mail.Clear();
            _message_mail.Clear();
            if (mail_list == null)
                return;

            foreach (Mail mail in mail_list)
            {
                if (IsMessageMail(mail))
                    _message_mail.Add(mail);
                else
                    _mail.Add(mail);
            }
        }

        // 받은 우편을 목록에서 빼서 받은 목록으로
        public void DeleteMailList(List<long> take_mail_id_list)
        {
            _get_mail_list.Clear();
            if (take_mail_id_list == null)
                return;

            // Taken mail is copied out of both lists before RemoveAll, so the received list holds
            // reward mail first, then messages, each in list order. Ids that match no mail are
            // ignored.
            foreach (Mail mail in _mail)
            {
                if (take_mail_id_list.Contains(mail.mail_id))
                    _get_mail_list.Add(mail);
            }
            foreach (Mail mail in _message_mail)
            {
                if (take_mail_id_list.Contains(mail.mail_id))
                    _get_mail_list.Add(mail);
            }

            _mail.RemoveAll(x => take_mail_id_list.Contains(x.mail_id));
            _message_mail.RemoveAll(x => take_mail_id_list.Contains(x.mail_id));
        }

        public void SetAchievement(List<Achievement> achievement_list)
        {
            _achievement_list = achievement_list ?? new List<Achievement>();
        }

        // 완료하고 보상까지 받은 업적은 '완료 보기' 일 때만
        bool IsFinishedAchievement(Achievement achievement)
        {
            // A positive rewarded_achievement_id marks a reward still to collect, which
            // AchevementGetCheck relies on. So finished here means cleared with nothing left to
            // collect.
            return achievement.is_clear && achievement.rewarded_achievement_id <= 0;
        }

        // 탭(업적 분류)의 업적 목록
        public List<Achievement> GetAchevementTabList(int tab)
        {
            var list = new List<Achievement>();
            foreach (Achievement achievement in _achievement_list)
            {
                // The tab comes from the start achievement's data, and achievements without that
                // data are dropped.
                achievementData data = Hub.data_mgr.GetAchievementData(achievement.start_achievement_id);
                if (data == null || data.Category != tab)
                    continue;
                if (Achievement_FinishView == false && IsFinishedAchievement(achievement))
                    continue;

                list.Add(achievement);
            }

            return list;
        }

        // 탭 목록의 각 업적이 지금 가리키는 업적 데이터
        public List<achievementData> GetAchievementListData(int tab)
        {
            var list = new List<achievementData>();
            foreach (Achievement achievement in GetAchevementTabList(tab))
            {
                // Uses the reference id when it is positive, otherwise the start id. When the
                // reference has no data, the start data is used instead. Because the tab list
                // keeps only achievements whose start data exists, each entry lines up index by
                // index with GetAchevementTabList(tab).
                int achievement_id = achievement.reference_achievement_id > 0 ? achievement.reference_achievement_id : achievement.start_achievement_id;
                achievementData data = Hub.data_mgr.GetAchievementData(achievement_id);
                list.Add(data ?? Hub.data_mgr.GetAchievementData(achievement.start_achievement_id));
            }

            return list;
        }

        // 탭에 받을 보상이 있는가
        public bool AchevementGetCheck(int tab)
        {
            foreach (Achievement achievement in _achievement_list)
            {
                achievementData data = Hub.data_mgr.GetAchievementData(achievement.start_achievement_id);
                // Checks every achievement in the tab regardless of finish view; the first pending
                // reward returns true.
                if (data != null && data.Category == tab && achievement.rewarded_achievement_id > 0)
                    return true;
            }

            return false;
        }

        public void SetAchievementNewFlag(bool is_new_guild_achievement)
        {
            _is_new_guild_achievement = is_new_guild_achievement;
        }

        // 영웅 사전(패션)에서 열린 모델
        public void SetClearAchievement(List<int> released_model_id_list)
        {
            _released_model_id_list = released_model_id_list ?? new List<int>();
        }

        public void SetEventMission(List<MissionGroup> mission_group_list, List<MissionAchievement> mission_achievement_list)
        {
            _mission_group_list = mission_group_list ?? new List<MissionGroup>();
            _mission_achievement_list = mission_achievement_list ?? new List<MissionAchievement>();
        }

        public void SetMyGuild(Guild guild, List<GuildMember> guild_member_list, List<GuildAchievement> guild_achievement_list, long weekly_refresh_time)
        {
            // Only the server guild's id, icon and name are kept. A null guild clears the members
            // and own member info through SetMyGuildInfo, and then SetMyGuildMember replaces the
            // member list with the given one.
            SetMyGuildInfo(guild == null ? null : new GuildEmblem() { guild_id = guild.guild_id, icon = guild.icon, guild_name = guild.guild_name });
            SetMyGuildMember(guild_member_list);
            _guild_achievement_list = guild_achievement_list ?? new List<GuildAchievement>();
        }

        // 길드 정보 (null 이면 길드 없음)
        public void SetMyGuildInfo(GuildEmblem guild_info)
        {
            _my_guild_info = guild_info;
            // Without a guild, the member list becomes empty and own member info becomes null.
            if (guild_info == null)
            {
                _my_guild_member_list = new List<GuildMember>();
                _my_guild_my_member_info = null;
            }
        }

        public void SetMyGuildMember(List<GuildMember> guild_member_list)
        {
            _my_guild_member_list = guild_member_list ?? new List<GuildMember>();
            // Own member info is the entry whose hero_id matches this hero's _hero_id, or null
            // when there is none.
            _my_guild_my_member_info = _my_guild_member_list.Find(x => x.hero_id == _hero_id);
        }

        public GuildAchievement GetGuildAchievement(int achievement_id)
        {
            // Matches on start_achievement_id and returns null when nothing matches.
            return _guild_achievement_list.Find(x => x.start_achievement_id == achievement_id);
        }

        public void SetGuildList(List<Guild> guild_list, List<long> applying_guild_id_list)
        {
            // Replaces the ids of guilds this hero has applied to.
            _applying_guild_id_list = applying_guild_id_list ?? new List<long>();
        }

        public void SetAddApplyingGuild(long guild_id)
        {
            // Each guild id is added only once; repeated applications are ignored.
            if (_applying_guild_id_list.Contains(guild_id) == false)
                _applying_guild_id_list.Add(guild_id);
        }

        public void SetGuildIconList(List<int> guild_icon_list)
        {
            _guild_icon_list = guild_icon_list ?? new List<int>();
        }

        public void SetMyFriend(List<Friend> friend_list)
        {
            _friend_list = friend_list ?? new List<Friend>();
        }

        public void SetFriendNewFlag(bool is_new_friend, bool is_new_friend_request, bool is_possible_to_give_present)
        {
            _is_new_friend = is_new_friend;
            _is_new_friend_request = is_new_friend_request;
            _is_possible_to_give_present = is_possible_to_give_present;
        }

        public void SetStoreBuffList(List<Buff> buff_list)
        {
            _store_buff_list = buff_list ?? new List<Buff>();
        }

        public void SetHotTimeBuffList(List<Buff> buff_list)
        {
            _hottime_buff_list = buff_list ?? new List<Buff>();
        }
    }
}
