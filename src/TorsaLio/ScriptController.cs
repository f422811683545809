/*
 * Loads up to three chapters (main, event and auto) from the game-data asset bundle and drives
 * their paragraphs. Running paragraphs live in a static list shared by every controller instance.
 * UpdateScript ticks each of them once per call and drops those whose Tick returns false. Removal
 * is deferred through a second static list so indices stay stable during the loop. Releasing a
 * chapter queues its running paragraphs, matched by chapter name, for that same deferred removal.
 * The static OnEnd methods pass an external completion event to every running paragraph.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
	public class ScriptController
	{
		Dictionary<string, ScriptChapter> _script_chapter_dictionary = new Dictionary<string, ScriptChapter>();
		ScriptChapter _main_script_chapter;
		ScriptChapter _event_script_chapter;
		ScriptChapter _auto_script_chapter;
		/// <summary>
		/// Being static, these lists are shared across all ScriptController instances.
		/// </summary>
		static List<ScriptParagraph> _do_paragraph_list = new List<ScriptParagraph>();
		static List<ScriptParagraph> _del_paragraph_list = new List<ScriptParagraph>();
		public static bool _is_bundle_loading = false;

		public void DoMainScript(string path)
		{
			var data_asset = AssetBundleManager.Load<TextAsset>(AssetBundlePath.GetGameDataBundlePath(), path);

			if (data_asset == null)
			{
				return;
			}

			_main_script_chapter = new ScriptChapter(this);
			_main_script_chapter.DoFile(data_asset.bytes);
			_main_script_chapter.DoParagraph("main", true);

			// Starting at index 2 keeps slots 0 and 1, which DoFile presets. With 5 locals, for
			// example, only slots 2, 3 and 4 are reset.
			for (int i = 2; i < _main_script_chapter.local_variables.Length; i++)
			{
				_main_script_chapter.local_variables[i] = 0;
			}
		}

		public void LoadMainScript(string path)
		{
			var data_asset = AssetBundleManager.Load<TextAsset>(AssetBundlePath.GetGameDataBundlePath(), path);

			if (data_asset == null)
			{
				return;
			}

			// The old main chapter is replaced without ReleaseScript, so its paragraphs stay in
			// the running list.
			_main_script_chapter = new ScriptChapter(this);
			_main_script_chapter.DoFile(data_asset.bytes);
			for (int i = 2; i < _main_script_chapter.local_variables.Length; i++)
			{
				_main_script_chapter.local_variables[i] = 0;
			}
		}

		public void DoMainParagraph(string name)
		{
			_main_script_chapter.DoParagraph(name, true);
		}

		public void ReleaseMainScript()
		{
			ReleaseScript(_main_script_chapter);

			_main_script_chapter = null;
		}

		public void DoEventScript(string path)
		{
			// The previous event chapter is released first, so on a missing asset the method
			// returns with the event chapter already null.
			ReleaseEventScript();

			var data_asset = AssetBundleManager.Load<TextAsset>(AssetBundlePath.GetGameDataBundlePath(), path);

			if (data_asset == null)
			{ 
				return;
			}

			_event_script_chapter = new ScriptChapter(this);
			_event_script_chapter.DoFile(data_asset.bytes);
			_event_script_chapter.DoParagraph("main", true);
			for (int i = 2; i < _event_script_chapter.local_variables.Length; i++)
			{
				_event_script_chapter.local_variables[i] = 0;
			}
		}

		public void LoadEventScript(string path)
		{
			ReleaseEventScript();

			var data_asset = AssetBundleManager.Load<TextAsset>(AssetBundlePath.GetGameDataBundlePath(), path);

			if (data_asset == null)
			{
				return;
			}

			_event_script_chapter = new ScriptChapter(this);
			_event_script_chapter.DoFile(data_asset.bytes);
			for (int i = 2; i < _event_script_chapter.local_variables.Length; i++)
			{
				_event_script_chapter.local_variables[i] = 0;
			}
		}

		public void DoEventParagraph(string name)
		{
			_event_script_chapter.DoParagraph(name, true);
		}

		public void ReleaseEventScript()
		{
			ReleaseScript(_event_script_chapter);

			_event_script_chapter = null;
		}

		public void LoadAutoScript(string path)
		{
			var data_asset = AssetBundleManager.Load<TextAsset>(AssetBundlePath.GetGameDataBundlePath(), path);

			if (data_asset == null)
			{
				return;
			}

			_auto_script_chapter = new ScriptChapter(this);
			_auto_script_chapter.DoFile(data_asset.bytes);
			for (int i = 2; i < _auto_script_chapter.local_variables.Length; i++)
			{
				_auto_script_chapter.local_variables[i] = 0;
			}
		}

		public void DoAutoParagraph(string name)
		{
			_auto_script_chapter.DoParagraph(name, true);
		}

		public void ReleaseAutoScript()
		{
			ReleaseScript(_auto_script_chapter);

			_auto_script_chapter = null;
		}

		void ReleaseScript(ScriptChapter script_chapter)
		{
			if (script_chapter != null)
			{
				for (int i = 0; i < _do_paragraph_list.Count; i++)
				{
					// Matching is by name, so any running paragraph from a chapter with the same
					// name is queued as well.
					if (_do_paragraph_list[i].GetChapterName() == script_chapter.chapter_name)
					{
						_del_paragraph_list.Add(_do_paragraph_list[i]);
					}
				}
				script_chapter.OnDestroy();
			}
		}

		/// <summary>
		/// Applies queued removals, such as those from ReleaseScript, without ticking anything.
		/// </summary>
		public void DeleteParagraphList()
		{
			for (int i = 0; i < _del_paragraph_list.Count; i++)
			{
				_do_paragraph_list.Remove(_del_paragraph_list[i]);
			}
			_del_paragraph_list.Clear();
		}

		public void UpdateScript()
		{
			// Count is re-read on each pass, so a paragraph queued during a Tick is ticked in the
			// same update.
			for (int i = 0; i < _do_paragraph_list.Count; i++)
			{
				if (!_do_paragraph_list[i].Tick())
				{
					if (_do_paragraph_list.Count > i)
						_del_paragraph_list.Add(_do_paragraph_list[i]);
				}
			}
			// List.Remove drops the first match, so a paragraph queued twice (finished and also
			// released) is removed once and the second call does nothing.
			for (int i = 0; i < _del_paragraph_list.Count; i++)
			{
				_do_paragraph_list.Remove(_del_paragraph_list[i]);
			}
			_del_paragraph_list.Clear();
		}

		public void DoParagraph(ScriptParagraph paragraph)
		{
			_do_paragraph_list.Add(paragraph);
		}

		public void OnTrigger(string name)
		{
			// Starts the main chapter's "on_trigger" paragraph with the trigger name in parameter
			// slot 0.
			_main_script_chapter.DoParagraph("on_trigger", name);
		}

		public void OnSelectSkill(BaseEntity entity)
		{
			var data = Hub.data_mgr.GetHeroData(entity.data_id);
			// The paragraph name is "class_0" followed by the class number: class 3 gives
			// "class_03", and class 12 gives "class_012". The entity id is passed as parameter 0.
			_auto_script_chapter.DoParagraphOnePass("class_0" + ((int)data.Class).ToString(), entity.entity_id.ToString());
		}

		public void DoTutorialPass()
		{
			// Swaps the auto chapter for the "Tutorialpass" asset and ticks its "main" paragraph
			// once.
			ReleaseAutoScript();
			LoadAutoScript("Tutorialpass");
			_auto_script_chapter.DoParagraphOnePass("main");
		}

		public static void OnEndTalk()
		{
			// Static, so these notifications reach paragraphs started by any controller instance.
			for (int i = 0; i < _do_paragraph_list.Count; i++)
			{
				_do_paragraph_list[i].SetNextTalk();
			}
		}

		public static void OnEndTutorial()
		{
			for (int i = 0; i < _do_paragraph_list.Count; i++)
			{
				_do_paragraph_list[i].SetNextTutorial();
			}
		}

		public static void OnEndFadeIn()
		{
			for (int i = 0; i < _do_paragraph_list.Count; i++)
			{
				_do_paragraph_list[i].FinishedFadeEffect();
			}
		}

		public static void OnEndChangeScene()
		{
			for (int i = 0; i < _do_paragraph_list.Count; i++)
			{
				_do_paragraph_list[i].SetNextChangeScene();
			}
		}

		public static void OnEndNet()
		{
			for (int i = 0; i < _do_paragraph_list.Count; i++)
			{
				_do_paragraph_list[i].SetNextNet();
			}
		}

		public static void OnEndStopScript()
		{
			for (int i = 0; i < _do_paragraph_list.Count; i++)
			{
				_do_paragraph_list[i].SetStopScript();
			}
		}
	}
}
