using System.Collections.Generic;
using TorsaLio.UserData;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// item_list starts null. item_slot_size is a separate count, not the list length.
    /// </summary>
    public class ConsumableItemInventory
    {
        public List<ConsumableItem> item_list = null; // 캐릭터가 가지고있는 장비 아이템 리스트 - 장착중인건 제외
        public int item_slot_size = 0; // 장비 아이템 슬롯갯수, 업데이트 때마다 추가                
    }
}
