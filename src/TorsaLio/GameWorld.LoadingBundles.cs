using AssetBundles;
using System.Collections.Generic;
using UnityEngine;
using TorsaLio.GameServer;

namespace TorsaLio
{
	public partial class GameWorld : MonoBehaviour, TorsaLio.GameServer.Stub
	{
		public List<string> GetBundleList(SceneIndex loading_scene_index)
		{
			List<string> src = new List<string>();
			int[] array = null;
			switch (loading_scene_index)
			{
			case SceneIndex.kTown:
			case SceneIndex.kInGame:
			case SceneIndex.kRaidRoom:
			case SceneIndex.kArcadeRoom:
			{
				AddStringList(src, AssetBundlePath.GetStagePrefabBundlePath());
				switch (_game_mode)
				{
				case GameMode.kTown:
					AddStringList(src, AssetBundlePath.GetTownBundlePath());
					break;
				case GameMode.kStory:
				{
					stage_story_stage_difficulty_level_data storyStageData = Hub.data_mgr.GetStoryStageData(_stage_data_id, Hub.user._selected_hero._playing_difficulty_level);
					array = storyStageData.MonsterID;
					AddStringList(src, storyStageData.BundleName[_stage_idx]);
					if (!string.IsNullOrEmpty(storyStageData.BundleName[_stage_idx + 1]))
					{
						AddStringList(src, storyStageData.BundleName[_stage_idx + 1]);
					}
					break;
				}
				case GameMode.kAbyssBreak:
				{
					stage_abyssbreak_difficulty_level_data abyssBreakData = Hub.data_mgr.GetAbyssBreakData(_stage_data_id, Hub.user._selected_hero._playing_difficulty_level);
					array = abyssBreakData.MonsterID;
					AddStringList(src, abyssBreakData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kSpiritIsland:
				{
					ExcelSheetData.stage_spiritislandData spiritIslandData = Hub.data_mgr.GetSpiritIslandData(_stage_data_id);
					array = spiritIslandData.MonsterID;
					AddStringList(src, spiritIslandData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kSkyAltar:
				{
					ExcelSheetData.stage_skyaltarData skyAltarData = Hub.data_mgr.GetSkyAltarData(_stage_data_id);
					array = skyAltarData.MonsterID;
					AddStringList(src, skyAltarData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kDungeon:
				{
					ExcelSheetData.stage_dungeonData dungeonStageData = Hub.data_mgr.GetDungeonStageData(_stage_data_id);
					array = dungeonStageData.MonsterID;
					AddStringList(src, dungeonStageData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kRaidRoom:
					AddStringList(src, AssetBundlePath.GetRaidLobbyBundlePath());
					break;
				case GameMode.kRaid:
				{
					ExcelSheetData.stage_raidData raidStageData = Hub.data_mgr.GetRaidStageData(_stage_data_id);
					array = raidStageData.MonsterID;
					AddStringList(src, raidStageData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kArenaAI:
				{
					ExcelSheetData.stage_arenaData arenaData = Hub.data_mgr.GetArenaData(_stage_data_id);
					AddStringList(src, arenaData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kArena3vs3:
				{
					ExcelSheetData.stage_arenaData arenaData3vs3 = Hub.data_mgr.GetArenaData(_stage_data_id);
					AddStringList(src, arenaData3vs3.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kRealTimePvP:
				{
					ExcelSheetData.stage_arenaData arenaData2 = Hub.data_mgr.GetArenaData(_stage_data_id);
					AddStringList(src, arenaData2.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kBattleField:
				{
					string item = "m8_battlefield_01";
					AddStringList(src, item);
					break;
				}
				case GameMode.kArcadeRoom:
					AddStringList(src, AssetBundlePath.GetArcadeLobbyBundlePath());
					break;
				case GameMode.kArcade:
				{
					ExcelSheetData.stage_arcadeData stageArcadeStageData = Hub.data_mgr.GetStageArcadeStageData(_stage_data_id);
					array = stageArcadeStageData.MonsterID;
					AddStringList(src, stageArcadeStageData.BundleName[_stage_idx]);
					break;
				}
				}
				if (_game_mode == GameMode.kAbyssBreak)
				{
					List<TorsaLio.GameServer.BattleHero> multiplay_hero_list = _multiplay_hero_list;
					for (int j = 0; j < multiplay_hero_list.Count; j++)
					{
						List<string> bundleList = GetBundleList(multiplay_hero_list[j]);
						AddListToList(bundleList, src);
					}
				}
				else if (_game_mode == GameMode.kDungeon)
				{
					List<TorsaLio.GameServer.BattleHero> multiplay_hero_list2 = _multiplay_hero_list;
					for (int k = 0; k < multiplay_hero_list2.Count; k++)
					{
						List<string> bundleList2 = GetBundleList(multiplay_hero_list2[k]);
						AddListToList(bundleList2, src);
					}
				}
				else if (_game_mode == GameMode.kSpiritIsland)
				{
					List<TorsaLio.GameServer.BattleHero> multiplay_hero_list3 = _multiplay_hero_list;
					for (int l = 0; l < multiplay_hero_list3.Count; l++)
					{
						List<string> bundleList3 = GetBundleList(multiplay_hero_list3[l]);
						AddListToList(bundleList3, src);
					}
				}
				else if (_game_mode == GameMode.kRaid)
				{
					foreach (KeyValuePair<int, TorsaLio.GameServer.HeroSaveData> item2 in _friend_hero_save_data_dic)
					{
						TorsaLio.GameServer.HeroSaveData value = item2.Value;
						List<string> bundleList4 = GetBundleList(value);
						AddListToList(bundleList4, src);
					}
				}
				else if (_game_mode == GameMode.kArcade)
				{
					List<string> loading_bundle_list = Hub.net_socket_client.arcade_client.loading_bundle_list;
					AddListToList(loading_bundle_list, src);
				}
				else if (_game_mode == GameMode.kArenaAI)
				{
					List<string> bundleList5 = GetBundleList(enemy_hero_list[0]);
					AddListToList(bundleList5, src);
				}
				else if (_game_mode == GameMode.kArena3vs3)
				{
					List<TorsaLio.GameServer.BattleHero> multiplay_hero_list4 = _multiplay_hero_list;
					for (int m = 0; m < multiplay_hero_list4.Count; m++)
					{
						List<string> bundleList6 = GetBundleList(multiplay_hero_list4[m]);
						AddListToList(bundleList6, src);
					}
					List<TorsaLio.GameServer.BattleHero> enemy_hero_list = _enemy_hero_list;
					for (int n = 0; n < enemy_hero_list.Count; n++)
					{
						List<string> bundleList7 = GetBundleList(enemy_hero_list[n]);
						AddListToList(bundleList7, src);
					}
				}
				else if (_game_mode == GameMode.kRealTimePvP)
				{
					List<string> bundleList8 = GetBundleList(Hub.net_socket_client.matching_info_dto);
					AddListToList(bundleList8, src);
				}
				List<string> heroBundleList = GetHeroBundleList();
				AddListToList(heroBundleList, src);
				if (array != null)
				{
					for (int num = 0; num < array.Length; num++)
					{
						if (array[num] > 0)
						{
							List<string> bundleList9 = GetBundleList(array[num]);
							AddListToList(bundleList9, src);
						}
					}
				}
				for (int num2 = 0; num2 < _stage_monster_list.Count; num2++)
				{
					List<string> bundleList10 = GetBundleList(_stage_monster_list[num2]);
					AddListToList(bundleList10, src);
				}
				AddListToList(_etc_bundle_list, src);
				AddStringList(src, AssetBundlePath.GetMapObjectItemPath(MapObjectItem.kGold));
				AddStringList(src, AssetBundlePath.GetMapObjectItemPath(MapObjectItem.kHammer));
				AddStringList(src, AssetBundlePath.GetMapObjectItemPath(MapObjectItem.kPotion));
				AddStringList(src, AssetBundlePath.GetMapObjectItemPath(MapObjectItem.kBossPiece));
				for (int num3 = 1; num3 < ConditionAnimation._name.Length; num3++)
				{
					List<string> bundleInfo = Hub.animation_event_mgr.GetBundleInfo(ConditionAnimation._name[num3]);
					AddListToList(bundleInfo, src);
				}
				for (int num4 = 0; num4 <= 5; num4++)
				{
					List<string> bundleInfo2 = Hub.animation_event_mgr.GetBundleInfo("ef_dust_0" + (num4 + 1).ToString());
					AddListToList(bundleInfo2, src);
				}
				return src;
			}
			default:
				return src;
			}
		}
	}
}
