/*
 * Skills available now, saved skill presets, and the index of the active preset.
 */
using System.Collections.Generic;


namespace TorsaLio.GameServer
{
    public class SkillInventory
    {
        public List<TorsaLio.UserData.Skill> skill_list = null; // 스킬트리에서 현재 사용가능한 스킬 리스트
        public List<TorsaLio.UserData.SkillPreset> skill_preset_list = null;
        public int active_preset_idx = 0;
    }
}
