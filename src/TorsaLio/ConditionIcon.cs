/*
 * Shows one status-effect icon in a HUD container for a TrackerData entry. Create first removes
 * older icons that overlap it, then loads the icon prefab, parents it and turns on the child that
 * matches the effect type. From then on, Update shrinks a fill overlay as the tracker's duration
 * runs down. The icon destroys itself when the duration reaches zero, when its option data becomes
 * null or when it has no tracker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ConditionIcon : MonoBehaviour
    {
        const string kBundlePath = "05_ingame_hud";
        const string kResourcePath = "icon_condition";

        [SerializeField]
        GameObject[] _icon_obj;
        [SerializeField]
        Image _cool_time_image;

        TrackerData _tracker_data;
        ExcelSheetData.EffectType _effect_type;

        public static void Create(Transform parent, TrackerData tracker_data)
        {
            //중복 제거
            ConditionIcon[] icons = parent.GetComponentsInChildren<ConditionIcon>();
            // Overlap 0 means the new effect replaces earlier ones: siblings with the same overlap
            // code are asked to delete. DeleteIcon then removes only those whose effect type also
            // matches.
            if (tracker_data._option_data.Overlap == 0)
            {
                for (int i = 0; i < icons.Length; ++i)
                {
                    if (icons[i]._tracker_data._over_lap_code == tracker_data._over_lap_code)
                    {
                        // Destroy is deferred to the end of the frame, so the old icons stay on
                        // screen until then, alongside the new one.
                        icons[i].DeleteIcon(tracker_data._option_data.EffectType);
                    }
                }
            }

            //생성
            GameObject obj = AssetBundleManager.Load( kBundlePath, kResourcePath, false ) as GameObject;
            obj.transform.SetParent(parent, false);

            ConditionIcon icon = obj.GetComponent<ConditionIcon>();
            icon._tracker_data = tracker_data;
            icon._effect_type = tracker_data._option_data.EffectType;

            // Effect types are 1-based: type 1 turns on child 0. Type 0, or a type beyond the
            // array, leaves no child active and the icon shows only its frame.
            int index = (int)icon._tracker_data._option_data.EffectType-1;
            if (index >= 0 && index < icon._icon_obj.Length)
            {
                icon._icon_obj[index].SetActive(true);
            }
        }

        public void DeleteIcon(ExcelSheetData.EffectType effect_type)
        {
            if (this._effect_type == effect_type)
            {
                Delete();
            }
        }

        void Delete()
        {
            Destroy(gameObject);
        }

        void Update()
        {
            if (_tracker_data != null)
            {
                if (_tracker_data._option_data == null)
                {
                    Delete();
                    return;
                }
                else
                {
                    // The fill grows as time passes: 3 seconds left of a 12-second hold gives 1 -
                    // 0.25 = 0.75.
                    _cool_time_image.fillAmount = 1.0f - (_tracker_data._duration / _tracker_data._option_data.HoldingTime);

                    if(_tracker_data._duration <= 0)
                    {
                        Delete();
                        return;
                    }
                }
                
            }
            else
            {
                if (gameObject != null)
                    Delete();
            }
        }
    }
} //namespace TorsaLio
