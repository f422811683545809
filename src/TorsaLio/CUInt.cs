namespace SecurityData
{
    // 메모리 변조를 막기 위해 값을 매번 다른 마스크로 섞어 보관하는 uint.
    public struct CUInt
    {
        private static readonly System.Random _random = new System.Random();
        private uint _masked;
        private uint _mask;

        public uint Value
        {
            get { return _masked ^ _mask; }
            set
            {
                _mask = (uint)_random.Next() ^ ((uint)_random.Next() << 1);
                _masked = value ^ _mask;
            }
        }
    }
}
