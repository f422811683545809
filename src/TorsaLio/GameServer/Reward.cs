using TorsaLio.UserData;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// Reward entry. The item objects start null and are only present for item rewards.
    /// </summary>
    public class Reward // 우편에서 받는 아이템, 어비스파티 클리어 보상, 영웅의 시련 진행 중 아이템
    {
        public int reward_type = 0;
        public int data_id = 0;
        public int num = 0;
        public int level = 0;
        public int grade = 0;
        public TorsaLio.UserData.EquipmentItem equipment_item = null;
        public TorsaLio.UserData.PetItem pet_item = null;
    }
}
