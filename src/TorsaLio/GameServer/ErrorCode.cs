namespace TorsaLio.GameServer
{
    // 응답(ResponseMessage.error_code)의 성공 값. 호출하는 곳마다 부르는 이름이 달라 같은 값을 여러 이름으로 둔다.
    // 실패 값은 서버가 보낸 번호 그대로이다 (TorsaLio.ErrorCode 의 번호들).
    public static class ErrorCode
    {
        public const Error kSuccess = Error.kSuccess;
        public const Error kNone = Error.kSuccess;
        public const Error kOk = Error.kSuccess;
        public const Error OK = Error.kSuccess;
        public const Error Success = Error.kSuccess;
        public const Error CS_RESULT_SUCCESS = Error.kSuccess;
    }
}
