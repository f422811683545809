/*
 * One equipment preset: a list of equipment items, one pet item and the preset's index.
 */
using System.Collections.Generic;
using TorsaLio.UserData;

namespace TorsaLio.GameServer
{
    public class ItemPreset
    {
        public List<TorsaLio.UserData.EquipmentItem> equipment_item_list = null;
        public TorsaLio.UserData.PetItem pet_item = null;
        public int preset_idx = 0;
    }
}
