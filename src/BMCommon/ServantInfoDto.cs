/*
 * Carries one servant's data id, set option, level, grade and two lists of enchant item ids and
 * grades. It is built either empty, with both lists allocated, or from a JSON object whose
 * `ability_item_*` keys fill the enchant lists.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace BMCommon
{
    public class ServantInfoDto
    {
        public int _data_id;                                            // 정령의 DataId
        public List<int> _enchant_item_data_id_list;                    // 인챈트 아이템의 DataId 리스트
        public int _set_option_id;                                      // 셋트 옵션의 DataId
        public int _level;                                              // 레벨
        public int _grade;                                              // 등급
        public List<int> _enchant_item_grade_list;                      // 각 인챈트 별 등급

        public ServantInfoDto()
        {
            _enchant_item_data_id_list = new List<int>();
            _enchant_item_grade_list = new List<int>();
        }

        /// <summary>
        /// A missing key gives a null token, so the `ToString` call throws rather than leaving a
        /// default.
        /// </summary>
        public ServantInfoDto(JObject jobject)
        {
            JToken data_id_token = jobject["data_id"];
            // Going through `ToString` accepts either a JSON number or a numeric string, so both 7
            // and "7" give 7.
            _data_id = Convert.ToInt32(data_id_token.ToString());

            JToken set_option_id_token = jobject["set_option_id"];
            _set_option_id = Convert.ToInt32(set_option_id_token.ToString());

            _enchant_item_data_id_list = new List<int>();
            // Each array element is cast to int in order, so [101, 102] becomes a list of 101 then
            // 102.
            foreach (int enchant_id in jobject["ability_item_data_id_list"].ToObject<JArray>())
            {
                _enchant_item_data_id_list.Add(enchant_id);
            }
          
            JToken level_token = jobject["level"];
            _level = Convert.ToInt32(level_token.ToString());

            JToken grade_token = jobject["grade"];
            _grade = Convert.ToInt32(grade_token.ToString());

            _enchant_item_grade_list = new List<int>();
            // Grades are read the same way, and nothing checks that this list has the same length
            // as the enchant id list.
            foreach (int enchant_grade in jobject["ability_item_grade_list"].ToObject<JArray>())
            {
                _enchant_item_grade_list.Add(enchant_grade);
            }
        }
    }
}
