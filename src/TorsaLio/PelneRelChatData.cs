/*
 * Data classes for chat traffic. A received packet holds a channel name and a data string. A user
 * payload holds a send time, a notice type, an optional guild message and one message per
 * language. A guild message wraps an id, a type and a state around a data block that covers guild
 * class changes and friendly-match invitations and results, with a server address, port, group id
 * and timeout. Both guild types implement ICloneable so a message can be copied without sharing
 * its data block.
 */
using System;

namespace TorsaLio
{
    namespace PelneRelChatData
    {
        public class PelneRelChatMessage
        {
            public string Nickname { get; set; }
            public string Message { get; set; }
        }

        public class PelneRelGuildMessageData : ICloneable
        {
            public string guild_name { get; set; }
            public long hero_id { get; set; }
            public string nickname { get; set; }

            public string conform_nickname { get; set; }

            public int from_guild_class { get; set; }
            public int to_guild_class { get; set; }

            // Friend Match
            public string weekly_id { get; set; }
            public int p2p_group_id { get; set; }
            public string server_ip { get; set; }
            public ushort server_port { get; set; }
            public long timeout_timestamp { get; set; }
            public int is_timeout { get; set; }
            public string friend_match_msg_id { get; set; }

            public long left_hero_id { get; set; }
            public string left_hero_nickname { get; set; }
            public long right_hero_id { get; set; }
            public string right_hero_nickname { get; set; }
            public int is_draw { get; set; }
            public long win_hero_id { get; set; }
            public string win_hero_nickname { get; set; }
            public long lose_hero_id { get; set; }
            public string lose_hero_nickname { get; set; }

            /// <summary>
            /// MemberwiseClone makes a shallow copy. Every member here is a string or a value type,
            /// and strings cannot be changed in place, so the copy never shares mutable state with
            /// the original.
            /// </summary>
            public virtual object Clone()
            {
                return MemberwiseClone();
            }
        }

        public class PelneRelGuildMessage : ICloneable
        {
            public ChatGuildMessageType msg_state { get; set; }
            public string msg_id { get; set; }
            public string msg_type { get; set; }
            public PelneRelGuildMessageData msg_data { get; set; }

            /// <summary>
            /// The message is copied first, and then its data block is replaced by a clone of its
            /// own. Editing the copy's data therefore leaves the original unchanged, and a null
            /// data block stays null.
            /// </summary>
            public virtual object Clone()
            {
                PelneRelGuildMessage target = (PelneRelGuildMessage)this.MemberwiseClone();
                if (this.msg_data != null)
                {
                    target.msg_data = (PelneRelGuildMessageData)this.msg_data.Clone();
                }

                return target;
            }
        }

        public class PelneRelChatUserData
        {
            public long SendServerTime { get; set; }
            public string NoticeType { get; set; }
            public PelneRelGuildMessage Guild { get; set; }
            public PelneRelChatMessage ENG { get; set; }
            public PelneRelChatMessage KOR { get; set; }
            public PelneRelChatMessage JPN { get; set; }
            public PelneRelChatMessage TC { get; set; }
            public PelneRelChatMessage SC { get; set; }
            public PelneRelChatMessage THAI { get; set; }
        }

        public class PelneRelChatReiciveData
        {
            public string channel { get; set; }
            public string data { get; set; }
        }
    }
}
