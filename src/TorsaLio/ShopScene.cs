/*
 * Shop scene with three tabs, plus serialized references for tab markers, the product prefab, its
 * parent and the scroll view. The shown code adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TorsaLio
{
    public class ShopScene : BaseScene
    {
        /// <summary>
        /// Tab values are set explicitly to 0, 1 and 2.
        /// </summary>
        public enum Tab
        {
            kruby = 0,
            kGold = 1,
            kGacha = 2
        };


        [SerializeField]
        GameObject[] _tag_active;
        [SerializeField]
        GameObject _product_node_prefab;
        [SerializeField]
        Transform _product_transform;
        [SerializeField]
        ScrollRect _scroll_rect;


    }

}
