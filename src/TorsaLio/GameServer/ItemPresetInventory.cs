using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    public class ItemPresetInventory
    {
        public List<ItemPreset> item_preset_list = null; // 캐릭터가 가지고있는 장비 아이템 리스트 - 장착중인건 제외        
        /// <summary>
        /// preset_size is stored apart from item_preset_list.Count.
        /// </summary>
        public int active_preset_idx = 0;
        public int preset_size = 0;
    }
}
