using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// Arena loadout. Both lists and servant_item start null, and servant_item is typed PetItem.
    /// </summary>
    public class ArenaHeroEquipment
    {
        public int level = 0; //레벨
        public string nickname = null; //닉네임        
        public int hero_data_id = 0; //Data
        public List<TorsaLio.UserData.EquipmentItem> equipment_item_list = null; // 인벤토리에서 장착된 아이템 리스을 가져옴
        public TorsaLio.UserData.PetItem servant_item = null; //인 게임 장착 데이터
        public List<TorsaLio.UserData.Skill> skill_list = null; //스킬데이터
    }
}
