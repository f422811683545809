/*
 * Holds a skill's data id and rune slots, where -1 marks an empty slot, plus a serializable skill
 * preset.
 */
using System.Collections.Generic;

namespace TorsaLio
{
    namespace UserData
    {
        [System.Serializable]
        public class Skill
        {
            // Base Info
            public int                  data_id;
            
            // Rune Info
            public List<int>            rune_data_id_list = new List<int>();

            /// <summary>
            /// Returns the positive rune ids in slot order, leaving out -1 placeholders, so the
            /// result can be shorter than the slot list.
            /// </summary>
            public List<int> GetSkillOptionList()
            {
                var skill_option_data_list = new List<int>();
                for (int i = 0; i < rune_data_id_list.Count; i++)
                {
                    if (rune_data_id_list[i] > 0)
                    {
                        skill_option_data_list.Add(rune_data_id_list[i]);
                    }
                }

                return skill_option_data_list;
            }

            public static Skill NewSkill(ExcelSheetData.skillData skill_data)
            {
                return new Skill() { data_id = skill_data.ID };
            }

            // Rune
            public void AddRune(int index, ConsumableItem iteminfo)
            {
                // A slot past the end pads with -1 up to it, then appends. With 1 slot and index
                // 3, slots 1 and 2 become -1 and the rune lands at 3.
                if (rune_data_id_list.Count <= index)
                {
                    while (rune_data_id_list.Count < index)
                    {
                        rune_data_id_list.Add(-1);
                    }
                    rune_data_id_list.Add(iteminfo.data_id);
                    return;
                }

                rune_data_id_list[index] = iteminfo.data_id;
            }

            public void DeleteRune(int index)
            {
                // Clears the slot to -1 without shrinking the list, so later slots keep their
                // indexes; an index past the end throws.
                rune_data_id_list[index] = -1;
            }
        }

        [System.Serializable]
        public class SkillPreset
        {
            public int preset_idx;
            /// <summary>
            /// Has no initializer, so it is null until assigned.
            /// </summary>
            public List<int> skill_data_id_list;
        }
    }
}
