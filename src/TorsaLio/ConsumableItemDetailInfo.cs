/*
 * Holds the pieces of a consumable item's detail panel: serialized text for name, grade and
 * description, and a transform for the icon. Private state tracks two ItemIcon references, the
 * user's consumable item, a close callback and an escape-close flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ConsumableItemDetailInfo : MonoBehaviour
    {
        [Header("Title")]
        [SerializeField]
        private Text _name_text;

        [Header("Icon")]
        [SerializeField]
        private Transform _icon_transform;

        [Header("Grade")]
        [SerializeField]
        private Text _grade_text;

        [Header("Description")]
        [SerializeField]
        private Text _description_text;

        private ItemIcon _popup_icon;
        private ItemIcon _item_icon;
        private UserData.ConsumableItem _consumable_item;
        /// <summary>
        /// Callback that takes an ItemIcon; it is only declared here.
        /// </summary>
        private System.Action<ItemIcon> _item_close_event;

        private bool _is_escape_close_apply
        {
            get;
            set;
        }
    }
}
