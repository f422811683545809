namespace AssetBundles
{
    /// <summary>
    /// String fields start empty rather than null; numbers start at zero.
    /// </summary>
    public class PatchData
    {
        public int _version;    // 버전 정보
        public string _file = "";    // 파일명
        public int _size;       // 사이즈
        public string _crc = "";     // CRC
        public string _md5 = ""; // MD5
    }
}
