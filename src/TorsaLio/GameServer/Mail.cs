/*
 * Mail as received (id, owner, type, message, reward, removal time) and SendMail, a smaller shape
 * with a hero id, message index or text and reward.
 */
using System;
using ExcelSheetData;


namespace TorsaLio.GameServer
{
    public class Mail
    {
        public Int64 mail_id = 0;
        public Int64 hero_id = 0;
        /// <summary>
        /// Enum field initialized with 0, which is the enum's zero value.
        /// </summary>
        public MailType mail_type = 0;
        public string message_param = null;
        public string message = null;
        public Reward reward = null;
        public Int64 remove_time =0;
    }

    public class SendMail
    {
        public Int64 hero_id = 0;
        public int msg_idx = 0;
        public string msg_str = null;
        public Reward reward = null;
    }
}
