/*
 * Builds the list of asset bundle names a scene needs before it loads. For field-type scenes it
 * gathers these in order: the stage prefab bundle, the mode's map bundle chosen from _game_mode
 * and the stage table, bundles for party, friend, enemy or matched heroes, the local hero, the
 * stage monsters, extra bundles, shared map items and animation effects. Every addition goes
 * through AddStringList or AddListToList, which skip empty names and duplicates and keep
 * first-seen order. It reads state set earlier by SetStage and by the start response, so it has to
 * run after them.
 */
using AssetBundles;
using System.Collections.Generic;
using UnityEngine;
using TorsaLio.GameServer;

namespace TorsaLio
{
	public partial class GameWorld : MonoBehaviour, TorsaLio.GameServer.Stub
	{
		/// <summary>
		/// Any scene index other than the four field scenes returns an empty list.
		/// </summary>
		public List<string> GetBundleList(SceneIndex loading_scene_index)
		{
			List<string> bundle_list = new List<string>();
			// Stays null for modes without stage monster data (town, lobbies, arenas, battle
			// field), which skips the monster loop further down.
			int[] stage_monster_ids = null;
			switch (loading_scene_index)
			{
			case SceneIndex.kTown:
			case SceneIndex.kInGame:
			case SceneIndex.kRaidRoom:
			case SceneIndex.kArcadeRoom:
			{
				// The stage prefab bundle goes first for every field scene, whatever the mode.
				AddStringList(bundle_list, AssetBundlePath.GetStagePrefabBundlePath());
				switch (_game_mode)
				{
				case GameMode.kTown:
					AddStringList(bundle_list, AssetBundlePath.GetTownBundlePath());
					break;
				case GameMode.kStory:
				{
					// Story data is looked up by stage id and the selected hero's playing
					// difficulty, so a hero must be selected. Story is the only mode that also
					// adds the bundle at the next stage index, and only when that entry is not
					// empty.
					stage_story_stage_difficulty_level_data storyStageData = Hub.data_mgr.GetStoryStageData(_stage_data_id, Hub.user._selected_hero._playing_difficulty_level);
					stage_monster_ids = storyStageData.MonsterID;
					AddStringList(bundle_list, storyStageData.BundleName[_stage_idx]);
					if (!string.IsNullOrEmpty(storyStageData.BundleName[_stage_idx + 1]))
					{
						AddStringList(bundle_list, storyStageData.BundleName[_stage_idx + 1]);
					}
					break;
				}
				case GameMode.kAbyssBreak:
				{
					// Abyss break uses the difficulty-aware lookup here, while SetStage reads the
					// single-argument overload.
					stage_abyssbreak_difficulty_level_data abyssBreakData = Hub.data_mgr.GetAbyssBreakData(_stage_data_id, Hub.user._selected_hero._playing_difficulty_level);
					stage_monster_ids = abyssBreakData.MonsterID;
					AddStringList(bundle_list, abyssBreakData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kSpiritIsland:
				{
					ExcelSheetData.stage_spiritislandData spiritIslandData = Hub.data_mgr.GetSpiritIslandData(_stage_data_id);
					stage_monster_ids = spiritIslandData.MonsterID;
					AddStringList(bundle_list, spiritIslandData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kSkyAltar:
				{
					ExcelSheetData.stage_skyaltarData skyAltarData = Hub.data_mgr.GetSkyAltarData(_stage_data_id);
					stage_monster_ids = skyAltarData.MonsterID;
					AddStringList(bundle_list, skyAltarData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kDungeon:
				{
					ExcelSheetData.stage_dungeonData dungeonStageData = Hub.data_mgr.GetDungeonStageData(_stage_data_id);
					stage_monster_ids = dungeonStageData.MonsterID;
					AddStringList(bundle_list, dungeonStageData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kRaidRoom:
					AddStringList(bundle_list, AssetBundlePath.GetRaidLobbyBundlePath());
					break;
				case GameMode.kRaid:
				{
					ExcelSheetData.stage_raidData raidStageData = Hub.data_mgr.GetRaidStageData(_stage_data_id);
					stage_monster_ids = raidStageData.MonsterID;
					AddStringList(bundle_list, raidStageData.BundleName[_stage_idx]);
					break;
				}
				// The arena modes read only the map bundle from arena data and set no stage
				// monsters; their opponents are added by the second pass below.
				case GameMode.kArenaAI:
				{
					ExcelSheetData.stage_arenaData arenaData = Hub.data_mgr.GetArenaData(_stage_data_id);
					AddStringList(bundle_list, arenaData.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kArena3vs3:
				{
					ExcelSheetData.stage_arenaData arenaData3vs3 = Hub.data_mgr.GetArenaData(_stage_data_id);
					AddStringList(bundle_list, arenaData3vs3.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kRealTimePvP:
				{
					ExcelSheetData.stage_arenaData arenaData2 = Hub.data_mgr.GetArenaData(_stage_data_id);
					AddStringList(bundle_list, arenaData2.BundleName[_stage_idx]);
					break;
				}
				case GameMode.kBattleField:
				{
					// Battle field takes a fixed bundle name instead of table data.
					AddStringList(bundle_list, "m8_battlefield_01");
					break;
				}
				case GameMode.kArcadeRoom:
					AddStringList(bundle_list, AssetBundlePath.GetArcadeLobbyBundlePath());
					break;
				case GameMode.kArcade:
				{
					ExcelSheetData.stage_arcadeData stageArcadeStageData = Hub.data_mgr.GetStageArcadeStageData(_stage_data_id);
					stage_monster_ids = stageArcadeStageData.MonsterID;
					AddStringList(bundle_list, stageArcadeStageData.BundleName[_stage_idx]);
					break;
				}
				}
				// The second pass adds other heroes by mode. Abyss break, dungeon and spirit
				// island add party heroes from the start response. Raid adds friend save data, and
				// arcade adds a ready-made list from the arcade client. The 1-vs-1 AI arena adds
				// the first enemy hero, 3-vs-3 adds both teams, and real-time PvP adds the matched
				// player.
				if (_game_mode == GameMode.kAbyssBreak)
				{
					for (int i = 0; i < _multiplay_hero_list.Count; i++)
					{
						AddListToList(GetBundleList(_multiplay_hero_list[i]), bundle_list);
					}
				}
				else if (_game_mode == GameMode.kDungeon)
				{
					for (int i = 0; i < _multiplay_hero_list.Count; i++)
					{
						AddListToList(GetBundleList(_multiplay_hero_list[i]), bundle_list);
					}
				}
				else if (_game_mode == GameMode.kSpiritIsland)
				{
					for (int i = 0; i < _multiplay_hero_list.Count; i++)
					{
						AddListToList(GetBundleList(_multiplay_hero_list[i]), bundle_list);
					}
				}
				else if (_game_mode == GameMode.kRaid)
				{
					foreach (KeyValuePair<int, TorsaLio.GameServer.HeroSaveData> friend in _friend_hero_save_data_dic)
					{
						AddListToList(GetBundleList(friend.Value), bundle_list);
					}
				}
				else if (_game_mode == GameMode.kArcade)
				{
					AddListToList(Hub.net_socket_client.arcade_client.loading_bundle_list, bundle_list);
				}
				else if (_game_mode == GameMode.kArenaAI)
				{
					// Reads index 0 only, so the enemy list must hold at least one hero in this
					// mode.
					AddListToList(GetBundleList(enemy_hero_list[0]), bundle_list);
				}
				else if (_game_mode == GameMode.kArena3vs3)
				{
					for (int i = 0; i < _multiplay_hero_list.Count; i++)
					{
						AddListToList(GetBundleList(_multiplay_hero_list[i]), bundle_list);
					}
					for (int i = 0; i < _enemy_hero_list.Count; i++)
					{
						AddListToList(GetBundleList(_enemy_hero_list[i]), bundle_list);
					}
				}
				else if (_game_mode == GameMode.kRealTimePvP)
				{
					AddListToList(GetBundleList(Hub.net_socket_client.matching_info_dto), bundle_list);
				}
				// The local hero's own bundles are added in every field-scene mode, including town
				// and the lobbies.
				AddListToList(GetHeroBundleList(), bundle_list);
				if (stage_monster_ids != null)
				{
					for (int i = 0; i < stage_monster_ids.Length; i++)
					{
						// Ids of 0 or less mark empty monster slots and are skipped.
						if (stage_monster_ids[i] > 0)
						{
							AddListToList(GetBundleList(stage_monster_ids[i]), bundle_list);
						}
					}
				}
				// _stage_monster_list and _etc_bundle_list are emptied by ReleaseAll, so entries
				// must be added after the last release and before this call to be loaded.
				for (int i = 0; i < _stage_monster_list.Count; i++)
				{
					AddListToList(GetBundleList(_stage_monster_list[i]), bundle_list);
				}
				AddListToList(_etc_bundle_list, bundle_list);
				AddStringList(bundle_list, AssetBundlePath.GetMapObjectItemPath(MapObjectItem.kGold));
				AddStringList(bundle_list, AssetBundlePath.GetMapObjectItemPath(MapObjectItem.kHammer));
				AddStringList(bundle_list, AssetBundlePath.GetMapObjectItemPath(MapObjectItem.kPotion));
				AddStringList(bundle_list, AssetBundlePath.GetMapObjectItemPath(MapObjectItem.kBossPiece));
				// Starts at 1, so ConditionAnimation._name[0] gets no bundle lookup.
				for (int i = 1; i < ConditionAnimation._name.Length; i++)
				{
					AddListToList(Hub.animation_event_mgr.GetBundleInfo(ConditionAnimation._name[i]), bundle_list);
				}
				// Runs six times: i = 0 looks up Const.kDust + "1" and i = 5 looks up Const.kDust
				// + "6".
				for (int i = 0; i <= 5; i++)
				{
					AddListToList(Hub.animation_event_mgr.GetBundleInfo(Const.kDust + (i + 1).ToString()), bundle_list);
				}
				return bundle_list;
			}
			default:
				return bundle_list;
			}
		}
	}
}
