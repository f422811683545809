/*
 * Holds an item's data in public fields. It is built either empty, with both int lists allocated,
 * or from a JObject read key by key.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace BMCommon
{
    public class ItemInfoDto
    {
        public int _data_id;
        public int _level;
        public List<int> _random_option_id_list;
        public int _wrapped_model_id;
        public int _set_option_id;
        public int _grade;
        public int _orb_slot_num;
        public List<int> _orb_list;
        public bool _is_transcendence;

        public ItemInfoDto()
        {
            _random_option_id_list = new List<int>();
            _orb_list = new List<int>();
        }

        /// <summary>
        /// Each scalar goes through ToString and Convert.ToInt32, so JSON 3 or "3" both give 3. A
        /// missing key yields null, and ToString then throws.
        /// </summary>
        public ItemInfoDto(JObject jobject)
        {
            this._data_id = System.Convert.ToInt32(jobject["data_id"].ToString());
            this._level = System.Convert.ToInt32(jobject["level"].ToString());
            this._wrapped_model_id = System.Convert.ToInt32(jobject["model_id"].ToString());
            this._set_option_id = System.Convert.ToInt32(jobject["set_option_id"].ToString());
            this._random_option_id_list = new List<int>();
            // Each element is cast from JToken to int, so an element that can't convert to an int
            // throws.
            foreach (int share in jobject["random_option_id_list"].ToObject<JArray>())
            {
                this._random_option_id_list.Add(share);
            }
            this._grade = System.Convert.ToInt32(jobject["grade"].ToString());
        }
    }
}
