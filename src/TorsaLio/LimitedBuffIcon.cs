/*
 * Shows one buff as a HUD icon: either a timed buff with a draining gauge and countdown, or a
 * constant buff with neither. Both factory methods look up the store buff row and return null when
 * its icon is empty or "None". Otherwise they load the prefab, attach it under the parent and turn
 * on only the child whose name equals the buff's icon name. Timed icons then update themselves
 * every frame and destroy themselves once the time runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ExcelSheetData;

namespace TorsaLio
{
    public class LimitedBuffIcon : MonoBehaviour
    {
        private const string kBundlePath = "97_hud";
        private const string kResourcePath = "icon_buff";

        #region inspector
        [SerializeField]
        private GameObject[] _icon_obj; // 종류별로 아이콘을 미리 만들어두고 그중 활성화.
        [SerializeField]
        private Image _cool_time_image; // 쿨 게이지
        [SerializeField]
        private Text _cool_time_text;   // 쿨 표시
        #endregion

        private GameObject _own;   // 스스로의 게임 오브젝트
        private DateTime _buff_end_time; // 버프 끝나는 시간
        private ExcelSheetData.store_buffData _buff_data;   // 버프 데이터
        private bool _is_amount_icon = false;   // 스스로에게 주입되는 버프인지 아님 우리 집 버프인지

        public ExcelSheetData.store_buffData BuffData
        {
            get { return _buff_data; }
        }

        // 스스로에게 주입되는 기간제 버프
        public static LimitedBuffIcon CreateAmountIcon(Transform parent, int buff_id, long buff_end_time)
        {
            // Returns null without loading anything when the end time, converted from a Unix
            // timestamp through the server time helpers, has already been reached.
            DateTime now = Utill.NowServerTime();
            DateTime end = Utill.ConvertFromUnixTimestampServerGMT(buff_end_time);

            if (now >= end)
            {
                return null;
            }

            ExcelSheetData.store_buffData data =
                Hub.data_mgr.GetStoreBuffData(buff_id);
            if (string.IsNullOrEmpty(data.Icon) || data.Icon.Equals("None"))
            {
                return null;
            }

            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(parent, false);
            LimitedBuffIcon limited_buff_icon = obj.GetComponent<LimitedBuffIcon>();
            limited_buff_icon._own = obj;
            limited_buff_icon._buff_end_time = end;
            limited_buff_icon._buff_data = data;

            // Only children whose name equals the Icon value are enabled; if none matches, all of
            // them stay hidden.
            for (int i = 0; i < limited_buff_icon._icon_obj.Length; ++i)
            {
                if (limited_buff_icon._icon_obj[i].name.Equals(limited_buff_icon._buff_data.Icon))
                {
                    limited_buff_icon._icon_obj[i].SetActive(true);
                }
                else
                {
                    limited_buff_icon._icon_obj[i].SetActive(false);
                }
            }
            limited_buff_icon._is_amount_icon = true;

            float amount = limited_buff_icon.GetAmount();
            // The gauge fills with elapsed time: with 1800 seconds left of a 3600 period, amount
            // is 0.5 and the fill is 0.5.
            limited_buff_icon._cool_time_image.fillAmount = 1.0f - amount;
            limited_buff_icon._cool_time_text.text = limited_buff_icon.GetAmountTimeText();

            limited_buff_icon._own.SetActive(true);

            return limited_buff_icon;
        }

        // 내 집에 주입되는 상시 버프
        public static LimitedBuffIcon CreateConstIcon(Transform parent, int buff_id)
        {
            ExcelSheetData.store_buffData data =
                Hub.data_mgr.GetStoreBuffData(buff_id);
            if (string.IsNullOrEmpty(data.Icon) || data.Icon.Equals("None"))
            {
                return null;
            }

            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(parent, false);
            LimitedBuffIcon limited_buff_icon = obj.GetComponent<LimitedBuffIcon>();
            limited_buff_icon._own = obj;
            limited_buff_icon._buff_data = data;
            for (int i = 0; i < limited_buff_icon._icon_obj.Length; ++i)
            {
                if (limited_buff_icon._icon_obj[i].name.Equals(limited_buff_icon._buff_data.Icon))
                {
                    limited_buff_icon._icon_obj[i].SetActive(true);
                }
                else
                {
                    limited_buff_icon._icon_obj[i].SetActive(false);
                }
            }
            // Constant icons keep no end time, so Update skips them; the gauge is empty and the
            // countdown text is hidden.
            limited_buff_icon._is_amount_icon = false;

            limited_buff_icon._cool_time_image.fillAmount = 0;
            limited_buff_icon._cool_time_text.text = "";
            limited_buff_icon._cool_time_text.gameObject.SetActive(false);

            limited_buff_icon._own.SetActive(true);

            return limited_buff_icon;
        }

        /// <summary>
        /// Remaining fraction: seconds left divided by BuffPeriod, clamped to 0 from below once the
        /// end time has passed.
        /// </summary>
        private float GetAmount()
        {
            TimeSpan time_span = _buff_end_time - Utill.NowServerTime();

            float amount = (float)time_span.TotalSeconds / _buff_data.BuffPeriod;

            if (amount < 0)
            {
                amount = 0;
            }

            return amount;
        }

        // - 이젠 스스로 갱신하므로.
        private string GetAmountTimeText()
        {
            // Under a day with at least a minute left, shows hours and two-digit minutes, so 2
            // hours 5 minutes shows "2:05". Under a minute it shows plain seconds. A day or more,
            // or a negative span, gives an empty string.
            TimeSpan time_span = _buff_end_time - Utill.NowServerTime();

            string timeName = "";
            if (time_span.TotalDays < 1)
            {
                if (time_span.TotalMinutes >= 1)
                {
                    timeName = string.Format("{0}:{1:00}",
                        time_span.Hours,
                        time_span.Minutes);
                }
                else
                {
                    if (time_span.Seconds >= 0)
                    {
                        timeName = string.Format("{0}", time_span.Seconds);
                    }
                }
            }

            return timeName;
        }

        public void DestroyIcon()
        {
            Destroy(this.gameObject);
        }

        // - 갱신 시간이 흘렀는데 아직 남아있었으면 삭제되어야 한다.
        public void DestroyEndBuff()
        {
            // Removes the icon when no time is left. On a constant icon the end time is never set,
            // so the amount comes out 0 and that icon is removed as well.
            float amount = GetAmount();

            if (amount <= 0)
            {
                DestroyIcon();
            }
        }

        /// <summary>
        /// Only timed icons refresh: the gauge and countdown are recomputed each frame, and the
        /// icon destroys itself when the amount reaches 0.
        /// </summary>
        private void Update()
        {
            if (_is_amount_icon == true)
            {
                float amount = GetAmount();

                _cool_time_image.fillAmount = 1.0f - amount;
                _cool_time_text.text = GetAmountTimeText();

                if (amount <= 0)
                {
                    DestroyIcon();
                }
            }
        }
    }

}
