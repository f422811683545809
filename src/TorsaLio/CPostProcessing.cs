using UnityEngine;

namespace TorsaLio
{
    // 카메라 후처리 (회색, 흐림 등): 고른 효과의 머티리얼에 깊이와 반복 횟수를 넣는다.
    // _is_runtime_process 면 매 프레임, 아니면 한 번 처리한 화면을 쓴다.
    public class CPostProcessing : MonoBehaviour
    {
        public bool _is_runtime_process;
        public bool _is_save_screenflag;
        public float iDepth;
        public int iterations = 1;

        private Material _material;
        private bool _is_processed;

        public void InitPostProcessing(PostProcessing effect)
        {
            _material = new Material(Shader.Find("Hidden/" + effect.ToString().Substring(1)));
            _is_processed = false;
            Process();
        }

        void LateUpdate()
        {
            if (_material == null || (_is_processed && !_is_runtime_process))
                return;

            Process();
        }

        private void Process()
        {
            _material.SetFloat("_Depth", iDepth);
            _material.SetInt("_Iterations", iterations);
            _is_processed = true;
            _is_save_screenflag = !_is_runtime_process;
        }
    }
}
