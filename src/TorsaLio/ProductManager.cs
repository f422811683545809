using System.Collections.Generic;
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 현금 상점 상품: 게임 서버가 상점에 들어갈 때 준 구매 횟수. 구매 여부는 서버만 정한다.
    public class ProductManager
    {
        private static ProductManager _instance;
        public static ProductManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProductManager();
                }
                return _instance;
            }
        }

        private List<ProductBuyCount> _product_buy_count_list = new List<ProductBuyCount>();

        // 서버가 빈 목록을 null 로 보내면 빈 목록으로 둔다 (아무것도 사지 않음).
        public void InitProductList(List<Product> product_list, List<ProductBuyCount> product_buy_count_list, List<string> remind_order_id_list)
        {
            _product_buy_count_list = product_buy_count_list ?? new List<ProductBuyCount>();
        }

        // 호출한 쪽이 구매 결과를 이 목록에 직접 고쳐 넣는다 (RecommendPackage).
        public List<ProductBuyCount> GetProductBuyCountList()
        {
            return _product_buy_count_list;
        }
    }
}
