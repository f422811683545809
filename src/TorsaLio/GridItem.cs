/*
 * Represents one grid cell that remembers its flat list index and passes clicks from the ItemIcon
 * on the same object to a delegate. It passes itself, so the handler can read the index.
 */
using UnityEngine;

namespace TorsaLio
{
    // 그리드 한칸 (ItemIcon 과 같은 오브젝트에 붙는다)
    public class GridItem : MonoBehaviour
    {
        public delegate void DelegateOnClickItem(GridItem grid_item);

        private DelegateOnClickItem _click_delegate;
        private int _index;

        public int index
        {
            get { return _index; }
        }

        /// <summary>
        /// Each call registers OnClickItemIcon on the ItemIcon again, replacing its previous click
        /// handler, so calling this on a recycled cell updates both its index and its handler.
        /// </summary>
        public void Setting(int index, DelegateOnClickItem click_delegate)
        {
            _index = index;
            _click_delegate = click_delegate;
            GetComponent<ItemIcon>().SetOnClickEvent(OnClickItemIcon);
        }

        private void OnClickItemIcon(ItemIcon item_icon)
        {
            // With no delegate set, clicks on the icon are ignored.
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }
    }
}
