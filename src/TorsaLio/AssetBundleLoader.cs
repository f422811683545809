/*
 * Runs a loading screen while PatchManager loads the asset bundles listed for the static
 * _loading_scene_index, which must be set before Start. Start picks a random background pair and
 * tip, hides the header UI and starts the load with this GameObject as target, and Update maps
 * download progress onto the slider. When OnLoadAssetBundleAllComplete is invoked, it fires the
 * static _complete callback, unloads the loading bundle if PatchStart flagged one, and destroys
 * the screen.
 */
using AssetBundles;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class AssetBundleLoader : MonoBehaviour
	{
		public GameObject[] _kr_text;
		public GameObject[] _en_text;
		public GameObject[] _ta_text;
		public Sprite[] _bg_res_a;
		public Sprite[] _bg_res_b;
		public SpriteRenderer _bg_a;
		public SpriteRenderer _bg_b;
		public Slider _slider;
		public Text _txt_count;
		public Text _txt_message;
		public Text _txt_tip;
		public GameObject _streaming_assets_log;

		public static Action _complete;

		public static SceneIndex _loading_scene_index;

		private void Start()
		{
			_streaming_assets_log.SetActive(false);
			int num = _bg_res_a.Length;
			// Limits the range to the shorter background array so one index is valid in both; with
			// 5 and 3 sprites, index falls in 0 to 2.
			num = ((_bg_res_a.Length > _bg_res_b.Length) ? _bg_res_b.Length : _bg_res_a.Length);
			int index = UnityEngine.Random.Range(0, num);
			_bg_a.sprite = _bg_res_a[index];
			_bg_b.sprite = _bg_res_b[index];
			PelneRelChattingSimplePopup.Close();
			SetTipTextImage(index);
			SetTipText();
			List<string> bundleList = Hub.game_world.GetBundleList(_loading_scene_index);
			// Game bundles are freed only when the target scene has bundles to load.
			if (bundleList.Count > 0)
			{
				PatchStart.FreeAssetBundleGame();
			}
			SceneManager.instance.header_ui.gameObject.SetActive(false);
			PatchManager.instance.StartLoadAssetBundles(base.gameObject, bundleList.ToArray(), null, false);
		}

		/// <summary>
		/// Loops to _kr_text's length, so _en_text and _ta_text need at least as many entries;
		/// every tip image ends up hidden.
		/// </summary>
		private void SetTipTextImage(int bg_index)
		{
			LanguageManager.instance.GetCurrentLanguage();
			for (int i = 0; i < _kr_text.Length; i++)
			{
				_kr_text[i].SetActive(false);
				_en_text[i].SetActive(false);
				_ta_text[i].SetActive(false);
			}
		}

		private void SetTipText()
		{
			string[] array = new string[22]
			{
				"kShortTip00002", "kShortTip00003", "kShortTip00004", "kShortTip00005", "kShortTip00006", "kShortTip00007", "kShortTip00008", "kShortTip00009", "kShortTip00010", "kShortTip00011",
				"kShortTip00012", "kShortTip00013", "kShortTip00014", "kShortTip00015", "kShortTip00016", "kShortTip00017", "kShortTip00018", "kShortTip00019", "kShortTip00020", "kShortTip00021",
				"kShortTip00022", "kShortTip00023"
			};
			// Random.Range with ints excludes the maximum, giving 0 to 21 here.
			int num = UnityEngine.Random.Range(0, array.Length);
			AssetBundleManager.TextFontRefresh(base.gameObject);
			_txt_tip.text = Hub.data_mgr.GetTextHelp(array[num]);
			if (Hub.publishing_company == Hub.PublishingCompany.kGashaGit || Hub.publishing_company == Hub.PublishingCompany.kG2G)
			{
				_txt_tip.text += string.Format(" <color=#FF8000FF>[{0}]</color>", PatchStart._bundle_load_type.ToString());
			}
		}

		private void Update()
		{
			float value = 0f;
			// Shows (index + 1) / max, capped at 1: index 2 of 5 gives 0.6, and a max of 0 takes
			// the capped branch instead of dividing by zero.
			if (PatchManager.instance.download_info._cur_download_index + 1 > PatchManager.instance.download_info._download_max)
			{
				value = 1f;
			}
			else
			{
				value = (float)(PatchManager.instance.download_info._cur_download_index + 1) / (float)PatchManager.instance.download_info._download_max;
			}
			_slider.value = value;
			_txt_count.text = "";
			_txt_message.text = "";
		}

		private void OnLoadAssetBundleComplete(string file)
		{
		}

		private void OnLoadAssetBundleAllComplete(int download_count)
		{
			if (_complete != null)
			{
				_complete();
			}
			if (PatchStart._is_load_loading_bundle)
			{
				PatchStart._is_load_loading_bundle = false;
				if (!string.IsNullOrEmpty(PatchStart._load_loading_bundle_name))
				{
					PatchManager.instance.UnLoadAssetBundles(new string[1]
					{
						PatchStart._load_loading_bundle_name
					}, true);
				}
				PatchStart._load_loading_bundle_name = null;
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
