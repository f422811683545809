using System.Collections.Generic;
using ExcelSheetData;

namespace TorsaLio
{
    // 현금 상점: store_cash 테이블의 상품. 결제 여부는 게임 서버가 정한다 (여기서는 아무것도 사지 않은 상태).
    public class StoreCashManager
    {
        private static StoreCashManager _instance;
        public static StoreCashManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StoreCashManager();
                }
                return _instance;
            }
        }

        private List<store_cashData> _product_list = new List<store_cashData>();

        // 테이블을 (다시) 읽은 뒤에 부른다: 테이블 순서대로 상품을 둔다.
        public void Init()
        {
            _product_list = new List<store_cashData>(DataManager.instance.GetStoreCashDataTable().Values);
        }
    }
}
