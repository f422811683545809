/*
 * Settings for the client: a chat channel prefix, keep-alive interval, web timeout and retry
 * count, chat history cap, a ping grade and several on/off switches.
 */
namespace TorsaLio.GameServer
{
    public class ClientConfig
    {
        public string chatting_channel_prefix = null;
        public int keep_alive_repeating_second = 0;
        public bool is_usable_client_trace = false;
        public int client_web_timeout_second = 0;
        public int client_web_retry_count = 0;
        public int channel_chatting_history_max = 0;
        public bool is_check_contain_banned_word_at_client = false;
        public int ping_grade = 0;
    }     
}
