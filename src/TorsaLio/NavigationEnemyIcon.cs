using UnityEngine;

namespace TorsaLio
{
    // 미니맵의 적 표시: 맵 위의 비율 위치 (left: 왼쪽 0 ~ 오른쪽 1, top: 위 0 ~ 아래 1)
    public class NavigationEnemyIcon : MonoBehaviour
    {
        public void SetPosition(float left, float top)
        {
            RectTransform area = transform.parent as RectTransform;
            Vector2 size = (area != null) ? area.rect.size : Vector2.zero;
            transform.localPosition = new Vector3((left - 0.5f) * size.x, (0.5f - top) * size.y, 0.0f);
        }
    }
}
