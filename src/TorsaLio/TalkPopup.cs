/*
 * Shows an NPC dialogue popup: a Spine illustration in a right or left slot, an optional speaker
 * name, and a line of scenario text. A static Open loads the popup object, parents it under the UI
 * popup canvas and fills it, and later talk calls on the same instance swap the illustration and
 * text. The bool-typed overloads type the body out through _utweem_text, and when typing ends a
 * continue prompt appears. Update routes Escape and the confirm button to OnClickOk. OnClickOk
 * first completes the typing and, once the prompt is shown, ends the talk. DeleteTalkBox restores
 * the escape lock that Open saved and destroys the popup.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class TalkPopup : MonoBehaviour
    {
        /// <summary>
        /// Bundle and asset names of the popup object that both Open overloads load.
        /// </summary>
        private const string kBundlePath = "91_etc";
        private const string kResourcePath = "pop_npc";
        /// <summary>
        /// Name given to each loaded skeleton object in the bool-typed overloads.
        /// </summary>
        private const string kSpine = "spine";
        /// <summary>
        /// Clip played on the side's Animation whenever a new illustration is attached by the
        /// bool-typed overloads.
        /// </summary>
        private const string kAppearance = "1_appearance";
        private const string kIdle = "2_idle";
        private const string kFocusIn = "3_focus in";
        private const string kFocusOut = "4_focus out";
        private const string kExit = "5_exit";

        //npc 이름
        [SerializeField]
        private GameObject[] _name_box;
        [SerializeField]
        private Text[] _name_text;
        [SerializeField]
        private Text[] _name_shadow_text;
        //npc 대화
        [SerializeField]
        private Text _talk_text;
        [SerializeField]
        private UGUITweenText _utweem_text;

        //대화 스킵
        [SerializeField]
        private GameObject _period_obj;
        [SerializeField]
        private Text _period_text;

        //npc 일러스트
        [SerializeField]
        private GameObject[] _npc_ani;
        [SerializeField]
        private GameObject[] _npc_obj;
        [SerializeField]
        private Animation[] _animation;

        //현재 방향  0: 우 , 1: 좌
        private int _dir;
        private int _text_id;
        private TalkType _talktype;

        /// <summary>
        /// Per-side caches indexed by _dir. They hold the bundle last loaded on each side and its
        /// skeleton object, so talk can skip reloading the same character. Like every serialized
        /// per-side array here, they need at least two entries.
        /// </summary>
        private string[] _bundle_name = new string[2];
        private GameObject[] _spine_obj = new GameObject[2];

        TalkPopup() { }

        void Update()
        {
            // While EscapeManager has no entries, the popup keeps the escape lock on every frame
            // and treats Escape as a confirm press. The confirm button works regardless of that
            // count.
            if (EscapeManager.instance.Count() == 0)
            {
                EscapeManager.instance.IsEscapeLock = true;
                if(Input.GetKeyDown(KeyCode.Escape))
                {
                    OnClickOk();
                }
            }
            if (GameOptionManager.instance.GetUIButtonDownConfirm())
            {
                OnClickOk();
            }
        }

        //기존 오픈
        public static TalkPopup Open(string illust, int text_id, bool is_right, TalkType talktype)
        {
            // Everything below configures the loaded object's TalkPopup component, so the prefab
            // must carry one.
            GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            TalkPopup talk_popup = prefab.GetComponent<TalkPopup>();
            
            talk_popup._talktype = talktype;
            talk_popup._dir = (is_right ? 0 : 1);
            talk_popup._npc_obj[talk_popup._dir].SetActive(true);
            // 1 - _dir selects the other slot (0 gives 1, 1 gives 0), so only the speaking side's
            // NPC object stays visible.
            talk_popup._npc_obj[1 - talk_popup._dir].SetActive(false);

            string bundle_name = talk_popup.GetBundleName(illust);
            GameObject spine_obj = AssetBundleManager.Load(bundle_name, bundle_name) as GameObject;
            SkeletonGraphic skeleton_graphic = spine_obj.GetComponent<SkeletonGraphic>();
            if (skeleton_graphic != null)
            {
                // The illust string doubles as the Spine animation name, played once on track 0
                // without looping.
                skeleton_graphic.AnimationState.SetAnimation(0, illust, false);
            }
            spine_obj.transform.SetParent(talk_popup._npc_ani[talk_popup._dir].transform, false);
            talk_popup._spine_obj[talk_popup._dir] = spine_obj;

            talk_popup._text_id = text_id;
            // Scenario text is split on "@\n". "Guard@\nHalt" gives a name "Guard" and a body
            // "Halt". With empty entries removed, "@\nHalt" yields only "Halt", which is shown as
            // the body with no name. Parts after the second are ignored.
            string[] stext = talk_popup.ApplyCustomTag(Hub.data_mgr.GetScenarioText(text_id)).Split(new string[] { "@\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if(stext.Length == 1)
            {
                talk_popup._talk_text.text = stext[0];
            }
            else if (stext.Length > 1)
            {
                talk_popup.SetNameText(stext[0]);
                talk_popup._talk_text.text = stext[1];
            }
            // Saves the current lock so DeleteTalkBox can undo the lock that Update forces on
            // while the popup is up.
            EscapeManager.instance._is_escape_lock_backup = EscapeManager.instance._is_escape_lock;

            return talk_popup;
        }

        //기존 인터페이스
        public void talk(string illust, int text_id, bool is_right, TalkType talktype)
        {
            // Unlike the bool-typed overload, this always destroys and reloads the skeleton on the
            // chosen side and sets the body text directly, without typing or the continue prompt.
            _talktype = talktype;
            _dir = (is_right ? 0 : 1);
            _npc_obj[_dir].SetActive(true);
            _npc_obj[1 - _dir].SetActive(false);

            string bundle_name = GetBundleName(illust);
            if (_spine_obj[_dir] != null)
            {
                Destroy(_spine_obj[_dir]);
            }
            GameObject spine_obj = AssetBundleManager.Load(bundle_name, bundle_name) as GameObject;
            SkeletonGraphic skeleton_graphic = spine_obj.GetComponent<SkeletonGraphic>();
            if (skeleton_graphic != null)
            {
                skeleton_graphic.AnimationState.SetAnimation(0, illust, false);
            }
            spine_obj.transform.SetParent(_npc_ani[_dir].transform, false);
            _spine_obj[_dir] = spine_obj;
            _bundle_name[_dir] = bundle_name;

            _text_id = text_id;
            string[] stext = ApplyCustomTag(Hub.data_mgr.GetScenarioText(text_id)).Split(new string[] { "@\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (stext.Length == 1)
            {
                _talk_text.text = stext[0];
            }
            else if (stext.Length > 1)
            {
                SetNameText(stext[0]);
                _talk_text.text = stext[1];
            }
        }


        /// <summary>
        /// 새로생긴 공통 대사 오픈
        /// </summary>
        /// <param name="illust">캐릭터 No</param>
        /// <param name="text_id">대사 Key</param>
        /// <param name="is_right">오른쪽에 출력하면 True, 왼쪽에 출력하면 False</param>
        /// <param name="is_face_dir">대사 대상 방향으로 얼굴이 돌아가있으면 True, 반대로 돌아가 있으면 False</param>
        /// <returns></returns>
        public static TalkPopup Open(string illust, int text_id, bool is_right, bool is_face_dir)
        {
            GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            TalkPopup talk_popup = prefab.GetComponent<TalkPopup>();

            talk_popup._dir = (is_right ? 0 : 1);

            talk_popup._bundle_name[talk_popup._dir] = talk_popup.GetBundleName(illust);
            // An empty illust gives an empty bundle name, so both NPC slots are hidden and only
            // the text is shown.
            if (!string.IsNullOrEmpty(talk_popup._bundle_name[talk_popup._dir]))
            {
                talk_popup._npc_obj[talk_popup._dir].SetActive(true);
                talk_popup._npc_obj[1 - talk_popup._dir].SetActive(false);

                talk_popup._spine_obj[talk_popup._dir] = AssetBundleManager.Load(talk_popup._bundle_name[talk_popup._dir], talk_popup._bundle_name[talk_popup._dir]) as GameObject;
                talk_popup._spine_obj[talk_popup._dir].name = kSpine;
                SkeletonGraphic skeleton_graphic = talk_popup._spine_obj[talk_popup._dir].GetComponent<SkeletonGraphic>();
                if (skeleton_graphic != null)
                {
                    skeleton_graphic.AnimationState.SetAnimation(0, illust, false);
                }
                talk_popup._spine_obj[talk_popup._dir].transform.SetParent(talk_popup._npc_ani[talk_popup._dir].transform, false);
                talk_popup._animation[talk_popup._dir].Play(kAppearance);
            }
            else
            {
                talk_popup._npc_obj[0].SetActive(false);
                talk_popup._npc_obj[1].SetActive(false);
            }

            talk_popup._text_id = text_id;
            // Clearing the text and name first means a line without a name part leaves every name
            // box hidden instead of keeping the previous speaker's name.
            talk_popup._talk_text.text = "";
            talk_popup.SetNameText("");
            string[] stext = talk_popup.ApplyCustomTag(Hub.data_mgr.GetScenarioText(text_id)).Split(new string[] { "@\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (stext.Length != 0)
            {
                if (stext.Length == 1)
                {
                    talk_popup._utweem_text.stringValue = stext[0];
                }
                else
                {
                    talk_popup.SetNameText(stext[0]);
                    talk_popup._utweem_text.stringValue = stext[1];
                }
            }
            else
            {
                talk_popup._utweem_text.stringValue = "";
            }
            talk_popup._period_obj.SetActive(false);
            // Typing completion reveals the continue prompt, which OnClickOk uses to tell "finish
            // typing" from "end talk".
            talk_popup._utweem_text.onComplete.AddListener(talk_popup.OnCompleteTyping);

            EscapeManager.instance._is_escape_lock_backup = EscapeManager.instance._is_escape_lock;

            return talk_popup;
        }

        /// <summary>
        /// 새로생긴 공통 대사 인터페이스 오픈
        /// </summary>
        /// <param name="illust">캐릭터 No</param>
        /// <param name="text_id">대사 Key</param>
        /// <param name="is_right">오른쪽에 출력하면 True, 왼쪽에 출력하면 False</param>
        /// <param name="is_face_dir">대사 대상 방향으로 얼굴이 돌아가있으면 True, 반대로 돌아가 있으면 False</param>
        /// <returns></returns>
        public void talk(string illust, int text_id, bool is_right, bool is_face_dir)
        {
            _dir = (is_right ? 0 : 1);

            string bundle_name = GetBundleName(illust);
            if (!string.IsNullOrEmpty(bundle_name))
            {
                _npc_obj[_dir].SetActive(true);
                _npc_obj[1 - _dir].SetActive(false);

                // The skeleton is reloaded, and the appearance clip played, only when the
                // character's bundle changes. If the same character speaks again with another
                // illust suffix, the existing skeleton just switches animation.
                if (bundle_name != _bundle_name[_dir])
                {
                    if (_spine_obj[_dir] != null)
                    {
                        Destroy(_spine_obj[_dir]);
                    }
                    _spine_obj[_dir] = AssetBundleManager.Load(bundle_name, bundle_name) as GameObject;
                    _spine_obj[_dir].name = kSpine;
                    _bundle_name[_dir] = bundle_name;
                    _animation[_dir].Play(kAppearance);
                }

                SkeletonGraphic skeleton_graphic = _spine_obj[_dir].GetComponent<SkeletonGraphic>();
                if (skeleton_graphic != null)
                {
                    skeleton_graphic.AnimationState.SetAnimation(0, illust, false);
                }
                _spine_obj[_dir].transform.SetParent(_npc_ani[_dir].transform, false);
            }
            else
            {
                _npc_obj[0].SetActive(false);
                _npc_obj[1].SetActive(false);
            }

            _text_id = text_id;
            _talk_text.text = "";
            SetNameText("");
            string[] stext = ApplyCustomTag(Hub.data_mgr.GetScenarioText(text_id)).Split(new string[] { "@\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (stext.Length != 0)
            {
                if (stext.Length == 1)
                {
                    _utweem_text.stringValue = stext[0];
                }
                else
                {
                    SetNameText(stext[0]);
                    _utweem_text.stringValue = stext[1];
                }
            }
            else
            {
                _utweem_text.stringValue = "";
            }
            _period_obj.SetActive(false);
            // Removing before adding keeps exactly one OnCompleteTyping subscription however many
            // times talk runs. Adding it again would otherwise register a second call.
            _utweem_text.onComplete.RemoveListener(OnCompleteTyping);
            _utweem_text.onComplete.AddListener(OnCompleteTyping);
            _utweem_text.Play(false);
        }

        //===========================================================
        //    BundleName
        //===========================================================
        string GetBundleName(string illust)
        {
            if (illust == "") { return illust; }

            string[] parse = illust.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
            string bundle_name = illust;
            int illust_no;
            if (int.TryParse(parse[parse.Length - 1], out illust_no))
            {
                bundle_name = bundle_name.Replace("_" + parse[parse.Length - 1], "");
            }
            bundle_name += "_p";

            return bundle_name;
        }

        string ApplyCustomTag(string text)
        {
            // Lookup table indexed by ClassType value, so the seven ClassType members used here
            // must have values 0 through 6 to match the loop below.
            string[] class_name = new string[7];
            class_name[(int)ExcelSheetData.ClassType.kNone] = Hub.GetLang(ExcelSheetData.GlobalText.kClassNameNone);
            class_name[(int)ExcelSheetData.ClassType.kSorceress] = Hub.GetLang(ExcelSheetData.GlobalText.kClassNameSorceress);
            class_name[(int)ExcelSheetData.ClassType.kFighter] = Hub.GetLang(ExcelSheetData.GlobalText.kClassNameFighter);
            class_name[(int)ExcelSheetData.ClassType.kAssassin] = Hub.GetLang(ExcelSheetData.GlobalText.kClassNameAssassin);
            class_name[(int)ExcelSheetData.ClassType.kSwordman] = Hub.GetLang(ExcelSheetData.GlobalText.kClassNameSwordman);
            class_name[(int)ExcelSheetData.ClassType.kGunner] = Hub.GetLang(ExcelSheetData.GlobalText.kClassNameGunner);
            class_name[(int)ExcelSheetData.ClassType.kKnight] = Hub.GetLang(ExcelSheetData.GlobalText.kClassNameKnight);


            ExcelSheetData.heroData data = Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id);
            // The selected hero's class slot is overwritten with the hero's nickname, so a tag for
            // the player's own class shows the nickname and the other classes show the localized
            // class name.
            class_name[(int)data.Class] = Hub.user._selected_hero._nickname;

            // Bold tags in either case are stripped before class tags are substituted.
            text = text.Replace("<B>", "");
            text = text.Replace("</B>", "");
            text = text.Replace("<b>", "");
            text = text.Replace("</b>", "");
            for (int i = 0; i < 7; ++i)
            {
                // Replaces each "<class=N>" tag, N from 0 to 6, with the matching class_name
                // entry.
                text = text.Replace("<class=" + i.ToString() + ">", class_name[i]);
            }

            return text;
        }

        /// <summary>
        /// Hides the name UI on every side and then shows it only on the current _dir side when the
        /// name is non-empty. Callers must set _dir first. The loop runs over _name_text.Length, so
        /// _name_box and _name_shadow_text must be at least as long.
        /// </summary>
        void SetNameText(string name_text)
        {
            for (int dir = 0; dir < _name_text.Length; ++dir)
            {
                _name_box[dir].SetActive(false);
                _name_text[dir].gameObject.SetActive(false);
                _name_shadow_text[dir].gameObject.SetActive(false);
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

        void OnCompleteTyping()
        {
            _period_obj.SetActive(true);
            // The prompt label shows whatever GameOptionManager reports for the attack binding,
            // indicating the input that advances the talk.
            _period_text.text = GameOptionManager.instance.GetSkillSettingText(GameOptionManager.JoypadSkill.Attack);
        }

        public void OnClickOk()
        {
            // An active prompt means typing has finished, so the press ends the talk through
            // ScriptController. Otherwise the press jumps the typing to its end, which fires
            // OnCompleteTyping and shows the prompt. Two presses are therefore needed to skip a
            // line.
            if (_period_obj.activeSelf)
            {
                ScriptController.OnEndTalk();
            }
            else
            {
                _utweem_text.Complete();
            }
        }

        public void DeleteTalkBox()
        {
            // Restores the lock value saved in Open before the popup is destroyed.
            EscapeManager.instance.IsEscapeLock = EscapeManager.instance._is_escape_lock_backup;
            Destroy(this.gameObject);
        }
    }
}
