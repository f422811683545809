/*
 * Exposes the inspector-assigned cells of one scroll row; the controller reads their count as the
 * column count.
 */
using UnityEngine;

namespace TorsaLio
{
    // 그리드 한줄 (InfiniteScroll 의 아이템)
    public class GridGroupItem : MonoBehaviour
    {
        [SerializeField] private GridItem[] _grid_items;

        public GridItem[] GetGridItem
        {
            get { return _grid_items; }
        }
    }
}
