using UnityEngine;

namespace TorsaLio
{
    // 튜토리얼 화면 가리개 팝업. _guide_index: 지금 진행 중인 가이드 (Tutorials, 0 은 없음).
    public class TutorialPopup : MonoBehaviour
    {
        public static int _guide_index = 0;
    }
}
