using System;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// Shop entry. Every field defaults to 0 or false until filled.
    /// </summary>
    public class Product
    {
        public int product_id = 0;

        //상점에 출력유무
        public bool is_release = false;

        //메뉴 탭 위치
        public int tap_menu = 0;

        //정렬 순서
        public int order_idx = 0;

        public int second_order_idx = 0;

        //화폐단위
        public int currency_type = 0;

        //일반화폐 식별값, 보석으로만 구매 할 경우 0; (단일 결제 자동 보석화)
        public int game_money = 0;

        //판매 방식
        public int sales_type = 0;

        //구매 개수 제한 (일 1회, 3회 등)
        public int product_buy_limit_type = 0;

        //구매 할 수 있는 최대 개수
        public int buy_limit = 0;

        //보상 타입
        public int reward_type = 0;
        //레벨 타입의 경우
        public int reward_level = 0;

        //패키지 유형
        public int option_code = 0;
        //(0,1,2) 셋업형 (기본/준비/결투)
        public int set_option = 0;

        //리워드 아이템
        public int reward_item_id = 0;
        public int reward_num = 0;

        /// <summary>
        /// disabled is a separate flag from is_release.
        /// </summary>
        public bool disabled = false;
    }

    /// <summary>
    /// Purchase count for one product, with the time it next refreshes.
    /// </summary>
    public class ProductBuyCount
    {
        public int product_id = 0;
        public int buy_count = 0;
        public Int64 next_refresh_time = 0;
    }
}
