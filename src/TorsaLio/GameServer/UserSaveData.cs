/*
 * Pairs a save-file version with a UserInfo record, fields only.
 */
namespace TorsaLio.GameServer
{
    public class UserSaveData
    {
        public int _save_file_version;
        public UserInfo _user_info;
    }
}
