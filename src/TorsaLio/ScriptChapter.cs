/*
 * Holds one compiled script chapter. DoFile parses a binary buffer into named paragraphs and a
 * local-variable array. The DoParagraph methods look a paragraph up by name and hand it to the
 * ScriptController for per-update ticking. The OnePass methods instead tick it once on the spot. A
 * name that is not in the dictionary is ignored, and after OnDestroy the dictionary is null, so
 * further lookups throw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
	public class ScriptChapter
	{
		string _chapter_name;
		int[] _local_variables;
		Dictionary<string, ScriptParagraph> _paragraph_dictionary;
		ScriptController _script_controller;
		TutorialPopup _screen_cover_popup;

		public ScriptChapter(ScriptController script_controller)
		{
			_script_controller = script_controller;
			_paragraph_dictionary = new Dictionary<string, ScriptParagraph>();
		}

		public string chapter_name { get { return _chapter_name; } }
		public Dictionary<string, ScriptParagraph> paragraph_dictionary { get { return _paragraph_dictionary; } }
		public TutorialPopup screen_cover_popup { get { return _screen_cover_popup; } set { _screen_cover_popup = value; } }
		public int[] local_variables { get { return _local_variables; } set { _local_variables = value; } }

		public void OnDestroy()
		{
			if (_paragraph_dictionary != null)
			{
				var enumerator = _paragraph_dictionary.GetEnumerator();
				while (enumerator.MoveNext())
				{
					var temp_paragraph = enumerator.Current.Value;
				}
				_paragraph_dictionary.Clear();
			}
			_paragraph_dictionary = null;
		}

		/// <summary>
		/// The buffer starts with the chapter name, the local count and the paragraph count. Then,
		/// for each paragraph, come its name, tick value, parameter count, parameters, and the
		/// offset and length of its body.
		/// </summary>
		public void DoFile(byte[] buf)
		{
			int off = 0;
			_chapter_name = ScriptUtill.ReadString(buf, ref off);
			int len_local_variables = ScriptUtill.ReadInt(buf, ref off);
			_local_variables = new int[len_local_variables];

			int len_paragraph = ScriptUtill.ReadInt(buf, ref off);
			for (int i = 0; i < len_paragraph; ++i)
			{
				string par_name = ScriptUtill.ReadString(buf, ref off);
				ScriptParagraph temp_par_ptr = new ScriptParagraph();
				int par_tick = ScriptUtill.ReadInt(buf, ref off);
				int len_param = ScriptUtill.ReadInt(buf, ref off);
				int[] param = new int[len_param];
				for (int j = 0; j < len_param; ++j)
				{
					param[j] = ScriptUtill.ReadInt(buf, ref off);
				}
				int par_buf_off = ScriptUtill.ReadInt(buf, ref off);
				int par_buf_len = ScriptUtill.ReadInt(buf, ref off);
				byte[] par_buf = new byte[par_buf_len];
				// par_buf_off is an absolute position in buf, and off is not moved past the body,
				// so bodies can sit anywhere in the buffer after the header.
				System.Array.Copy(buf, par_buf_off, par_buf, 0, par_buf_len);
				temp_par_ptr.Init(this, par_name, par_buf, par_buf_len, par_tick, param);
				// Dictionary.Add throws on a duplicate paragraph name.
				_paragraph_dictionary.Add(par_name, temp_par_ptr);
			}

			// Slots 0 and 1 are preset: slot 0 to 1, and slot 1 to the selected hero's class, or 0
			// without one. This needs at least two locals.
			_local_variables[0] = 1;
			if (Hub.user._selected_hero == null || Hub.user._selected_hero._hero_data == null)
			{
				_local_variables[1] = 0;
			}
			else
			{
				_local_variables[1] = (int)Hub.user._selected_hero._hero_data.Class;
			}
		}

		public void DoParagraph(string name, bool is_main = false)
		{
			if (_paragraph_dictionary.ContainsKey(name))
			{
				_paragraph_dictionary[name].StartParagraph();
				_script_controller.DoParagraph(_paragraph_dictionary[name]);
			}
		}

		public void DoParagraph(string name, string param, bool is_main = false)
		{
			if (_paragraph_dictionary.ContainsKey(name))
			{
				// Parameter slot 0 receives the string before the paragraph restarts.
				_paragraph_dictionary[name].SetParamVariable(0, param);
				_paragraph_dictionary[name].StartParagraph();
				_script_controller.DoParagraph(_paragraph_dictionary[name]);
			}
		}

		/// <summary>
		/// Runs StartParagraph and exactly one Tick synchronously without adding the paragraph to
		/// the controller's list, so nothing continues it on later updates.
		/// </summary>
		public void DoParagraphOnePass(string name, string param)
		{
			if (_paragraph_dictionary.ContainsKey(name))
			{
				_paragraph_dictionary[name].SetParamVariable(0, param);
				_paragraph_dictionary[name].StartParagraph();
				_paragraph_dictionary[name].Tick();
			}
		}

		public void DoParagraphOnePass(string name)
		{
			if (_paragraph_dictionary.ContainsKey(name))
			{
				_paragraph_dictionary[name].StartParagraph();
				_paragraph_dictionary[name].Tick();
			}
		}
	}
}
