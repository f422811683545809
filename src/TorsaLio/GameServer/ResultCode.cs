namespace TorsaLio.GameServer
{
    // 응답(ResponseMessage.error_code)의 성공 값 (업적, 아레나, 하늘 제단 랭킹에서 쓰는 이름).
    public static class ResultCode
    {
        public const Error kSuccess = Error.kSuccess;
        public const Error kSUCCESS = Error.kSuccess;
        public const Error kNothing = Error.kSuccess;
    }
}
