/*
 * Holds a skill's data id and the ids of its runes, built either empty or from a JSON object with
 * `data_id` and `rune_data_id_list` keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BMCommon
{
    public class SkillInfoDto
    {
        public int _data_id;                            // 스킬 DataId
        public List<int> _rune_data_id_list;            // 스킬에 떨어지는 룬 DataId 리스트

        public SkillInfoDto()
        {
            _rune_data_id_list = new List<int>();
        }

        /// <summary>
        /// Each array element is cast to int and kept in order, so [3, 5] yields a list of 3 then
        /// 5.
        /// </summary>
        public SkillInfoDto(JObject jobject)
        {
            int data_id = System.Convert.ToInt32(jobject["data_id"].ToString());
            _data_id = data_id;

            _rune_data_id_list = new List<int>();
            foreach (int data in jobject["rune_data_id_list"].ToObject<JArray>())
            {
                _rune_data_id_list.Add(data);
            }
        }
    }
}
