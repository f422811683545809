namespace TorsaLio.GameServer
{
    public class ItemInventory
    {
        /// <summary>
        /// Groups the four inventories. Each one starts null.
        /// </summary>
        public EquipmentItemInventory equipment_item_inventory = null; // 인벤토리          
        public ConsumableItemInventory consumable_item_inventory = null; // 인벤토리         
        public PetItemInventory pet_item_inventory = null; // 인벤토리        
        public ItemPresetInventory item_preset_inventory = null;  // 장착 아이템(인벤토리 중 8개 선택)          
    }
}
