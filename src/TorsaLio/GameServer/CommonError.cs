namespace TorsaLio.GameServer
{
    // 응답(ResponseMessage.error_code)의 성공 값 (아케이드에서 쓰는 이름).
    public static class CommonError
    {
        public const Error kOK = Error.kSuccess;
    }
}
