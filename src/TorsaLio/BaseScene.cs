using UnityEngine;

namespace TorsaLio
{
    // 씬의 바탕 클래스: 씬은 SceneManager 가 Scene 아래에 여는 프리팹의 컴포넌트이다.
    public class BaseScene : MonoBehaviour
    {
    }
}
