/*
 * Holds a hero's state in public fields. Every field has an initializer, so both lists and the
 * servant object exist right after construction.
 */
using System.Collections.Generic;
using Nettention.Proud;

namespace BMCommon
{
    public class HeroInfoDto
    {
        public long _account_id = 0;
        public long _user_id = 0;
        public long _hero_id = 0;
        public int _data_id = 0;
        public int _level = 0;
        public string _nickname = "";
        public float _max_hp = 0;
        public float _hp = 0;
        public float _max_mp = 0;
        public float _mp = 0;
        public List<ItemInfoDto> _equip_item_list = new List<ItemInfoDto>();
        public ServantInfoDto _servant = new ServantInfoDto();
        public List<SkillInfoDto> _equip_skill_list = new List<SkillInfoDto>();
        public int _guild_id = 0;
        /// <summary>
        /// The literal 0 converts implicitly to the HostID enum, so no cast is needed.
        /// </summary>
        public HostID _host_id = 0;
        public ulong _unique_id = 0;
        public int _exp = 0;

        /// <summary>
        /// Only assigns the field, which is public, so callers can also set it directly.
        /// </summary>
        public void SetUniqueId(ulong unique_id)
        {
            _unique_id = unique_id;
        }
    }
}
