namespace TorsaLio.GameServer
{
    // 응답(ResponseMessage.error_code)의 성공 값 (아이템 찾기에서 쓰는 이름).
    public static class ServerErrorType
    {
        public const Error kNone = Error.kSuccess;
    }
}
