/*
 * Logs client-server flow to the Unity console with a "[CS]" prefix.
 */
namespace TorsaLio
{
    public static class DebugUtil
    {
        // 클라이언트-서버 흐름 로그.
        public static void CSLog(string log)
        {
            UnityEngine.Debug.Log("[CS] " + log);
        }
    }
}
