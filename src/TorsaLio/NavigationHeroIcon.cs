/*
 * Shows only the class icon at index and places the marker horizontally inside its parent rect,
 * keeping its current height; for example left 0.75 in a 400-wide parent gives x 100.
 */
using UnityEngine;

namespace TorsaLio
{
    // 미니맵의 동료 표시: 직업 아이콘과 가로 위치 (left: 왼쪽 0 ~ 오른쪽 1)
    public class NavigationHeroIcon : MonoBehaviour
    {
        [SerializeField] private GameObject[] _class_icon;

        public void SetPosition(int index, float left)
        {
            for (int i = 0; i < _class_icon.Length; ++i)
            {
                _class_icon[i].SetActive(i == index);
            }

            RectTransform area = transform.parent as RectTransform;
            float width = (area != null) ? area.rect.width : 0.0f;
            transform.localPosition = new Vector3((left - 0.5f) * width, transform.localPosition.y, 0.0f);
        }
    }
}
