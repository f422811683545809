namespace TorsaLio
{
    // 특별 상점: store_system 테이블의 상품. 구매는 게임 서버가 정한다.
    public class StoreSpecialManager
    {
        private static StoreSpecialManager _instance;
        public static StoreSpecialManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StoreSpecialManager();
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
