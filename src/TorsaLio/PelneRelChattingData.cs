/*
 * Holds one chat entry stamped with its server send time: either a plain notice with a sender
 * nickname and text, or a guild announcement.
 */
using UnityEngine;

namespace TorsaLio
{
    public class PelneRelChattingData
    {
        public long _send_server_time;
        public ChatNoticeType _notice_type;
        public string _nickname;
        public string _message;
        public PelneRelChatData.PelneRelGuildMessage _guild_message;

        public PelneRelChattingData(long send_server_time, ChatNoticeType notice_type, string nickname, string message)
        {
            _send_server_time = send_server_time;
            _notice_type = notice_type;
            _nickname = nickname;
            _message = message;
        }

        /// <summary>
        /// The guild form fixes the notice type to GuildAnnounceFromServer and stores the result of
        /// Clone rather than the passed reference. Nickname and message stay null here, while the
        /// other constructor leaves _guild_message null.
        /// </summary>
        public PelneRelChattingData(long send_server_time, PelneRelChatData.PelneRelGuildMessage guild_message)
        {
            _send_server_time = send_server_time;
            _notice_type = ChatNoticeType.GuildAnnounceFromServer;
            _guild_message = (PelneRelChatData.PelneRelGuildMessage)guild_message.Clone();
        }
    }
}
