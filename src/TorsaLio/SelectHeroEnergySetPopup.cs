/*
 * Shows an energy table for the player's heroes, with one fixed row per hero id and a cursor on
 * the selected hero, and lets the player ask for a hero change. Open stores the callback and fills
 * the rows. When the current scene is a TownScene, it disables the virtual pad. It then pushes
 * EscapeClose to EscapeManager. Closing re-enables the pad and destroys the popup. The hero-change
 * button runs the callback and destroys the popup directly, leaving OnDestroy to pop the escape
 * handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;

namespace TorsaLio
{
	public class SelectHeroEnergySetPopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_select_hero_energy_set";

		[SerializeField]
		private Text _select_hero_name_text;
		
		[Header("[Hero List]")]
		[SerializeField]
		private GameObject[] _select_object_cursor;
		[SerializeField]
		private Text[] _hero_level_text;
		[SerializeField]
		private Text[] _hero_name_text;
		[SerializeField]
		private Text[] _story_energy_text;
		[SerializeField]
		private Text[] _arena_energy_text;
		[SerializeField]
		private Text[] _arena3vs3_energy_text;
		[SerializeField]
		private Text[] _raid_energy_text;
		[SerializeField]
		private Text[] _arcade_energy_text;
		[SerializeField]
		private Text[] _challenge_energy_text;
		[SerializeField]
		private GameObject[] _none_object;

		private System.Action _click_hero_change;
		/// <summary>
		/// The town scene virtual pad's Phase, or null outside TownScene; called with false on open
		/// and with true in RunClose.
		/// </summary>
		private System.Action<bool> _virtual_pad_event;

		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_close_apply { get; set; }

		public static void Open(System.Action click_hero_change)
		{
			GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			SelectHeroEnergySetPopup popup = prefab.GetComponent<SelectHeroEnergySetPopup>();

			popup._click_hero_change = click_hero_change;
			popup.Init();

			if(SceneManager.instance.current_scene is TownScene)
			{
				popup._virtual_pad_event = ((TownScene)SceneManager.instance.current_scene)._virtualPad.Phase;
			}
			else
			{
				popup._virtual_pad_event = null;
			}
			if(popup._virtual_pad_event != null)
			{
				popup._virtual_pad_event(false);
			}

			popup._is_escape_close_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeClose);
		}

		private void Init()
		{
			_select_hero_name_text.text = Hub.user._selected_hero._nickname;

			// Row order is fixed, so a hero whose data ID is 3000 fills row 2. Every row array
			// below needs at least six entries.
			int[] hero_ids = new int[]{ 1000, 2000, 3000, 4000, 5000, 6000};
			List<UserData.SimpleHero> simple_heroes = Hub.user._simple_heroes;

			// All rows start blank with the none marker shown, so a hero that is not owned keeps
			// an empty row.
			for(int i = 0; i < hero_ids.Length; ++i)
			{
				_select_object_cursor[ i ].SetActive(false);

				_hero_level_text[ i ].text = "";
				_hero_name_text[ i ].text = "";
				_story_energy_text[ i ].text = "";
				_arena_energy_text[ i ].text = "";
				_arena3vs3_energy_text[ i ].text = "";
				_raid_energy_text[ i ].text = "";
				_arcade_energy_text[ i ].text = "";
				_challenge_energy_text[ i ].text = "";
				_none_object[ i ].SetActive(true);
			}

			for(int i = 0; i < simple_heroes.Count; ++i)
			{
				int index = -1;
				heroData hero_data = Hub.data_mgr.GetHeroData(simple_heroes[ i ].data_id);
				// Heroes missing from the hero table, or with an id outside hero_ids, are skipped.
				if(hero_data == null)
				{
					continue;
				}
				for(int j = 0; j < hero_ids.Length; ++j)
				{
					if(hero_ids[ j ] == hero_data.ID)
					{
						index = j;
					}
				}
				if(index < 0)
				{
					continue;
				}
				_hero_level_text[ index ].text = string.Format("Lv.{0}", simple_heroes[ i ].level);
				_hero_name_text[ index ].text = simple_heroes[ i ].nickname;
				// Each energy column reads current/max, for example 3/10.
				_story_energy_text[ index ].text = string.Format("{0}/{1}", simple_heroes[ i ].story_energy, simple_heroes[ i ].max_story_energy);
				_arena_energy_text[ index ].text = string.Format("{0}/{1}", simple_heroes[ i ].arena_1vs1_energy, simple_heroes[ i ].max_arena_1vs1_energy);
				_arena3vs3_energy_text[ index ].text = string.Format("{0}/{1}", simple_heroes[ i ].arena_3vs3_energy, simple_heroes[ i ].max_arena_3vs3_energy);
				_raid_energy_text[ index ].text = string.Format("{0}/{1}", simple_heroes[ i ].raid_energy, simple_heroes[ i ].max_raid_energy);
				_arcade_energy_text[ index ].text = string.Format("{0}/{1}", simple_heroes[ i ].arcade_energy, simple_heroes[ i ].max_arcade_energy);
				_challenge_energy_text[ index ].text = string.Format("{0}/{1}", simple_heroes[ i ].challenge_energy, simple_heroes[ i ].max_challenge_energy);
				_none_object[ index ].SetActive(false);
				// Only the row of the currently selected hero gets the cursor.
				if(hero_data.ID == Hub.user._selected_hero._data_id)
				{
					_select_object_cursor[ index ].SetActive(true);
				}
			}
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene( gameObject );
		}

		public void OnClickHeroChange()
		{
			if(_click_hero_change != null)
			{
				_click_hero_change.Invoke();
			}

			// _is_escape_close_apply is still set here, so OnDestroy pops the handler.
			Destroy( gameObject );
		}

		public void OnClickClose()
		{
			if(_is_escape_close_apply)
			{
				EscapeManager.instance.Run();
				return;
			}
			RunClose();
		}

		private void RunClose()
		{
			// Restores the pad disabled in Open.
			if(_virtual_pad_event != null)
			{
				_virtual_pad_event(true);
			}

			Destroy( gameObject );
		}

		private void EscapeClose()
		{
			// Cleared first so OnDestroy skips its Pop call.
			_is_escape_close_apply = false;
			RunClose();
		}

		private void OnDestroy()
		{
			if(_is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
			}
		}
	}
}
