using System.Collections.Generic;
using ExcelSheetData;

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

        private List<store_systemData> _product_list = new List<store_systemData>();

        // 테이블을 (다시) 읽은 뒤에 부른다: 테이블 순서대로 상품을 둔다.
        public void Init()
        {
            _product_list = new List<store_systemData>(DataManager.instance.GetStoreSystemDataTable().Values);
        }
    }
}
