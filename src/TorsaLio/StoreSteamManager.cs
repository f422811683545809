namespace TorsaLio
{
    // 스팀 상점: store_steam 테이블의 상품. 결제 여부는 게임 서버가 정한다 (여기서는 아무것도 사지 않은 상태).
    public class StoreSteamManager
    {
        private static StoreSteamManager _instance;
        public static StoreSteamManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StoreSteamManager();
                }
                return _instance;
            }
        }

        // 테이블을 (다시) 읽은 뒤에 부른다. 상점 화면은 상품 행을 DataManager 에서 직접 읽으므로 여기에 둘 것이 없다.
        public void Init()
        {
        }
    }
}
