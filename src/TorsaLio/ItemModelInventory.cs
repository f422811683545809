/*
 * Serializable list of item model ids, initialized empty rather than null.
 */
using System.Collections.Generic;

namespace TorsaLio
{
    namespace UserData
    {
        // 아이템 모델 가방
        [System.Serializable]
        public class ItemModelInventory
        {
            public List<int>                        item_model_id_list = new List<int>();
        }
    }
}
