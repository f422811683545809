/*
 * Keeps shared chat state over CalraroPluginManager: a numbered chat channel, a guild channel and
 * a lobby channel, two capped message histories and the UI listeners. Joining takes two steps: the
 * target goes into a _change_ field, and the join callback copies it into the matching _current_
 * field; if a channel is already joined, its leave callback starts the join instead. Incoming JSON
 * reaches CallbackChatOnRecived, is routed by channel name, turned into display text by
 * GetShowMessage and stored, then passed to a listener or shown in a popup. Init must run first,
 * since it registers the plugin callbacks and sets the name prefix and history cap.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using TorsaLio.CalraroPlugin;
using TorsaLio.UserData;
using TorsaLio.PelneRelChatData;

namespace TorsaLio
{
	public class PelneRelChatting
	{
		/// <summary>
		/// Payload handed to the receive listeners. _guild_message is filled only for server guild
		/// announces, and in that case _nickname and _message are left at their defaults.
		/// </summary>
		public struct ChatReceiveData
		{
			public long _send_server_time;
			public ChatNoticeType _notice_type;
			public string _nickname;
			public string _message;

			public PelneRelGuildMessage _guild_message;
		}

        #region singleton
        private static PelneRelChatting _instance = null;
        /// <summary>
        /// Created on first read of instance; the plugin callbacks registered in Init point at this
        /// one object.
        /// </summary>
        public static PelneRelChatting instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PelneRelChatting();
				}
				return _instance;
			}
		}
		#endregion
		#region 채팅 메세지 리스트

		/// <summary>
		/// Cap on each history list; the 70 here only holds until Init replaces it.
		/// </summary>
		private int _message_count_max = 70;
		public int MESSAGE_COUNT_MAX { get { return _message_count_max; } }

		/// <summary>
		/// Both lists are oldest-first: new entries go at the end and the front entry is dropped at
		/// the cap. The properties hand out the lists themselves, so callers see later changes.
		/// </summary>
		private List<PelneRelChattingData> _list_message = new List<PelneRelChattingData>();
		private List<PelneRelChattingData> _list_guild_message = new List<PelneRelChattingData>();
		public List<PelneRelChattingData> MessageList { get { return _list_message; } }
		public List<PelneRelChattingData> GuildMessageList { get { return _list_guild_message; } }
		#endregion

		/// <summary>
		/// Formatted display text of the last received message that was shown or passed on; null
		/// after Init.
		/// </summary>
		private string _last_receive_msg = null;
		public string LastReceiveMsg { get { return _last_receive_msg; } }

		private string _current_channel = null;
		/// <summary>
		/// Each _change_ field holds the channel a join is waiting on, and each _current_ field the
		/// channel the plugin confirmed. The join callbacks move one into the other.
		/// </summary>
		private string _change_channel = null;
		public string CurrentChannel { get { return _current_channel; } }

		private string _current_guild_channel = null;
		private string _change_guild_channel = null;
		public string CurrentGuildChannel { get { return _current_guild_channel; } }

		private string _current_lobby_channel = null;
		private string _change_lobby_channel = null;
		public string CurrentLobbyChannel { get { return _current_lobby_channel; } }


		private StringBuilder _receive_msg = new StringBuilder();

		/// <summary>
		/// Lowercased and put in front of every channel name; null or empty means no prefix.
		/// </summary>
		private string _chatting_channel_prefix = null;

		/// <summary>
		/// Listeners for the normal and guild lists. Their bool is true for lines made locally
		/// (join results, forbidden-word warnings, send errors) and false for messages received
		/// from a channel.
		/// </summary>
		private System.Action<ChatReceiveData, bool> _receive_action = null;
		private System.Action<ChatReceiveData, bool> _guild_receive_action = null;
        /// <summary>
        /// Told whether each plugin send succeeded, for both normal and guild sends.
        /// </summary>
        private System.Action<bool> _send_message_action = null;

		/// <summary>
		/// Resets the chat state and may be called again. All channels are left only when a normal
		/// or lobby channel is recorded; all six channel fields become empty strings and both lists
		/// are cleared. message_count_max must be at least 1, because at the cap the add methods
		/// remove the list's first entry.
		/// </summary>
		public void Init(string chatting_channel_prefix, int message_count_max)
		{
			CalraroPluginManager.instance.SetCallbackChatOnRecived(CallbackChatOnRecived);
			CalraroPluginManager.instance.SetCallbackChatOnError(CallbackChatOnError);

			// 이전에 받은 메세지는 없애주기
			if ((string.IsNullOrEmpty(_current_channel) == false) || (string.IsNullOrEmpty(_current_lobby_channel) == false))
			{
				CalraroPluginManager.instance.ChatAllLeaveChannel(null);
			}
			_current_channel = "";
			_change_channel = "";
			_current_guild_channel = "";
			_change_guild_channel = "";
			_current_lobby_channel = "";
			_change_lobby_channel = "";

			_chatting_channel_prefix = chatting_channel_prefix;

			_message_count_max = message_count_max;
            InitReceiveMsg();
        }
		#region Lobby
		/// <summary>
		/// With prefix "Ab" this gives "ablobby"; without a prefix just "lobby". The number and
		/// guild name properties below follow the same rule with their own suffix.
		/// </summary>
		public string LobbyChannelName
		{
			get
			{
				if (string.IsNullOrEmpty(_chatting_channel_prefix))
				{
					return ("lobby");
				}
				else
				{
					return (_chatting_channel_prefix.ToLower() + "lobby");
				}
			}
		}

		public string NumberChannelName
		{
			get
			{
				if (string.IsNullOrEmpty(_chatting_channel_prefix))
				{
					return ("g2gdsch");
				}
				else
				{
					return (_chatting_channel_prefix.ToLower() + "g2gdsch");
				}
			}
		}

		public string GuildChannelName
		{
			get
			{
				if (string.IsNullOrEmpty(_chatting_channel_prefix))
				{
					return ("glch");
				}
				else
				{
					return (_chatting_channel_prefix.ToLower() + "glch");
				}
			}
		}

		/// <summary>
		/// Same two-step join as ChatJoinChannel but with a fixed name. When the lobby is already
		/// joined it returns at once; otherwise it joins directly, or first leaves the old lobby
		/// and lets CallbackLobbyLeaveChannel do the join.
		/// </summary>
		public void LobbyJoinChannel()
		{
			_change_lobby_channel = LobbyChannelName;
			if (_change_lobby_channel.Equals(_current_lobby_channel))
			{
				// 이미 참가한 상태이므로 리턴.
				return;
			}

			if (string.IsNullOrEmpty(_current_lobby_channel))
			{
				// 처음 입장이므로 바로 입장합니다.
				CalraroPluginManager.instance.ChatJoinChannel(_change_lobby_channel, 0, CallbackLobbyJoinChannel);
			}
			else
			{
				// 이전에 입장했던 번호가 존재하므로 그 채널에서 나간 후에 새로 입장합니다.
				CalraroPluginManager.instance.ChatLeaveChannel(_current_lobby_channel, CallbackLobbyLeaveChannel);
			}
		}
		#endregion

		#region 기존에 쓰고 있던 채팅 시스템의 이벤트를 받아옵니다.
		public void SetActionRefreshReceive(System.Action<ChatReceiveData, bool> action)
		{
			_receive_action = action;
		}

		public void SetActionRefreshGuildReceive(System.Action<ChatReceiveData, bool> action)
		{
			_guild_receive_action = action;
		}    
		public void SetSendMessageResult(System.Action<bool> action)
		{
			_send_message_action = action;
		}
        #endregion

		/// <summary>
		/// Strips NumberChannelName from a full channel name for display, reversing what
		/// ChatJoinChannel prepends; Replace removes every occurrence.
		/// </summary>
		public string GetUIChatChannelName(string channel)
		{
			return (channel.Replace(NumberChannelName, ""));
		}

		/// <summary>
		/// channel is lowercased and NumberChannelName is put in front, so with no prefix "7"
		/// becomes NumberChannelName followed by "7". An empty string is ignored, and so is the
		/// channel already joined. The leave callback joins whatever _change_channel holds when it
		/// runs.
		/// </summary>
		public void ChatJoinChannel(string channel)
		{
			if (channel.Length < 1)
			{
				return;
			}

			channel = NumberChannelName + channel.ToLower();
			if (channel.Equals(_current_channel))
			{
				// 이미 참가한 상태이므로 리턴.
				return;
			}
			_change_channel = channel;

			if (string.IsNullOrEmpty(_current_channel))
			{
				// 처음 입장이므로 바로 입장합니다.
				CalraroPluginManager.instance.ChatJoinChannel(_change_channel, 0, CallbackChatJoinChannel);
			}
			else
			{
				// 이전에 입장했던 번호가 존재하므로 그 채널에서 나간 후에 새로 입장합니다.
				CalraroPluginManager.instance.ChatLeaveChannel(_current_channel, CallbackChatLeaveChannel);
			}
		}

		/// <summary>
		/// guild_id below 1 is ignored. The channel name is GuildChannelName followed by the id, so
		/// id 12 gives GuildChannelName + "12"; joining follows the same leave-then-join path as
		/// ChatJoinChannel.
		/// </summary>
		public void ChatJoinGuildChannel(long guild_id)
		{
			if (guild_id < 1)
			{
				return;
			}

			string guild_channel = GuildChannelName + guild_id.ToString();
			if (guild_channel.Equals(_current_guild_channel))
			{
				// 이미 참가한 상태이므로 리턴.
				return;
			}
			_change_guild_channel = guild_channel;

			if (string.IsNullOrEmpty(_current_guild_channel))
			{
				// 처음 입장이므로 바로 입장합니다.
				CalraroPluginManager.instance.ChatJoinChannel(_change_guild_channel, 0, CallbackChatGuildJoinChannel);
			}
			else
			{
				// 이전에 입장했던 번호가 존재하므로 그 채널에서 나간 후에 새로 입장합니다.
				CalraroPluginManager.instance.ChatLeaveChannel(_current_guild_channel, CallbackChatGuildLeaveChannel);
			}
		}

		/// <summary>
		/// Clears the guild history and forgets the channel at once, without waiting for the leave
		/// result. The field becomes null rather than "", which the IsNullOrEmpty checks elsewhere
		/// treat the same; this method tests only for null, so after Init it still clears the list
		/// and calls leave with an empty name.
		/// </summary>
		public void ChatLeaveGuildChannel()
		{
			if (_current_guild_channel != null)
			{
				_list_guild_message.Clear();
				CalraroPluginManager.instance.ChatLeaveChannel(_current_guild_channel, null);
				_current_guild_channel = null;
			}
		}

        #region 아이템 획득 공지를 보냅니다.
        /// <summary>
        /// Only equipment and pet items at or above the global announce grade are announced. The
        /// payload is 13 pipe-separated fields whose order GetShowMessage reads back by index: 0
        /// announce type, 1 grade, 7 item data id. The same text goes to the normal and guild
        /// channels; each send returns quietly when its channel is not joined.
        /// </summary>
        public void AnnounceGetItemMessage(ItemBase item, AnnounceGetItemType announce_type)
		{
			if (item.IsEquipTypeItem() == true || item.IsPetTypeItem() == true)
			{
				if ((int)item.GetItemGradeType() >= Hub.data_mgr.GetGlobalData().AnnounceGetItemGrade)
				{
					string message = "";
					if (item.IsEquipTypeItem() == true)
					{
						// Reads three random option ids and three orb ids, so both lists need at
						// least three entries.
						EquipmentItem equip_item = item as EquipmentItem;
						message = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}",
							(int)announce_type,
							(int)item.GetItemGradeType(),
							equip_item.level,
							equip_item.random_option_id_list[0],
							equip_item.random_option_id_list[1],
							equip_item.random_option_id_list[2],
							equip_item.set_option_id,
							item.data_id,
							equip_item.orb_slot_num,
							equip_item.orb_list[0],
							equip_item.orb_list[1],
							equip_item.orb_list[2],
							equip_item.is_transcendence == true ? 1 : 0
							);
					}
					else if (item.IsPetTypeItem() == true)
					{
						// Pets keep the same 13-field layout, filling the option and orb slots
						// with -1 and the last field with 0.
						PetItem pet_item = item as PetItem;
						message = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}",
							(int)announce_type,
							(int)item.GetItemGradeType(),
							pet_item.level,
							-1,
							-1,
							-1,
							pet_item.set_option_id,
							item.data_id,
							-1,
							-1,
							-1,
							-1,
							0
							);
					}
					ChatSendMessage(Hub.user._selected_hero._nickname, message, ChatNoticeType.AnnounceGetItem);
					GuildChatSendMessage(Hub.user._selected_hero._nickname, message, ChatNoticeType.AnnounceGetItem);
				}
			}
		}
        #endregion
        /// <summary>
        /// Payload is "raid id|room number"; the receiver splits on '|' and needs exactly two
        /// parts, so a room number containing '|' is skipped on receipt. The Guild variant below
        /// sends the same payload on the guild channel.
        /// </summary>
        public void AnnounceRaidRoomNumberMessage(int raid_data_id, string raid_room_number)
		{
			string message = "";
			message = string.Format("{0}|{1}", raid_data_id, raid_room_number);
			ChatSendMessage(Hub.user._selected_hero._nickname, message, ChatNoticeType.AnnounceRaidRoomNumber);
		}

		public void GuildAnnounceRaidRoomNumberMessage(int raid_data_id, string raid_room_number)
		{
			string message = "";
			message = string.Format("{0}|{1}", raid_data_id, raid_room_number);
			GuildChatSendMessage(Hub.user._selected_hero._nickname, message, ChatNoticeType.AnnounceRaidRoomNumber);
		}

		/// <summary>
		/// Same two-field payload as the raid announce, read back by the AnnounceArcadeRoomNumber
		/// branch of GetShowMessage.
		/// </summary>
		public void AnnounceArcadeRoomNumberMessage(int arcade_data_id, string arcade_room_number)
		{
			string message = "";
			message = string.Format("{0}|{1}", arcade_data_id, arcade_room_number);
			ChatSendMessage(Hub.user._selected_hero._nickname, message, ChatNoticeType.AnnounceArcadeRoomNumber);
		}

		public void GuildAnnounceArcadeRoomNumberMessage(int arcade_data_id, string arcade_room_number)
		{
			string message = "";
			message = string.Format("{0}|{1}", arcade_data_id, arcade_room_number);
			GuildChatSendMessage(Hub.user._selected_hero._nickname, message, ChatNoticeType.AnnounceArcadeRoomNumber);
		}

        #region 채팅 메세지를 검증해서 큐에 넣습니다.
        /// <summary>
        /// Appends to the normal history keeping at most MESSAGE_COUNT_MAX entries: with a cap of
        /// 70 and 70 stored, the oldest is removed before the add, so the count stays 70. Locally
        /// made lines pass send time 0.
        /// </summary>
        private void AddChattingData(long send_server_time, ChatNoticeType notice_type, string nickname, string message)
		{
			PelneRelChattingData data = new PelneRelChattingData(send_server_time, notice_type, nickname, message);
			if (_list_message.Count >= MESSAGE_COUNT_MAX)
			{
				_list_message.RemoveAt(0);
			}
			_list_message.Add(data);
		}

		/// <summary>
		/// Same capped append for the guild history; the overload below stores a structured guild
		/// message instead of text.
		/// </summary>
		private void AddGuildChattingData(long send_server_time, ChatNoticeType notice_type, string nickname, string message)
		{
			PelneRelChattingData data = new PelneRelChattingData(send_server_time, notice_type, nickname, message);
			if (_list_guild_message.Count >= MESSAGE_COUNT_MAX)
			{
				_list_guild_message.RemoveAt(0);
			}
			_list_guild_message.Add(data);
		}

		private void AddGuildChattingData(long send_server_time, PelneRelGuildMessage guild_message)
		{
			PelneRelChattingData data = new PelneRelChattingData(send_server_time, guild_message);
			if (_list_guild_message.Count >= MESSAGE_COUNT_MAX)
			{
				_list_guild_message.RemoveAt(0);
			}
			_list_guild_message.Add(data);
		}
        #endregion

        #region 채팅 메세지를 보냅니다.
        /// <summary>
        /// Sends on the current numbered channel; nothing happens when no channel is joined or
        /// nickname or message is empty. Only ChannelChatting text is checked for forbidden words,
        /// so announces pass unchecked. A blocked message never reaches the plugin: a red warning
        /// showing the text and the matched word goes to the normal list and the listener with
        /// true. The send result arrives later in CallbackChatSendMessage.
        /// </summary>
        public void ChatSendMessage(string nickname, string message, ChatNoticeType notice_type)
		{
			if (string.IsNullOrEmpty(_current_channel))
			{
				return;
			}
			if (string.IsNullOrEmpty(nickname))
			{
				return;
			}
			if (string.IsNullOrEmpty(message))
			{
				return;
			}
			if (notice_type == ChatNoticeType.ChannelChatting && Hub.data_mgr.IsForbiddenChatWord(message) != null)
			{
				string except_message = string.Format("<color=red>{0}\n( {1} -> {2} )</color>", Hub.GetLang(ExcelSheetData.GlobalText.kWarningExceptWord), message, Hub.data_mgr.IsForbiddenChatWord(message));
				AddChattingData(0, ChatNoticeType.None, "", except_message);
				if (_receive_action != null)
				{
					ChatReceiveData data = new ChatReceiveData();
					data._send_server_time = 0;
					data._notice_type = ChatNoticeType.None;
					data._nickname = "";
					data._message = except_message;
					_receive_action(data, true);
				}
				return;
			}

			CalraroPluginManager.instance.ChatSendMessage(_current_channel, nickname, message, notice_type, LanguageManager.instance.GetCurrentLanguage(), CallbackChatSendMessage);
		}

		/// <summary>
		/// Guild counterpart of ChatSendMessage: same guards on the guild channel, word check only
		/// for GuildChannelChatting, warning kept in the guild list and sent to the guild listener.
		/// </summary>
		public void GuildChatSendMessage(string nickname, string message, ChatNoticeType notice_type)
		{
			if (string.IsNullOrEmpty(_current_guild_channel))
			{
				return;
			}
			if (string.IsNullOrEmpty(nickname))
			{
				return;
			}
			if (string.IsNullOrEmpty(message))
			{
				return;
			}
			if (notice_type == ChatNoticeType.GuildChannelChatting && Hub.data_mgr.IsForbiddenChatWord(message) != null)
			{
				string except_message = string.Format("<color=red>{0}\n( {1} -> {2} )</color>", Hub.GetLang(ExcelSheetData.GlobalText.kWarningExceptWord), message, Hub.data_mgr.IsForbiddenChatWord(message));
				AddGuildChattingData(0, ChatNoticeType.None, "", except_message);
				if (_guild_receive_action != null)
				{
					ChatReceiveData data = new ChatReceiveData();
					data._send_server_time = 0;
					data._notice_type = ChatNoticeType.None;
					data._nickname = "";
					data._message = except_message;
					_guild_receive_action(data, true);
				}
				return;
			}

			CalraroPluginManager.instance.ChatSendMessage(_current_guild_channel, nickname, message, notice_type, LanguageManager.instance.GetCurrentLanguage(), CallbackChatSendMessage);
		}

		/// <summary>
		/// Both guild command senders require a joined guild channel and pass the structured
		/// message to the plugin without any local storage.
		/// </summary>
		public void GuildCommandSendMessage(PelneRelGuildMessage guild_message)
		{
			if (string.IsNullOrEmpty(_current_guild_channel))
			{
				return;
			}
			CalraroPluginManager.instance.ChatGuildCommandMessage(_current_guild_channel, guild_message);
		}

		public void GuildCommandSendLocalMessage(PelneRelGuildMessage guild_message)
		{
			if (string.IsNullOrEmpty(_current_guild_channel))
			{
				return;
			}
			CalraroPluginManager.instance.ChatGuildCommandLocalMessage(_current_guild_channel, guild_message);
		}

		/// <summary>
		/// Builds a FRIEND_MATCH_CANCEL message marked as timed out (is_timeout 1, msg_id "0") and
		/// routes it through the local guild command path.
		/// </summary>
		public void GuildFriendMatchCancelLocalMessage(string friend_match_msg_id, long hero_id, string nickname)
		{
			PelneRelGuildMessage guild_message = new PelneRelGuildMessage();
			guild_message.msg_id = "0";
			guild_message.msg_type = "FRIEND_MATCH_CANCEL";
			guild_message.msg_data = new PelneRelGuildMessageData();
			guild_message.msg_data.friend_match_msg_id = friend_match_msg_id;
			guild_message.msg_data.hero_id = hero_id;
			guild_message.msg_data.nickname = nickname;
			guild_message.msg_data.is_timeout = 1;
			instance.GuildCommandSendLocalMessage(guild_message);
		}

		/// <summary>
		/// Lobby broadcast; requires a joined lobby channel.
		/// </summary>
		public void BroadcastSendMessage(string[] message)
		{
			if (string.IsNullOrEmpty(_current_lobby_channel))
			{
				return;
			}
			CalraroPluginManager.instance.BroadcastSendMessage(_current_lobby_channel, message);
		}
        #endregion

        /// <summary>
        /// Empties both histories and the last shown text; channel fields are left alone.
        /// </summary>
        private void InitReceiveMsg()
		{
			_list_message.Clear();
			_list_guild_message.Clear();
            _last_receive_msg = null;
        }

		#region Lobby 콜백
		/// <summary>
		/// On success the pending lobby name becomes current. Unlike the chat and guild callbacks,
		/// _change_lobby_channel is not cleared, and a failed join leaves _current_lobby_channel as
		/// it was.
		/// </summary>
		private void CallbackLobbyJoinChannel(ChatJoinInfo info)
		{
			if (info.isSuccess)
			{
				_current_lobby_channel = _change_lobby_channel;
			}
		}

		/// <summary>
		/// Second step of a lobby switch: once the old lobby is left, it joins the pending name; a
		/// failed leave changes nothing.
		/// </summary>
		private void CallbackLobbyLeaveChannel(ChatLeaveChannelInfo info)
		{
			if (info.isSuccess)
			{
				_current_lobby_channel = "";
				if (string.IsNullOrEmpty(_change_lobby_channel) == false)
				{
					CalraroPluginManager.instance.ChatJoinChannel(_change_lobby_channel, 0, CallbackLobbyJoinChannel);
				}
			}
		}
		#endregion

		/// <summary>
		/// Finishes a normal join: success makes the pending name current; either way a connect or
		/// connect-fail line with the display name is stored and sent to the listener with true,
		/// and the pending name is cleared. After a failed join _current_channel stays empty, so
		/// sends are blocked until a join succeeds.
		/// </summary>
		private void CallbackChatJoinChannel(ChatJoinInfo info)
		{
			string result = "";
			if (info.isSuccess)
			{
				_current_channel = _change_channel;
				string channel = GetUIChatChannelName(_change_channel);
				result = string.Format("[{0}] {1}", channel, Hub.GetLang(ExcelSheetData.GlobalText.kChannelConnect));
				AddChattingData(0, ChatNoticeType.None, "", result);
			}
			else
			{
				string channel = GetUIChatChannelName(_change_channel);
				result = string.Format("[{0}] {1}", channel, Hub.GetLang(ExcelSheetData.GlobalText.kChannelConnectFail));
				AddChattingData(0, ChatNoticeType.None, "", result);
			}
			_change_channel = "";
			if (_receive_action != null)
			{
				ChatReceiveData data = new ChatReceiveData();
				data._send_server_time = 0;
				data._notice_type = ChatNoticeType.None;
				data._nickname = "";
				data._message = result;
				_receive_action(data, true);
			}
		}

		/// <summary>
		/// On success clears the current channel and joins the pending one. On failure the old
		/// channel stays current and an exit-fail line with its display name is reported, while
		/// _change_channel keeps the target.
		/// </summary>
		private void CallbackChatLeaveChannel(ChatLeaveChannelInfo info)
		{
			if (info.isSuccess)
			{
				_current_channel = "";
				if (string.IsNullOrEmpty(_change_channel) == false)
				{
					CalraroPluginManager.instance.ChatJoinChannel(_change_channel, 0, CallbackChatJoinChannel);
				}
			}
			else
			{
				string channel = GetUIChatChannelName(_current_channel);
				string result = string.Format("[{0}] {1}", channel, Hub.GetLang(ExcelSheetData.GlobalText.kChannelExitFail));
				AddChattingData(0, ChatNoticeType.None, "", result);
				if (_receive_action != null)
				{
					ChatReceiveData data = new ChatReceiveData();
					data._send_server_time = 0;
					data._notice_type = ChatNoticeType.None;
					data._nickname = "";
					data._message = result;
					_receive_action(data, true);
				}
			}
		}

		/// <summary>
		/// The current guild channel must be set before GUILD_MEMBER_CONNECT is sent, because
		/// GuildCommandSendMessage returns without sending while it is empty. A failed join adds no
		/// line and tells no listener; both cases clear the pending name.
		/// </summary>
		private void CallbackChatGuildJoinChannel(ChatJoinInfo info)
		{
			string result = "";
			if (info.isSuccess)
			{
				_current_guild_channel = _change_guild_channel;
				result = string.Format("[{0}] {1}", Hub.GetLang(ExcelSheetData.GlobalText.kTitleGuild), Hub.GetLang(ExcelSheetData.GlobalText.kChannelConnect));
				AddGuildChattingData(0, ChatNoticeType.None, "", result);

				PelneRelGuildMessage guild_message = new PelneRelGuildMessage();
				guild_message.msg_id = "0";
				guild_message.msg_type = "GUILD_MEMBER_CONNECT";
				guild_message.msg_data = new PelneRelGuildMessageData();
				guild_message.msg_data.hero_id = Hub.user._selected_hero._hero_id;
				guild_message.msg_data.nickname = Hub.user._selected_hero._nickname;
				instance.GuildCommandSendMessage(guild_message);
			}
			_change_guild_channel = "";
		}

		/// <summary>
		/// Second step of a guild switch; a failed leave keeps the old guild channel and the
		/// pending name.
		/// </summary>
		private void CallbackChatGuildLeaveChannel(ChatLeaveChannelInfo info)
		{
			if (info.isSuccess)
			{
				_current_guild_channel = "";
				if (string.IsNullOrEmpty(_change_guild_channel) == false)
				{
					CalraroPluginManager.instance.ChatJoinChannel(_change_guild_channel, 0, CallbackChatGuildJoinChannel);
				}
			}
		}

		/// <summary>
		/// Shared by normal and guild sends. A failure is logged, and the connect guide text goes
		/// to the normal list and normal listener even when the failed send was a guild send. The
		/// send-result listener is told on success and on failure.
		/// </summary>
		private void CallbackChatSendMessage(ChatSendMessageInfo info)
		{
			if (info.isSuccess == false)
			{
				CalraroPluginManager.instance.SendLog("[Error] Chatting Send Error");
				string result = Hub.GetLang(ExcelSheetData.GlobalText.kChannelConnectGuide);
				AddChattingData(0, ChatNoticeType.None, "", result);

				if (_receive_action != null)
				{
					ChatReceiveData data = new ChatReceiveData();
					data._send_server_time = 0;
					data._notice_type = ChatNoticeType.None;
					data._nickname = "";
					data._message = result;
					_receive_action(data, true);
				}
			}
			if(_send_message_action != null)
			{
				_send_message_action(info.isSuccess);
			}
		}

        #region 채팅 팝업창 
		/// <summary>
		/// Shows a short popup only when the header allows it. Callers pass tab 1 for guild and 0
		/// for normal; the last argument is 1 in raid rooms, arcade rooms and in game, and 0 in
		/// other scenes.
		/// </summary>
		private void PelneRelChattingSimplePopupOpen(int tab, ChatNoticeType notice_type, string message)
		{
			if (SceneManager.instance.header_ui.IsCanShowSimpleChatMessage())
			{
				if (SceneManager.instance._last_scene == SceneIndex.kRaidRoom || SceneManager.instance._last_scene == SceneIndex.kArcadeRoom)
				{
					PelneRelChattingSimplePopup.Open(tab, notice_type, message, 1);
				}
				else if (SceneManager.instance._last_scene == SceneIndex.kInGame)
				{
					PelneRelChattingSimplePopup.Open(tab, notice_type, message, 1);
				}
				else
				{
					PelneRelChattingSimplePopup.Open(tab, notice_type, message, 0);
				}
			}
		}
        #endregion
        #region 채팅 메세지를 검증해서 큐에 넣습니다.
        /// <summary>
        /// Entry point for every incoming message. The outer JSON gives the channel and a data
        /// string, which is parsed again into the user payload. The channel is compared with each
        /// current channel in turn; when ReceiveChattingMessage returns false the method stops
        /// before the later checks, while true moves on.
        /// </summary>
        private void CallbackChatOnRecived(string result)
		{
			PelneRelChatReiciveData data = LitJson.JsonMapper.ToObject<PelneRelChatReiciveData>(result);
            PelneRelChatUserData user_data = JsonFx.Json.JsonReader.Deserialize<PelneRelChatUserData>(data.data);

			if (data.channel.Equals(_current_channel))
			{
				string nickname;
				string message;
				GetLanguageText(user_data, out nickname, out message);
				if (string.IsNullOrEmpty(message) == false)
				{
					if (ReceiveChattingMessage(false, user_data.SendServerTime, user_data.NoticeType, nickname, message) == false)
					{
						return;
					}
				}
			}

			// Guild chat always uses the English text, whatever the current language; server
			// announces bypass the text handling.
			if (data.channel.Equals(_current_guild_channel))
			{
				if (user_data.NoticeType.Equals(ChatNoticeType.GuildAnnounceFromServer.ToString()))
				{
					ReceiveGuildAnnounce(user_data);
				}
				else
				{
					string nickname = user_data.ENG.Nickname;
					string message = user_data.ENG.Message;
					if (string.IsNullOrEmpty(message) == false)
					{
						if (ReceiveChattingMessage(true, user_data.SendServerTime, user_data.NoticeType, nickname, message) == false)
						{
							return;
						}
					}
				}
			}

			// Lobby messages become broadcasts; while 10 or more are queued, new ones are dropped.
			if (data.channel.Equals(_current_lobby_channel))
			{
				string nickname;
				string message;
				GetLanguageText(user_data, out nickname, out message);
				if (string.IsNullOrEmpty(message) == false && BroadcastManager.instance.GetMessageCount() < 10)
				{
					BroadcastManager.instance.EnqueueMessage(message);
				}
			}
        }

		/// <summary>
		/// Picks the nickname and message in the current language. A language not listed leaves
		/// both empty, so callers skip the message.
		/// </summary>
		private void GetLanguageText(PelneRelChatUserData user_data, out string nickname, out string message)
		{
			nickname = "";
			message = "";
			switch (LanguageManager.instance.GetCurrentLanguage())
			{
				case LanguageType.kEng:
					nickname = user_data.ENG.Nickname;
					message = user_data.ENG.Message;
					break;
				case LanguageType.kKor:
					nickname = user_data.KOR.Nickname;
					message = user_data.KOR.Message;
					break;
				case LanguageType.kJpn:
					nickname = user_data.JPN.Nickname;
					message = user_data.JPN.Message;
					break;
				case LanguageType.kTC:
					nickname = user_data.TC.Nickname;
					message = user_data.TC.Message;
					break;
				case LanguageType.kSC:
					nickname = user_data.SC.Nickname;
					message = user_data.SC.Message;
					break;
				case LanguageType.kThai:
					nickname = user_data.THAI.Nickname;
					message = user_data.THAI.Message;
					break;
			}
		}

		/// <summary>
		/// Maps an announce type to its localized format; unknown types give "", which
		/// GetShowMessage turns into false.
		/// </summary>
		private string GetAnnounceGetItemFormat(AnnounceGetItemType announce_type)
		{
			switch (announce_type)
			{
				case AnnounceGetItemType.SmithPromotion:
					return Hub.GetLang(ExcelSheetData.GlobalText.kAnnounceGetItemPromotion);
				case AnnounceGetItemType.AcademyEvolution:
					return Hub.GetLang(ExcelSheetData.GlobalText.kAnnounceGetItemEvolution);
				case AnnounceGetItemType.AcademyCombine:
					return Hub.GetLang(ExcelSheetData.GlobalText.kAnnounceGetItemPetCombine);
				case AnnounceGetItemType.ItemGacha:
					return Hub.GetLang(ExcelSheetData.GlobalText.kAnnounceGetItemGacha);
				case AnnounceGetItemType.Item10Gacha:
					return Hub.GetLang(ExcelSheetData.GlobalText.kAnnounceGetItem10Gacha);
				case AnnounceGetItemType.StoryMode:
					return Hub.GetLang(ExcelSheetData.GlobalText.kAnnounceGetItemStory);
				case AnnounceGetItemType.ChallengeMode:
					return Hub.GetLang(ExcelSheetData.GlobalText.kAnnounceGetItemExplore);
			}
			return "";
		}

		// 받은 메세지를 처리합니다. 더 이상 처리하지 않아야 하면 false를 돌려줍니다.
		private bool ReceiveChattingMessage(bool is_guild, long send_server_time, string notice_type, string nickname, string message)
		{
			// Any non-null result from GetShowMessage is passed straight back without storing.
			// Otherwise the raw message, not the formatted text, is stored in the chosen list, and
			// the formatted text is kept in _last_receive_msg. With a listener, it gets the raw
			// message and false; without one, the formatted text goes to a popup.
			ChatNoticeType receive_type;
			string show_message;
			bool? result = GetShowMessage(is_guild, notice_type, nickname, message, out receive_type, out show_message);
			if (result != null)
			{
				return result.Value;
			}

			if (is_guild)
			{
				AddGuildChattingData(send_server_time, receive_type, nickname, message);
			}
			else
			{
				AddChattingData(send_server_time, receive_type, nickname, message);
			}
			_last_receive_msg = show_message;

			System.Action<ChatReceiveData, bool> action = is_guild ? _guild_receive_action : _receive_action;
			if (action != null)
			{
				ChatReceiveData recv_data = new ChatReceiveData();
				recv_data._send_server_time = send_server_time;
				recv_data._notice_type = receive_type;
				recv_data._nickname = nickname;
				recv_data._message = message;
				action(recv_data, false);
			}
			else
			{
				PelneRelChattingSimplePopupOpen(is_guild ? 1 : 0, receive_type, _last_receive_msg);
			}
			return true;
		}

		// 받은 메세지를 보여줄 글로 (채팅, 아이템 획득/방 번호 공지). 보여줄 것이 아니면 받은 메세지 처리의 결과 (true/false).
		public bool? GetShowMessage(bool is_guild, string notice_type, string nickname, string message, out ChatNoticeType receive_type, out string show_message)
		{
			// Three outcomes: null means show_message and receive_type are filled and the message
			// should be shown; true means skip this message but let the caller go on; false comes
			// only from an item announce with no format. For chatting, nickname "Hero" and message
			// "hi" give "[Hero] hi".
			ChatNoticeType chatting_type = is_guild ? ChatNoticeType.GuildChannelChatting : ChatNoticeType.ChannelChatting;
			receive_type = chatting_type;
			show_message = null;

			if (notice_type.Equals(chatting_type.ToString()))
			{
				receive_type = chatting_type;
				show_message = string.Format("[{0}] {1}", nickname, message);
			}
			else if (notice_type.Equals(ChatNoticeType.AnnounceGetItem.ToString()))
			{
				// Expects the 13 fields written by AnnounceGetItemMessage, of which only fields 0,
				// 1 and 7 are read: "2|5|..." gives announce type 2 and grade 5, with the item id
				// from the eighth field. A wrong count, a parse failure or an unknown item id
				// skips the message.
				string[] values = message.Split('|');
				if (values.Length != 13)
				{
					return true;
				}
				int announce_value;
				int grade_value;
				int item_data_id;
				if (int.TryParse(values[0], out announce_value) == false
					|| int.TryParse(values[1], out grade_value) == false
					|| int.TryParse(values[7], out item_data_id) == false)
				{
					return true;
				}
				AnnounceGetItemType announce_type = (AnnounceGetItemType)announce_value;
				ExcelSheetData.ItemGradeType grade_type = (ExcelSheetData.ItemGradeType)grade_value;
				ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(item_data_id);
				if (item_data == null)
				{
					return true;
				}

				string announce_format = GetAnnounceGetItemFormat(announce_type);
				if (string.IsNullOrEmpty(announce_format))
				{
					return false;
				}
				// The format receives the colored nickname as {0}, the grade text as {1} and the
				// item name in its grade color as {2}; the closing color tag pairs with the tag
				// from GetGradeColorTag.
				string nickname_text = string.Format("<color=#FFC30BFF>{0}</color>", nickname);
				string grade_text = string.Format("{0}", ItemBase.GetGradeText(grade_type));
				string item_text = string.Format("{0}{1}</color>", ItemBase.GetGradeColorTag(grade_type), item_data.Name);

				receive_type = ChatNoticeType.AnnounceGetItem;
				show_message = string.Format(announce_format, nickname_text, grade_text, item_text);
			}
			else if (notice_type.Equals(ChatNoticeType.AnnounceRaidRoomNumber.ToString()))
			{
				string[] values = message.Split('|');
				if (values.Length != 2)
				{
					return true;
				}
				int raid_data_id;
				if (int.TryParse(values[0], out raid_data_id) == false)
				{
					return true;
				}
				string room_number = values[1];
				ExcelSheetData.stage_raidData raid_data = Hub.data_mgr.GetRaidStageData(raid_data_id);
				if (raid_data == null)
				{
					return true;
				}
				string nickname_text = string.Format("<color=#FFC30BFF>{0}</color>", nickname);
				// Level color and text use GroupLevel plus one, so group level 0 shows as level 1.
				// The raid format takes five arguments.
				string level_color = Utill.GetLevelColor(raid_data.GroupLevel + 1);
				string level_text = Utill.GetLevelColorText(raid_data.GroupLevel + 1);
				string raid_name = string.Format("{0}", raid_data.Name);
				string room_text = string.Format("{0}", room_number);

				receive_type = ChatNoticeType.AnnounceRaidRoomNumber;
				show_message = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kSendRaidRoomNumber), nickname_text, level_color, level_text, raid_name, room_text);
			}
			else if (notice_type.Equals(ChatNoticeType.AnnounceArcadeRoomNumber.ToString()))
			{
				string[] values = message.Split('|');
				if (values.Length != 2)
				{
					return true;
				}
				int arcade_data_id;
				if (int.TryParse(values[0], out arcade_data_id) == false)
				{
					return true;
				}
				string room_number = values[1];
				ExcelSheetData.stage_arcadeData arcade_data = Hub.data_mgr.GetStageArcadeStageData(arcade_data_id);
				if (arcade_data == null)
				{
					return true;
				}
				string nickname_text = string.Format("<color=#FFC30BFF>{0}</color>", nickname);
				// Arcade uses the level color only; its format takes four arguments, with no level
				// text.
				string level_color = Utill.GetLevelColor(arcade_data.GroupLevel + 1);
				string arcade_name = string.Format("{0}", arcade_data.Name);
				string room_text = string.Format("{0}", room_number);

				receive_type = ChatNoticeType.AnnounceArcadeRoomNumber;
				show_message = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kSendArcadeRoomNumber), nickname_text, level_color, arcade_name, room_text);
			}
			else
			{
				// Any other notice type is skipped with true.
				return true;
			}
			return null;
		}

		/// <summary>
		/// Every server guild announce is stored in the guild list first. With a guild listener, it
		/// gets the announce with false and the method returns, so the invite popup and kick
		/// handling below run only when no guild listener is set.
		/// </summary>
		private void ReceiveGuildAnnounce(PelneRelChatUserData user_data)
		{
			PelneRelGuildMessage guild_message = user_data.Guild;
			AddGuildChattingData(user_data.SendServerTime, guild_message);

			if (_guild_receive_action != null)
			{
				ChatReceiveData recv_data = new ChatReceiveData();
				recv_data._send_server_time = user_data.SendServerTime;
				recv_data._notice_type = ChatNoticeType.GuildAnnounceFromServer;
				recv_data._guild_message = user_data.Guild;
				_guild_receive_action(recv_data, false);
				return;
			}

			ChatGuildMessageType message_type = ChatGuildMessageType.None;
			// msg_type must match an enum member name; anything else stays None and does nothing
			// further.
			if (System.Enum.IsDefined(typeof(ChatGuildMessageType), guild_message.msg_type))
			{
				message_type = (ChatGuildMessageType)System.Enum.Parse(typeof(ChatGuildMessageType), guild_message.msg_type);
			}

			if (message_type == ChatGuildMessageType.FRIEND_MATCH_OPEN)
			{
				string invite_format = Hub.GetLang(ExcelSheetData.GlobalText.kNoticeInvitingFriendlyBattle);
				_last_receive_msg = string.Format(invite_format, guild_message.msg_data.nickname);
				PelneRelChattingSimplePopupOpen(1, ChatNoticeType.GuildAnnounceFromServer, _last_receive_msg);
			}
			else if (message_type == ChatGuildMessageType.GUILD_MEMBER_KICK_OUT && guild_message.msg_data.hero_id == Hub.user._selected_hero._hero_id)
			{
				// A kick aimed at the selected hero clears its guild info; kicks of other members
				// are only stored.
				Hub.user._selected_hero.SetMyGuildInfo(null);
			}
		}
        #endregion
        private void CallbackChatOnError(string result)
		{

		}
	}
}
