/*
 * Shows a scenario dialogue box. Open loads the prefab from an asset bundle, parents it under the
 * popup canvas and fills it from a scenario text id, while talk reuses an open box for the next
 * line and starts the typing tween. ApplyCustomTag cleans the text, which is then split into an
 * optional speaker name and a body, and the body goes to the typing tween. When typing ends,
 * OnCompleteTyping shows the period marker, and OnClickOk then ends the talk through
 * ScriptController instead of skipping the typing. DeleteTalkBox restores the escape lock that
 * Open saved, so the two must be called as a pair.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class TalkPopupTest : MonoBehaviour
    {
        const string kBundlePath = "91_etc";
        const string kResourcePath = "pop_npc_test";
        const string kSpine = "spine";
        const string kAppearance = "1_appearance";
        const string kIdle = "2_idle";
        const string kFocusIn = "3_focus in";
        const string kFocusOut = "4_focus out";
        const string kExit = "5_exit";

        [SerializeField]
        Text _talk_text;
        [SerializeField]
        GameObject _period_obj;
        [SerializeField]
        Text _period_text;
        [SerializeField]
        GameObject[] _name_box; //0우측,1좌측
        [SerializeField]
        Text[] _name_text; //0우측,1좌측
        [SerializeField]
        Text[] _name_shadow_text; //0우측,1좌측
        [SerializeField]
        GameObject[] _npc_ani; //0우측,1좌측
        [SerializeField]
        GameObject[] _npc_obj; //0우측,1좌측
        [SerializeField]
        UGUITweenText _utweem_text;
        [SerializeField]
        Animation[] _animation; //0우측,1좌측
        /// <summary>
        /// Chooses which slot of each paired array is used. It must be set before SetNameText,
        /// because that method fills only the slot at this index.
        /// </summary>
        int _dir; //0우측 1좌측


        /// <summary>
        /// Returns the component, which the caller keeps so it can later call talk, OnClickOk or
        /// DeleteTalkBox on the same box.
        /// </summary>
        public static TalkPopupTest Open(int text_id, bool is_right = false)
        {
            var go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;

            go.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            var component = go.GetComponent<TalkPopupTest>();
            // is_right true picks slot 0, the right side; the default false picks slot 1, the left
            // side.
            component._dir = is_right ? 0 : 1;
            component._npc_obj[0].SetActive(false);
            component._npc_obj[1].SetActive(false);
            component._talk_text.text = "";
            // Called after _dir is set. An empty name hides the name boxes on both sides and
            // leaves the written slot blank.
            component.SetNameText("");


            var text_data = Hub.data_mgr.GetScenarioText(text_id);
            // With "@\n" as separator, "Guard@\nHalt!" gives ["Guard", "Halt!"], so "Guard"
            // becomes the name and "Halt!" the body. Empty pieces are dropped, so "@\nHi" yields
            // one entry, which is shown as body text with no name. Any pieces after the second are
            // not shown.
            var text_array = component.ApplyCustomTag(text_data).Split(new string[] { "@\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (text_array.Length == 0)
            {
                component._utweem_text.stringValue = "";
            }
            else if (text_array.Length == 1)
            {
                component._utweem_text.stringValue = text_array[0];
            }
            else
            {
                component.SetNameText(text_array[0]);
                component._utweem_text.stringValue = text_array[1];
            }
            component._period_obj.SetActive(false);

            // The listener is attached here, once per created box, so finished typing always
            // reveals the period marker.
            component._utweem_text.onComplete.AddListener(component.OnCompleteTyping);

            //현재의 백업데이터를 백업하고 RestoreMode 처리
            EscapeManager.instance._is_escape_lock_backup = EscapeManager.instance._is_escape_lock;
            // The escape-lock value saved above is written back by DeleteTalkBox.
            return component;
        }

        /// <summary>
        /// Repeats Open's reset and text split on a box that already exists, then replays the
        /// typing tween with the new body.
        /// </summary>
        public void talk(int text_id, bool is_right = false)
        {
            _dir = is_right ? 0 : 1;
            _npc_obj[0].SetActive(false);
            _npc_obj[1].SetActive(false);
            _talk_text.text = "";
            SetNameText("");


            var text_data = Hub.data_mgr.GetScenarioText(text_id);
            var text_array = ApplyCustomTag(text_data).Split(new string[] { "@\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (text_array.Length == 0)
            {
                _utweem_text.stringValue = "";
            }
            else if (text_array.Length == 1)
            {
                _utweem_text.stringValue = text_array[0];
            }
            else
            {
                SetNameText(text_array[0]);
                _utweem_text.stringValue = text_array[1];
            }
            _period_obj.SetActive(false);

            if (_utweem_text.onComplete == null)
            {
                _utweem_text.onComplete.AddListener(OnCompleteTyping);
            }
            _utweem_text.Play(false);
        }

        /// <summary>
        /// Drops a trailing numeric segment and appends "_p". For example, "npc_guard_02" becomes
        /// "npc_guard_p" and "npc_guard" becomes "npc_guard_p". Replace removes every "_02" in the
        /// string, not only the last one. An empty string is returned unchanged, without "_p".
        /// </summary>
        string GetBundleName(string illust)
        {
            if (illust == "") return illust;

            var illust_array = illust.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
            var output = illust;
            int value;
            if (int.TryParse(illust_array[illust_array.Length - 1], out value))
            {
                output = output.Replace("_" + illust_array[illust_array.Length - 1], "");
            }

            output += "_p";
            return output;
        }

        /// <summary>
        /// The array position is the class index, so "&lt;class=2&gt;" becomes the localized
        /// fighter name. Tags numbered outside 0–6 are left in the text.
        /// </summary>
        string ApplyCustomTag(string text)
        {
            string[] customtag = new string[]
            {
                Hub.GetLang(ExcelSheetData.GlobalText.kClassNameNone),
                Hub.GetLang(ExcelSheetData.GlobalText.kClassNameSorceress),
                Hub.GetLang(ExcelSheetData.GlobalText.kClassNameFighter),
                Hub.GetLang(ExcelSheetData.GlobalText.kClassNameAssassin),
                Hub.GetLang(ExcelSheetData.GlobalText.kClassNameSwordman),
                Hub.GetLang(ExcelSheetData.GlobalText.kClassNameGunner),
                Hub.GetLang(ExcelSheetData.GlobalText.kClassNameKnight),
            };


            // Only these exact spellings of the bold tags are removed; other forms stay in the
            // text.
            text = text.Replace("<B>", "");
            text = text.Replace("</B>", "");
            text = text.Replace("<b>", "");
            text = text.Replace("</b>", "");

            for (int i = 0; i < customtag.Length; ++i)
            {
                text = text.Replace("<class=" + i.ToString() + ">", customtag[i]);
            }

            return text;
        }

        /// <summary>
        /// Hides the name box and texts on every side, then writes the name into the _dir slot
        /// only. That slot is shown again only if the name is non-empty. _name_box and
        /// _name_shadow_text must be at least as long as _name_text.
        /// </summary>
        void SetNameText(string name_text)
        {
            for (var i = 0; i < _name_text.Length; i++)
            {
                _name_box[i].SetActive(false);
                _name_text[i].gameObject.SetActive(false);
                _name_shadow_text[i].gameObject.SetActive(false);
            }

            _name_text[_dir].text = name_text;
            _name_shadow_text[_dir].text = name_text;
            if (!string.IsNullOrEmpty(name_text))
            {
                _name_box[_dir].SetActive(true);
                _name_text[_dir].gameObject.SetActive(true);
                _name_shadow_text[_dir].gameObject.SetActive(true);
            }

        }

        /// <summary>
        /// 타이핑 완료
        /// </summary>
        void OnCompleteTyping()
        {
            // An active period object is the signal OnClickOk uses to tell that typing has
            // finished.
            _period_obj.SetActive(true);
            _period_text.text = GameOptionManager.instance.GetSkillSettingText(GameOptionManager.JoypadSkill.Attack);
        }

        public void OnClickOk()
        {
            // Typing is done, so this press ends the conversation.
            if (_period_obj.activeSelf)
            {
                ScriptController.OnEndTalk();
            }
            else
            {
                // Typing is still running, so this press asks the tween to finish rather than
                // ending the talk.
                _utweem_text.Complete();
            }
        }

        public void DeleteTalkBox()
        {
            //모드 리스토어
            EscapeManager.instance.IsEscapeLock = EscapeManager.instance._is_escape_lock_backup;
            Destroy(gameObject);
        }
    }
}
