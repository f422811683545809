/*
 * Tracks which asset bundles must stay loaded and maps game scenes to the bundles they load and
 * unload, leaving the actual work to PatchManager. Start builds a static keep-list from the fixed
 * names plus every table bundle in its plain, _dev and _g2g forms, and FreeAssetBundleGame unloads
 * every patch-list entry that is not on it. LoadAssetBundle stores the target scene and callback
 * in AssetBundleLoader, then loads the loading-screen bundle and places its prefab under the
 * AssetBundlesPatch UI root. LoadAssetBundleScene and FreeAssetBundleScene choose per-scene bundle
 * names through parallel switches.
 */
using TorsaLio;
using AssetBundles;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PatchStart : MonoBehaviour
{
    /// <summary>
    /// Last scene passed to LoadAssetBundle. It is kNone until that call.
    /// </summary>
    public static TorsaLio.SceneIndex _scene_index = SceneIndex.kNone;
    public static BundleLoadType _bundle_load_type = BundleLoadType.Default;
    /// <summary>
    /// Bundle names that FreeAssetBundleGame must skip. Start fills this list, so before Start has
    /// run it is empty and nothing is spared.
    /// </summary>
    public static List<string> _list_not_free_bundle_names = new List<string>();
    /// <summary>
    /// Each table name is both kept and freed in three forms, for example table_data_kor,
    /// table_data_kor_dev and table_data_kor_g2g, giving 18 names.
    /// </summary>
    static string[] table_bundle_names = 
    {
        "table_data_sc", 
        "table_data_eng", 
        "table_data_jpn", 
        "table_data_kor", 
        "table_data_tc",
        "table_data_thai"
    };

    private static PatchStart _instance;
    public static PatchStart instance { get { return _instance; } }

    /// <summary>
    /// Callback passed to LoadAssetBundleScene. It runs at once when the scene has no bundle, and
    /// otherwise from OnLoadAssetBundleAllComplete.
    /// </summary>
    Action _load_assetbundle_complete;

    void Awake()
    {
        // Every Awake overwrites the static reference, so when there are several instances the
        // last one to wake wins.
        _instance = GetComponent<PatchStart>();
    }

    void Start()
    {
        // Clearing first stops a repeated Start from duplicating entries in the shared static
        // list.
        _list_not_free_bundle_names.Clear();

        for(int i=0; i<not_free_bundle_names.Length; ++i)
        {
            _list_not_free_bundle_names.Add(not_free_bundle_names[i]);
        }

        // table은 늘 갖고 있게
        // 게임 도중에 한번의 ab loader만 사용하게 되는데
        // 그렇게 되면 모든 ab가 unload 될 경우 
        // table bundle가 남아있는 걸 체크해주지 않는 것 같음
        for (int i = 0; i < table_bundle_names.Length; i++)
        {
            _list_not_free_bundle_names.Add(table_bundle_names[i]);
        }

        // The variant table bundles are protected too, matching the names that FreeTableBundles
        // unloads.
        for(int i = 0; i < table_bundle_names.Length; ++i)
        {
            _list_not_free_bundle_names.Add( table_bundle_names[i] + "_dev");
        }

        for(int i = 0; i < table_bundle_names.Length; ++i)
        {
            _list_not_free_bundle_names.Add(table_bundle_names[i] + "_g2g");
        }
    }

    /// <summary>
    /// Releases the table bundles that FreeAssetBundleGame always skips, passing all 18 names to
    /// UnLoad with unload_all set.
    /// </summary>
    public static void FreeTableBundles()
    {
        for (int i = 0; i < table_bundle_names.Length; i++)
        {
            PatchManager.instance.UnLoad(table_bundle_names[i], unload_all: true);
        }

        for (int i = 0; i < table_bundle_names.Length; i++)
        {
            PatchManager.instance.UnLoad(table_bundle_names[i] + "_dev", unload_all: true);
        }

        for(int i = 0; i < table_bundle_names.Length; i++)
        {
            PatchManager.instance.UnLoad(table_bundle_names[i] + "_g2g", unload_all: true);
        }
    }

    public static void StartDownload()
    {
        // The AssetBundlesPatch object must exist at this path, or root is null and the SetParent
        // line throws.
        GameObject root = GameObject.Find("UI/Canvas/max_size_guide/Canvas/AssetBundlesPatch");

        GameObject go_download = (GameObject)Instantiate(Resources.Load("patch/patch_download"));
        // Passing false for worldPositionStays keeps the prefab's own local layout under the
        // canvas root.
        go_download.transform.SetParent(root.transform, false);
    }

    /// <summary>
    /// Does not call complete itself. It stores the scene and callback in static AssetBundleLoader
    /// fields, then starts showing the loading screen.
    /// </summary>
    public static void LoadAssetBundle(SceneIndex scene_index, Action complete)
    {
        _scene_index = scene_index;

        AssetBundleLoader._complete = complete;
        AssetBundleLoader._loading_scene_index = scene_index;

        // 바로 loading 창 보여주기
        PatchStart.LoadLoadingBundle();
    }

    /// <summary>
    /// Set once a load of the loading-screen bundle has been started.
    /// </summary>
    public static bool _is_load_loading_bundle = false;

    public static string _load_loading_bundle_name = null;
    public static string _load_loading_prefab_name = null;

    public static void LoadLoadingBundle()
    {
        _is_load_loading_bundle = true;

        // The bundle and the prefab share one name, so CallbackLoadLoadingBundle loads the
        // same-named prefab from that bundle.
        _load_loading_bundle_name = "assetbundle_load_s5";
        _load_loading_prefab_name = "assetbundle_load_s5";

        // Requests just this one bundle with no owner object. CallbackLoadLoadingBundle runs when
        // PatchManager invokes the callback.
        PatchManager.instance.StartLoadAssetBundles(null, new string[] { _load_loading_bundle_name }, CallbackLoadLoadingBundle, isAllDownload: false);
    }

    static public void CallbackLoadLoadingBundle()
    {
        GameObject root = GameObject.Find("UI/Canvas/max_size_guide/Canvas/AssetBundlesPatch");

        // The asset is cast with as, so a missing or non-GameObject asset becomes null and
        // Instantiate then throws.
        GameObject go_loading =
        (GameObject)Instantiate(
            PatchManager.instance.LoadAsset(_load_loading_bundle_name, _load_loading_prefab_name) as GameObject);

        go_loading.transform.SetParent(root.transform, false);
    }

    /// <summary>
    /// Bundles that survive logout. Start copies them into the static keep-list ahead of the table
    /// names.
    /// </summary>
    string[] not_free_bundle_names =
    {
        "6_ui_assetbundle_load", "assetbundle_load_s1", "assetbundle_load_s2", "assetbundle_load_s3",
        "assetbundle_load_s4", "assetbundle_load_s5",
        "0_temporarily",
        "00_common", 
        "00_company_logo",
        "01_main_title_login",
        "02_select_hero",
        "03_loading_empty", 
        "03_town", 
        "04_raid", 
        "07_arcade", 
        "05_ingame_hud", 
        "91_etc", 
        "97_hud", 
        "98_popup", 
        "1_hero", 
        "3_servant", 
        "5_enemy_icon", 
        "8_skill", 
        "icon_c1", 
        "icon_c2", 
        "icon_c3", 
        "icon_c4", 
        "icon_c5", 
        "icon_c6", 
        "icon_c7", 
        "icon_c8", 
        "icon_com", 
        "icon_guild_mark", 
        "icon_guild_mark_s", 
        "game_data", 
        "9_font", 
        "sound_effect", 
        "sound_ui", 
        "sound_voice",
    };

    /// <summary>
    /// Passes straight through to PatchManager, with unloadAllLoadedObjects defaulting to true.
    /// </summary>
    public static void FreeAssetBundle(string[] asset_bundle_names, bool unloadAllLoadedObjects = true)
    {
        PatchManager.instance.UnLoadAssetBundles(asset_bundle_names, unloadAllLoadedObjects);
    }

    //로그 아웃시
    public static void FreeAssetBundleGame()
    {
        // Each bundle keyed in PatchManager's patch list is unloaded unless its name is on the
        // keep-list. For example, 03_town stays loaded while 04_dungeon is released.
        foreach (var pair in PatchManager.instance._dic_patch_list)
        {
            // 꼭 유지해야 하는 bundle은 넘기기..
            if (!_list_not_free_bundle_names.Contains(pair.Key))
            {
                PatchManager.instance.UnLoad(pair.Key, unload_all: true);
            }
        }
    }

    // scene bundle loader

    public void LoadAssetBundleScene(SceneIndex loading_scene, Action complete)
    {
        // Stored on the instance, so a second call before completion replaces the earlier
        // callback.
        _load_assetbundle_complete = complete;

        string[] asset_bundle_names = null;

        // The switch has no default. Any scene without a case, and the town group below that
        // breaks without a name, leaves asset_bundle_names null.
        switch (loading_scene)
        {
            case SceneIndex.kLogo:
                asset_bundle_names = new string[] { "00_company_logo" };
                break;
            case SceneIndex.KLogin:
                asset_bundle_names = new string[] { "01_main_title_login" };
                break;
            case SceneIndex.kHeroSelect:
                asset_bundle_names = new string[] { "02_select_hero" };
                break;
            case SceneIndex.kProlog:
                asset_bundle_names = new string[] { "03_prolog" };
                break;
            case SceneIndex.kChallengeMap:
                asset_bundle_names = new string[] { "04_challenge_mode" };
                break;
            case SceneIndex.kStory:
                asset_bundle_names = new string[] { "04_world_map" };
                break;
            case SceneIndex.kSkyAltar:
                asset_bundle_names = new string[] { "04_sky_tower" };
                break;
            case SceneIndex.kSpiritIsland:
            case SceneIndex.kSpiritIslandStage:
                asset_bundle_names = new string[] { "04_spirit_island" };
                break;
            case SceneIndex.kArenaMain:
            case SceneIndex.kArena1vs1:
            case SceneIndex.kArena3vs3:
            case SceneIndex.kArenaPVP:
                // Arena scenes load two bundles in one request.
                asset_bundle_names = new string[] { "09_arena", "09_arena_matching" };
                break;
            case SceneIndex.kRaid:
            case SceneIndex.kRaidRoom:
                asset_bundle_names = new string[] { "04_raid" };
                break;
            case SceneIndex.kDungeon:
                asset_bundle_names = new string[] { "04_dungeon" };
                break;
            case SceneIndex.kDungeonLobby:
                asset_bundle_names = new string[] { "04_dungeon" };
                break;
            case SceneIndex.kWorldGate:
                asset_bundle_names = new string[] { "08_battle_field" };
                break;
            case SceneIndex.kStageInfo:
                // Stage info needs both the enemy bundle and the world-map bundle.
                asset_bundle_names = new string[] { "5_enemy", "04_world_map" };
                break;
            case SceneIndex.kTown:
            case SceneIndex.kCheat:
            case SceneIndex.kInGame:
            case SceneIndex.kInventory:
            case SceneIndex.kSkill:
            case SceneIndex.kShop:
            case SceneIndex.kFashionMagicShop:
            case SceneIndex.kSmith:
            case SceneIndex.kSmithUpgrade:
            case SceneIndex.kSmithPromotion:
            case SceneIndex.kSmithCompose:
            case SceneIndex.kSmithSetOptionCarving:
            case SceneIndex.kAbyssBreak:
            case SceneIndex.kPetAcademy:
            case SceneIndex.kPetUpgrade:
            case SceneIndex.kPetAbilityCarving:
            case SceneIndex.kPetPromote:
                // These scenes have no scene-specific bundle, so complete runs immediately below.
                break;
            case SceneIndex.kArcade:
            case SceneIndex.kDemoSystemArcade:
                asset_bundle_names = new string[] { "07_arcade" };
                break;
        }

        if (asset_bundle_names != null)
        {
            // Passes this GameObject and no callback. The stored callback runs from
            // OnLoadAssetBundleAllComplete instead.
            PatchManager.instance.StartLoadAssetBundles(this.gameObject, asset_bundle_names,
                null, isAllDownload: false);
        }
        else
        {
            // Runs synchronously inside this call, so complete must not be null when the scene
            // needs no bundle.
            _load_assetbundle_complete();
        }
    }

    /// <summary>
    /// Unloads the bundles tied to the scene being left; a scene with no case unloads nothing.
    /// Keep-list names such as 04_raid and 07_arcade are passed to UnLoadAssetBundles here as well,
    /// because this path does not check the keep-list.
    /// </summary>
    public void FreeAssetBundleScene(SceneIndex last_scene, bool unloadAllLoadedObjects = true)
    {
        string[] asset_bundle_names = null;

        switch (last_scene)
        {
            case SceneIndex.kLogo:
                asset_bundle_names = new string[] { "00_company_logo" };
                break;
            case SceneIndex.KLogin:
                asset_bundle_names = new string[] { "01_main_title_login" };
                break;
            case SceneIndex.kHeroSelect:
                asset_bundle_names = new string[] { "02_select_hero" };
                break;
            case SceneIndex.kProlog:
                asset_bundle_names = new string[] { "03_prolog" };
                break;
            case SceneIndex.kChallengeMap:
                asset_bundle_names = new string[] { "04_challenge_mode" };
                break;
            case SceneIndex.kStory:
                asset_bundle_names = new string[] { "04_world_map" };
                break;
            case SceneIndex.kSkyAltar:
                asset_bundle_names = new string[] { "04_sky_tower" };
                break;
            case SceneIndex.kSpiritIsland:
            case SceneIndex.kSpiritIslandStage:
                asset_bundle_names = new string[] { "04_sprit_wood" };
                break;
            case SceneIndex.kArenaMain:
            case SceneIndex.kArena1vs1:
            case SceneIndex.kArena3vs3:
            case SceneIndex.kArenaPVP:
                asset_bundle_names = new string[] { "09_arena" };
                break;
            case SceneIndex.kRaid:
            case SceneIndex.kRaidRoom:
                asset_bundle_names = new string[] { "04_raid" };
                break;
            case SceneIndex.kDungeon:
                asset_bundle_names = new string[] { "04_dungeon" };
                break;
            case SceneIndex.kDungeonLobby:
                asset_bundle_names = new string[] { "04_dungeon" };
                break;
            case SceneIndex.kWorldGate:
                asset_bundle_names = new string[] { "08_battle_field" };
                break;
            case SceneIndex.kStageInfo:
                asset_bundle_names = new string[] { "5_enemy", "04_world_map" };
                break;
            case SceneIndex.kTown:
            case SceneIndex.kCheat:
            case SceneIndex.kInGame:
            case SceneIndex.kInventory:
            case SceneIndex.kSkill:
            case SceneIndex.kShop:
            case SceneIndex.kFashionMagicShop:
            case SceneIndex.kSmith:
            case SceneIndex.kSmithUpgrade:
            case SceneIndex.kSmithPromotion:
            case SceneIndex.kSmithCompose:
            case SceneIndex.kSmithSetOptionCarving:
            case SceneIndex.kAbyssBreak:
            case SceneIndex.kPetAcademy:
            case SceneIndex.kPetUpgrade:
            case SceneIndex.kPetAbilityCarving:
            case SceneIndex.kPetPromote:
                break;
            case SceneIndex.kArcade:
            case SceneIndex.kDemoSystemArcade:
                asset_bundle_names = new string[] { "07_arcade" };
                break;
        }

        if (asset_bundle_names != null)
        {
            PatchManager.instance.UnLoadAssetBundles(asset_bundle_names, unloadAllLoadedObjects);
        }
    }

    /// <summary>
    /// download_count is not used. The stored callback runs only if LoadAssetBundleScene has set
    /// one.
    /// </summary>
    void OnLoadAssetBundleAllComplete(int download_count)
    {
        if (_load_assetbundle_complete != null)
        {
            _load_assetbundle_complete();
        }
    }
}
