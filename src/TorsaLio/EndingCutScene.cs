/*
 * Plays the ending cutscene: Open loads the prefab from an asset bundle, attaches it under the
 * tutorial canvas and hides every panel. DisplayCutScene and DisplayCutDialogue fade the
 * illustration and story panels in or out with alpha tweens, and hooks on each tween's finish
 * event either deactivate a panel or start typing the story. OnCompleteTyping shows the period
 * icon, which switches OnClickOk from finishing the typing at once to ending the talk. Story text
 * is cleaned by ApplyCustomTag, which strips bold tags and puts class names or the selected hero's
 * nickname in place of class tags.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using uTools;

namespace TorsaLio
{
    /// <summary>
    /// 엔딩 컷씬.
    /// </summary>
    public class EndingCutScene : MonoBehaviour
    {
        #region Private Const Variable.
        /// <summary>
        /// 번들 경로.
        /// </summary>
        private const string kBundlePath = "99_ending";
        /// <summary>
        /// 리소스 경로.
        /// </summary>
        private const string kResourcePath = "99_ending";
        #endregion Private Const Variable

        #region Variable.
        /// <summary>
        /// 일러스트 이미지.
        /// </summary>
        [SerializeField]
        private Image _illust_image;
        /// <summary>
        /// 스토리.
        /// </summary>
        [SerializeField]
        private Text _ening_story;
        /// <summary>
        /// 타이핑 애니메이션.
        /// </summary>
        [SerializeField]
        private UGUITweenText _utweem_text;
        /// <summary>
        /// 일러스트 오브젝트.
        /// </summary>
        [SerializeField]
        private GameObject _illust_object;
        /// <summary>
        /// 스토리 오브젝트.
        /// </summary>
        [SerializeField]
        private GameObject _story_object;
        /// <summary>
        /// 스킵 버튼 오브젝트.
        /// </summary>
        [SerializeField]
        private GameObject _skip_object;
        /// <summary>
        /// 종료 아이콘.
        /// </summary>
        [SerializeField]
        private GameObject _period_object;
        /// <summary>
        /// 일러스트 알파 튜닝.
        /// </summary>
        [SerializeField]
        private uTweenAlpha _illust_tween_alpha;
        /// <summary>
        /// 스토리 알파 튜닝.
        /// </summary>
        [SerializeField]
        private uTweenAlpha _story_tween_alpha;
        /// <summary>
        /// 로드된 일러스트 이름.
        /// </summary>
        private String _illust_name;
        /// <summary>
        /// 키 값.
        /// </summary>
        private Int32 _text_id;
        #endregion Variable

        /// <summary>
		/// 에셋번들로 에필로그 컷신 오브젝트 호출.
		/// </summary>
		public static EndingCutScene Open()
        {
            // The bundle and resource path are the same constant.
            GameObject cut_scene = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            // The parent is found by its full hierarchy path, and false keeps the prefab's local
            // layout.
            cut_scene.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Tutorial").transform, false);
            EndingCutScene instance = cut_scene.GetComponent<EndingCutScene>();
            // Panels stay hidden until a Display call fades them in.
            instance._illust_object.SetActive(false);
            instance._story_object.SetActive(false);
            instance._skip_object.SetActive(false);
            return instance;
        }

        #region MonoBehaviour.

        private void Start() { }

        private void Update()
        {
            // Pressing confirm on a pad acts like the OK button.
            if (GameOptionManager.instance.GetUIButtonDownConfirm())
            {
                OnClickOk();
            }
        }

        /// <summary>
        /// 일러스트 애니매이션 종료.
        /// </summary>
        private void IllustEnd()
        {
            // Runs after the fade-out so the panel is hidden only once it is fully transparent.
            _illust_object.SetActive(false);
        }

        /// <summary>
        /// 스토리 시작.
        /// </summary>
        private void StoryStart()
        {
			// Typing was disabled during the fade-in and starts only once the story panel is fully
			// visible.
			_utweem_text.enabled =true;
            _utweem_text.Play(false);
        }

        /// <summary>
        /// 스토리 종료.
        /// </summary>
        private void StoryEnd()
        {
            _story_object.SetActive(false);
            // Clears the text so the next fade-in starts empty.
            _ening_story.text = "";
        }
        #endregion MonoBehaviour

        /// <summary>
        /// 이름 일치하는 일러스트 로드/
        /// </summary>
        /// <param name="illust_name"> 일러스트 이름. </param>
        public void DisplayCutScene(String illust_name, Boolean flag)
		{
			_illust_name	= illust_name;
            // Clears any earlier IllustEnd hook so a fade-in is not followed by hiding the panel.
            _illust_tween_alpha.onFinished.RemoveAllListeners();

            if ( flag == true )
            {
                // Fade settings are set only on the hidden-to-shown change; if already shown, only
                // the sprite is swapped and the tween replays with its last from and to values.
                if (_illust_object.activeSelf == false )
                {
                    _illust_object.SetActive(true);
                    _illust_tween_alpha.factor = 0.0f;
                    _illust_tween_alpha.from = 0.0f;
                    _illust_tween_alpha.to = 1.0f;
                }

                _illust_image.sprite = AssetBundleManager.LoadSprite(kBundlePath, _illust_name);
            }
            else
            {
                // Fade-out is set up only if the panel is shown; IllustEnd hides it when the tween
                // finishes.
                if ( _illust_object.activeSelf == true )
                {
                    _illust_tween_alpha.factor = 0.0f;
                    _illust_tween_alpha.from = 1.0f;
                    _illust_tween_alpha.to = 0.0f;
                    _illust_tween_alpha.onFinished.AddListener(IllustEnd);
                }
            }

            _illust_tween_alpha.Play(PlayDirection.Forward);
		}

        /// <summary>
        /// 이름 일치하는 연쇄명대사 로드.
        /// </summary>
        /// <param name="text_id"> 스크립트 key. </param>
        public void DisplayCutDialogue(Int32 text_id, Boolean flag)
		{
			_text_id = text_id;
            // Clears any earlier StoryStart or StoryEnd hook before setting up this call.
            _story_tween_alpha.onFinished.RemoveAllListeners();

            if ( flag == true )
            {
                // Splits on "@" plus newline, dropping empty pieces; one piece is used as is,
                // otherwise the second is used, so "A@\nB@\nC" shows "B".
                String[] end_text = ApplyCustomTag(Hub.data_mgr.GetScenarioText(_text_id)).Split(new String[] { "@\n" }, StringSplitOptions.RemoveEmptyEntries);

                if (end_text.Length != 0)
                {
                    if (end_text.Length == 1)
                        _utweem_text.stringValue = end_text[0];
                    else
                        _utweem_text.stringValue = end_text[1];
                }
                else
                {
                    _utweem_text.stringValue = "";
                }

                // Hidden until typing finishes, so OnClickOk completes the typing rather than
                // ending the talk.
                _period_object.SetActive( false );

                // On first showing, typing waits for the fade-in through StoryStart; if already
                // shown, the new text starts typing at once.
                if (_story_object.activeSelf == false )
                {
                    _story_object.SetActive( true );
                    _story_tween_alpha.factor = 0.0f;
                    _story_tween_alpha.from = 0.0f;
                    _story_tween_alpha.to = 1.0f;
                    _ening_story.text = "";
					_utweem_text.enabled =false;
                    _story_tween_alpha.onFinished.AddListener(StoryStart);
                }
                else
                {
                    _utweem_text.Play(false);
                }
            }
            else
            {
                if (_story_object.activeSelf == true )
                {
                    _story_tween_alpha.factor = 0.0f;
                    _story_tween_alpha.from = 1.0f;
                    _story_tween_alpha.to = 0.0f;
                    _story_tween_alpha.onFinished.AddListener(StoryEnd);
                }
            }
            _story_tween_alpha.Play(PlayDirection.Forward);
        }

        /// <summary>
        /// 에필로그 진행 버튼.
        /// </summary>
        public void OnClickOk()
		{
            // The period icon is shown only after OnCompleteTyping, so a first press completes the
            // text and a second ends the talk.
            if( _period_object.activeSelf == true )
            {
                ScriptController.OnEndTalk();
            }
            else
            {
                _utweem_text.Complete();
            }
        }

        /// <summary>
        /// 에필로그 스킵 버튼.
        /// </summary>
        public void OnClickSkip()
		{
            Hub.game_world.GoToTown();
		}

		/// <summary>
		/// Shows the period icon that marks the text as fully typed.
		/// </summary>
		public void OnCompleteTyping()
		{
			_period_object.SetActive(true);
		}
		#region Private Method.
		#endregion Private Method.
		/// <summary>
		/// Each index matches a class enum value; the selected hero's class slot holds the
		/// nickname, so if its class casts to 3, "&lt;class=3&gt;" becomes the nickname while the
		/// other tags become localized class names.
		/// </summary>
		private string ApplyCustomTag(string text)
		{
			String[] replace_text = new String[] 
			{
				Hub.GetLang( ExcelSheetData.GlobalText.kClassNameNone ),
				Hub.GetLang( ExcelSheetData.GlobalText.kClassNameSorceress ),
				Hub.GetLang( ExcelSheetData.GlobalText.kClassNameFighter ),
				Hub.GetLang( ExcelSheetData.GlobalText.kClassNameAssassin ),
				Hub.GetLang( ExcelSheetData.GlobalText.kClassNameSwordman ),
				Hub.GetLang( ExcelSheetData.GlobalText.kClassNameGunner ),
				Hub.GetLang( ExcelSheetData.GlobalText.kClassNameKnight ),
			};

			ExcelSheetData.heroData hero_data = Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id);
			// The class value must be 0 to 6, or indexing throws.
			replace_text[(Int32)hero_data.Class]	= Hub.user._selected_hero._nickname;

			// Bold tags are removed in both cases before class tags are replaced.
			text = text.Replace("<B>",  "");
			text = text.Replace("</B>",  "");
			text = text.Replace("<b>",  "");
			text = text.Replace("</b>",  "");

			// Replaces "<class=0>" to "<class=6>"; other tags are left in the text.
			for (Int32 i = 0; i < replace_text.Length; ++i)
			{
				text = text.Replace("<class=" + i.ToString() + ">",  replace_text[i]);
			}

			return text;
		}
	}
}
