/*
 * Fills one chat row, either from a plain chat or notice message or from a guild event message.
 * The plain Setting clears any friendly-match data, so a reused node drops an old join mark. The
 * guild Setting keeps the message data, and OnClickFriendMatch uses it to join the match through
 * Hub.net_socket_client. _friend_match_msg_id links rows about the same match. When a start, end
 * or cancel row is set, it switches off the join mark on earlier rows with that id in the given
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 채팅 메시지 한줄
    public class PelneRelChatMessageNode : MonoBehaviour
    {
        [SerializeField] private Text _nickname_text;
        [SerializeField] private Text _message_text;
        [SerializeField] private GameObject _notice_mark;
        // 길드 친선전 진행중 표시
        [SerializeField] private GameObject _friend_match_mark;

        /// <summary>
        /// Shared by every row about one friendly match; null on plain chat rows.
        /// </summary>
        private string _friend_match_msg_id;
        private PelneRelChatData.PelneRelGuildMessageData _friend_match_data;

        public void Setting(string nickname, string message, ChatNoticeType notice_type)
        {
            _friend_match_msg_id = null;
            _friend_match_data = null;
            _friend_match_mark.SetActive(false);

            // Only Notice and AnnounceGetItem get the notice mark. Room-number announcements are
            // reworded below but get no mark.
            bool is_notice = notice_type == ChatNoticeType.Notice || notice_type == ChatNoticeType.AnnounceGetItem;
            _notice_mark.SetActive(is_notice);

            // 아이템 획득/방 번호 공지 ("2001|1001") 는 말풍선과 같은 글로 (닉네임은 글 안에)
            if (notice_type == ChatNoticeType.AnnounceGetItem || notice_type == ChatNoticeType.AnnounceRaidRoomNumber || notice_type == ChatNoticeType.AnnounceArcadeRoomNumber)
            {
                ChatNoticeType receive_type;
                string show_message;
                // Only a null return replaces the text with show_message and empties the nickname.
                // Any other return keeps the nickname and raw message as given.
                if (PelneRelChatting.instance.GetShowMessage(false, notice_type.ToString(), nickname, message, out receive_type, out show_message) == null)
                {
                    nickname = "";
                    message = show_message;
                }
            }

            // An empty nickname, including one cleared above, also shows just the message with no
            // name label.
            if (is_notice || string.IsNullOrEmpty(nickname))
            {
                _nickname_text.text = "";
                _message_text.text = message;
            }
            else
            {
                _nickname_text.text = nickname;
                _message_text.text = message;
            }
        }

        // 친선전 표시를 누르면 그 친선전 방에 들어간다
        public void OnClickFriendMatch()
        {
            // The join mark is turned on only by the guild Setting, which is also the only place
            // that sets _friend_match_data.
            Hub.net_socket_client.SetMsgInfo(_friend_match_data.friend_match_msg_id, _friend_match_data.hero_id, _friend_match_data.nickname);
            Hub.net_socket_client.RequestFriendlyJoin(_friend_match_data.server_ip, _friend_match_data.server_port, _friend_match_data.p2p_group_id, _friend_match_data.weekly_id);
        }

        // 길드 알림 (가입, 탈퇴, 추방, 친선전 ...). 친선전이 시작/종료/취소되면 같은 친선전의 이전 알림을 닫는다.
        public void Setting(PelneRelChatData.PelneRelGuildMessage guild_message, List<GameObject> message_node_list, bool is_simple)
        {
            ChatGuildMessageType msg_type = ChatGuildMessageType.None;
            // Only an exact enum name is parsed. Any other string stays None and takes the default
            // branch, which shows just the nickname.
            if (Enum.IsDefined(typeof(ChatGuildMessageType), guild_message.msg_type))
            {
                msg_type = (ChatGuildMessageType)Enum.Parse(typeof(ChatGuildMessageType), guild_message.msg_type);
            }

            PelneRelChatData.PelneRelGuildMessageData data = guild_message.msg_data;
            _nickname_text.text = "";
            _notice_mark.SetActive(true);
            // Stored on the node so that later rows about the same match can find this row by id.
            _friend_match_msg_id = data.friend_match_msg_id;
            _friend_match_data = data;
            _friend_match_mark.SetActive(false);

            switch (msg_type)
            {
                case ChatGuildMessageType.FRIEND_MATCH_OPEN:
                    _message_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeInvitingFriendlyBattle), data.nickname);
                    // The join mark shows only in the full view and only while the match has not
                    // timed out (is_timeout 0).
                    _friend_match_mark.SetActive(!is_simple && data.is_timeout == 0);
                    break;
                case ChatGuildMessageType.FRIEND_MATCH_READY:
                    _message_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeFriendlyBattleReady), data.nickname);
                    break;
                case ChatGuildMessageType.FRIEND_MATCH_START:
                    _message_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeFriendlyBattleBegin), data.left_hero_nickname, data.right_hero_nickname);
                    break;
                case ChatGuildMessageType.FRIEND_MATCH_END:
                    // A nonzero is_draw uses the draw text with both names. Otherwise the left
                    // name is shown when win_hero_id equals left_hero_id, and the right name for
                    // any other id.
                    if (data.is_draw != 0)
                        _message_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeFriendlyBattleResult2), data.left_hero_nickname, data.right_hero_nickname);
                    else
                        _message_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeFriendlyBattleResult1),
                            data.win_hero_id == data.left_hero_id ? data.left_hero_nickname : data.right_hero_nickname);
                    break;
                case ChatGuildMessageType.FRIEND_MATCH_CANCEL:
                    _message_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeFriendlyBattleCancel), data.nickname);
                    break;
                case ChatGuildMessageType.GUILD_MEMBER_JOIN:
                    _message_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeGuildJoin), data.nickname);
                    break;
                case ChatGuildMessageType.GUILD_MEMBER_LEAVE:
                    _message_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeGuildExited), data.nickname);
                    break;
                case ChatGuildMessageType.GUILD_MEMBER_KICK_OUT:
                    _message_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeGuildKicked), data.guild_name);
                    break;
                default:
                    _message_text.text = data.nickname;
                    break;
            }

            if (msg_type == ChatGuildMessageType.FRIEND_MATCH_START || msg_type == ChatGuildMessageType.FRIEND_MATCH_END
                || msg_type == ChatGuildMessageType.FRIEND_MATCH_CANCEL)
            {
                // This row's own mark was already set to false above. The loop turns off the marks
                // on the other rows.
                for (int i = 0; i < message_node_list.Count; i++)
                {
                    PelneRelChatMessageNode node = message_node_list[i].GetComponent<PelneRelChatMessageNode>();
                    // An empty id never matches, so rows without a match id are left alone.
                    if (node != null && node != this && string.IsNullOrEmpty(_friend_match_msg_id) == false && node._friend_match_msg_id == _friend_match_msg_id)
                        node._friend_match_mark.SetActive(false);
                }
            }
        }
    }
}
