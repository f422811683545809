/*
 * Fills one row of the disassembly result list. It parents the row under the list without keeping
 * its world position, adds an item icon with the new mark hidden, and shows the item's name and
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
    // 분해 결과 목록 한칸
    public class DisassembleNode : MonoBehaviour
    {
        [SerializeField] private Transform _icon_transform;
        [SerializeField] private Text _name_text;
        [SerializeField] private Text _count_text;

        public void Setting(Transform parent, ConsumableItem item)
        {
            transform.SetParent(parent, false);

            ItemIcon icon = ItemIcon.Create(_icon_transform, item, null, false, false, true);
            icon.SetActiveNewThumbnail(false);

            _name_text.text = item.GetName();
            // The n0 format adds group separators, so a count of 1500 shows as x1,500 in an
            // English culture.
            _count_text.text = string.Format("x{0:n0}", item.number);
        }
    }
}
