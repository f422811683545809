/*
 * Server reply envelope: RMI id, error code and message, command sequence number, result payload
 * and two achievement id lists.
 */
using System.Collections.Generic;


namespace TorsaLio.GameServer
{
    public class ResponseMessage
    {
        public RmiID rmi_id;        

        public Error error_code;  
        public string error_msg = null;      
        public int cmd_seq = 0; 

        public ResultMessage cmd_result = null;
        public List<int> cmd_achievement = null;
        public List<int> cmd_mission_achievement;
    }
}
