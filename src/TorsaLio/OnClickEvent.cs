using UnityEngine;

namespace TorsaLio
{
    /// <summary>
    /// 이벤트 강제 호출.
    /// </summary>
    public class OnClickEvent : MonoBehaviour
    {
        /// <summary>
		/// 버튼술
		/// </summary>
        public OnSubmit _on_submit;
        /// <summary>
        /// 파리미터를 넘기는 버튼 술.
        /// </summary>
        public OnSubmitWithParam _on_submit_with_param;

        /// <summary>
        /// With no handler assigned, a click does nothing. Each overload calls only its own
        /// delegate.
        /// </summary>
        public void OnClick()
        {
            if (_on_submit != null)
            {
                _on_submit();
            }
        }

        public void OnClick(int param)
        {
            if (_on_submit_with_param != null)
            {
                _on_submit_with_param(param);
            }
        }
    }
}
