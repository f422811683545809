/*
 * Switches screens by keeping one active BaseScene prefab instance under the Scene root and a list
 * of scenes to return to. ChangeScene and BackScene first trim or extend that list through
 * StackScene and CutScene. SetScene then reuses a hidden instance found by prefab name, or loads a
 * new one, and hands the old scene to LeaveScene, which hides it if its prefab name is still in
 * the list and destroys it otherwise. Init must run first so the header exists to be told of each
 * change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
    // 씬 관리: 씬은 Scene 아래에 여는 프리팹 (AssetBundlePath.GetSceneBundlePath 의 번들) 의 BaseScene 컴포넌트.
    // ChangeScene 은 지금 씬을 돌아갈 씬으로 쌓고, PopScene / BackScene 은 쌓인 씬으로 돌아간다.
    // 쌓인 씬의 오브젝트는 숨겨 두었다가 돌아갈 때 다시 켜고, 쌓이지 않은 씬은 떠날 때 지운다.
    public class SceneManager
    {
        private static SceneManager _instance = null;

        public static SceneManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SceneManager();
                }
                return _instance;
            }
        }

        // 돌아갈 씬들. 마지막이 바로 전 씬.
        private List<SceneIndex> _scene_stack = new List<SceneIndex>();
        private BaseScene _current_scene = null;
        private HeaderUI _header_ui = null;

        // 지금 씬.
        public SceneIndex _last_scene = SceneIndex.kNone;

        public BaseScene current_scene
        {
            get { return _current_scene; }
        }

        public HeaderUI header_ui
        {
            get { return _header_ui; }
        }

        public void Init()
        {
            _scene_stack.Clear();
            _current_scene = null;
            _last_scene = SceneIndex.kNone;

            GameObject header = ResourceManager.Load(AssetBundlePath.kHeaderUI) as GameObject;
            header.transform.SetParent(GameObject.Find(HierarchyPath.kHeader).transform, false);
            _header_ui = header.GetComponent<HeaderUI>();
        }

        // scene 으로 간다. scene 이 이미 쌓여 있으면 그 씬까지 되돌아간다.
        public void ChangeScene(SceneIndex scene)
        {
            // Example: in Town with an empty stack, ChangeScene(Smith) pushes Town and hides it. A
            // later ChangeScene(Town) finds Town in the stack and cuts it, leaving the stack
            // empty, reactivates the hidden Town and destroys Smith.
            StackScene(scene);
            SetScene(scene);
        }

        // scene 을 돌아갈 씬으로 쌓는다: 다음 ChangeScene 에서 돌아올 곳이 scene 이 된다.
        public void AddScene(SceneIndex scene)
        {
            StackScene(scene);
            // The scene is recorded as current without loading it. In Story, AddScene(Town) pushes
            // Story, and a following ChangeScene(Shop) pushes Town. A PopScene from Shop then
            // loads Town if no instance exists, and a second PopScene returns to the hidden Story.
            _last_scene = scene;
        }

        // 바로 전 씬으로 돌아간다.
        public void PopScene()
        {
            // With nothing stacked the call does nothing and the current scene stays.
            if (_scene_stack.Count == 0)
            {
                return;
            }

            SceneIndex scene = _scene_stack[_scene_stack.Count - 1];
            // The entry is removed before SetScene, so the scene being left is hidden only if its
            // prefab name appears again lower in the list, and destroyed otherwise.
            _scene_stack.RemoveAt(_scene_stack.Count - 1);
            SetScene(scene);
        }

        // 돌아가기. scene 을 주면 쌓인 씬 가운데 그 씬까지 돌아간다 (쌓여 있지 않으면 그 씬으로 간다).
        public void BackScene(SceneIndex scene = SceneIndex.kNone)
        {
            if (scene == SceneIndex.kNone)
            {
                PopScene();
                return;
            }

            // Unlike ChangeScene, the current scene is not pushed. Going back to a scene that was
            // never stacked just replaces the current one, which is destroyed unless its name is
            // stacked.
            CutScene(scene);
            SetScene(scene);
        }

        public void ClearInGameHud()
        {
            Hub.in_game_hud.Release();
        }

        // Canvas 의 팝업을 모두 닫는다.
        public void ClearPopup1()
        {
            Transform popup_root = GameObject.Find(HierarchyPath.kPopupRoot).transform;
            for (int i = popup_root.childCount - 1; i >= 0; --i)
            {
                Object.Destroy(popup_root.GetChild(i).gameObject);
            }
        }

        private void StackScene(SceneIndex scene)
        {
            // Nothing is pushed when the target was already stacked (the cut unwound to it), when
            // there is no current scene, or when re-entering the current scene, so no scene is
            // stacked under itself.
            if (!CutScene(scene) && _last_scene != SceneIndex.kNone && _last_scene != scene)
            {
                _scene_stack.Add(_last_scene);
            }
        }

        // scene 이 쌓여 있으면 그 씬과 그 위를 걷어낸다 (걷어낸 씬의 숨겨 둔 오브젝트는 지운다).
        private bool CutScene(SceneIndex scene)
        {
            int index = _scene_stack.IndexOf(scene);
            if (index < 0)
            {
                return false;
            }

            // Only the entries above the target are collected for cleanup; the target's own entry
            // is removed too, but its object is kept for SetScene to reuse. Example: cutting
            // [Town, Smith, SmithUpgrade] at Smith leaves [Town] and collects [SmithUpgrade].
            List<SceneIndex> cut = _scene_stack.GetRange(index + 1, _scene_stack.Count - index - 1);
            _scene_stack.RemoveRange(index, _scene_stack.Count - index);
            foreach (SceneIndex cut_scene in cut)
            {
                BaseScene kept = FindScene(cut_scene);
                // The current scene is left by SetScene instead. An object with the target's
                // prefab name, such as another arena mode, is the one SetScene will reactivate, so
                // neither is left here.
                if (kept != null && kept != _current_scene && GetScenePrefabName(cut_scene) != GetScenePrefabName(scene))
                {
                    LeaveScene(kept);
                }
            }
            return true;
        }

        private void SetScene(SceneIndex scene)
        {
            // 숨겨 둔 씬은 다시 켠다. 지금 씬으로 다시 가면 새로 연다.
            BaseScene next = FindScene(scene);
            // Re-entering the scene that is already current loads a second instance instead of
            // reusing it, so the screen starts fresh. This also covers switching between arena
            // modes, which share one prefab.
            if (next == null || next == _current_scene)
            {
                // 프리팹이 없으면 null 이 온다: Unity 와 같이 여기서 멈춘다.
                string scene_name = GetScenePrefabName(scene);
                GameObject go = AssetBundleManager.Load(AssetBundlePath.GetSceneBundlePath(scene), scene_name) as GameObject;
                go.name = scene_name;
                go.transform.SetParent(GameObject.Find(HierarchyPath.kScene).transform, false);
                next = go.GetComponent<BaseScene>();
            }

            if (_current_scene != null && _current_scene != next)
            {
                LeaveScene(_current_scene);
            }

            next.gameObject.SetActive(true);
            _current_scene = next;
            // _last_scene follows the SceneIndex asked for, not the prefab, so the three arena
            // modes stay distinct in the stack.
            _last_scene = scene;

            if (_header_ui != null)
            {
                _header_ui.ChangeScene(scene, next);
            }
        }

        private BaseScene FindScene(SceneIndex scene)
        {
            Transform kept = GameObject.Find(HierarchyPath.kScene).transform.Find(GetScenePrefabName(scene));
            return kept == null ? null : kept.GetComponent<BaseScene>();
        }

        // 돌아갈 씬이면 숨겨 두고, 아니면 지운다.
        private void LeaveScene(BaseScene scene)
        {
            if (IsStacked(scene.gameObject.name))
            {
                scene.gameObject.SetActive(false);
            }
            else
            {
                // Detaching first matters because Destroy only takes effect at the end of the
                // frame; without it, FindScene could still find the dying object by name during
                // the same frame.
                scene.transform.SetParent(null, false);
                Object.Destroy(scene.gameObject);
            }
        }

        private bool IsStacked(string scene_name)
        {
            for (int i = 0; i < _scene_stack.Count; ++i)
            {
                // Matching by prefab name keeps a scene hidden when any stacked index maps to the
                // same prefab, for example kArena1vs1 while kArenaPVP is stacked.
                if (GetScenePrefabName(_scene_stack[i]) == scene_name)
                {
                    return true;
                }
            }
            return false;
        }

        // 씬 프리팹 이름 (번들은 AssetBundlePath.GetSceneBundlePath).
        private static string GetScenePrefabName(SceneIndex scene)
        {
            switch (scene)
            {
                case SceneIndex.kLogo: return AssetBundlePath.kLogo;
                case SceneIndex.KLogin: return AssetBundlePath.kTitle;
                case SceneIndex.kHeroSelect: return AssetBundlePath.kHeroSelect;
                case SceneIndex.kProlog: return AssetBundlePath.kProlog;
                case SceneIndex.kTown: return AssetBundlePath.kTown;
                case SceneIndex.kCheat: return AssetBundlePath.kCheat;
                case SceneIndex.kInGame: return AssetBundlePath.kInGame;
                case SceneIndex.kInventory: return AssetBundlePath.kEquipment;
                case SceneIndex.kSkill: return AssetBundlePath.kSkill;
                case SceneIndex.kShop: return AssetBundlePath.kShop;
                case SceneIndex.kFashionMagicShop: return AssetBundlePath.kFashionStore;
                case SceneIndex.kSmith: return AssetBundlePath.kSmith;
                case SceneIndex.kSmithUpgrade: return AssetBundlePath.kSmithUpgrade;
                case SceneIndex.kSmithPromotion: return AssetBundlePath.kSmithPromotion;
                case SceneIndex.kSmithCompose: return AssetBundlePath.kSmithCompose;
                case SceneIndex.kSmithSetOptionCarving: return AssetBundlePath.kSmithEnchant;
                case SceneIndex.kSmithMix: return AssetBundlePath.kSmithMix;
                case SceneIndex.kSmithTrans: return AssetBundlePath.kSmithTrans;
                case SceneIndex.kStory: return AssetBundlePath.kStory;
                case SceneIndex.kStageInfo: return AssetBundlePath.kStageInfo;
                case SceneIndex.kAbyssBreak: return AssetBundlePath.kAbyssBreak;
                case SceneIndex.kChallengeMap: return AssetBundlePath.kChallengeMap;
                case SceneIndex.kArenaMain: return AssetBundlePath.kArenaMain;
                case SceneIndex.kArena1vs1:
                case SceneIndex.kArena3vs3:
                // The three arena modes map to one prefab, so FindScene, CutScene and IsStacked
                // treat them as one object.
                case SceneIndex.kArenaPVP: return AssetBundlePath.kArena;
                case SceneIndex.kRaid: return AssetBundlePath.kRaid;
                case SceneIndex.kRaidRoom: return AssetBundlePath.kRaidRoom;
                case SceneIndex.kSpiritIsland: return AssetBundlePath.kSpiritIsland;
                case SceneIndex.kSpiritIslandStage: return AssetBundlePath.kSpiritIslandStage;
                case SceneIndex.kWorldGate: return AssetBundlePath.kWorldGate;
                case SceneIndex.kSkyAltar: return AssetBundlePath.kSkyAltar;
                case SceneIndex.kDungeon: return AssetBundlePath.kDungeon;
                case SceneIndex.kDungeonLobby: return AssetBundlePath.kDungeonLobby;
                case SceneIndex.kPetAcademy: return AssetBundlePath.kPetAcademy;
                case SceneIndex.kPetUpgrade: return AssetBundlePath.kPetUpgrade;
                case SceneIndex.kPetAbilityCarving: return AssetBundlePath.kPetAbilityCarving;
                case SceneIndex.kPetPromote: return AssetBundlePath.kPetPromote;
                case SceneIndex.kPetCombine: return AssetBundlePath.kPetCombine;
                case SceneIndex.kEventMission: return AssetBundlePath.kEventMission;
                case SceneIndex.kAchievement: return AssetBundlePath.kAchievement;
                case SceneIndex.kFriend: return AssetBundlePath.kFriend;
                case SceneIndex.kGuild: return AssetBundlePath.kGuild;
                case SceneIndex.kGuildInventory: return AssetBundlePath.kGuildInventory;
                case SceneIndex.kItemCollection: return AssetBundlePath.kItemCollection;
                case SceneIndex.kAlchemy: return AssetBundlePath.kAlchemy;
                case SceneIndex.kAlchemyEquipChange: return AssetBundlePath.kAlchemyEquipChange;
                case SceneIndex.kAlchemyPartsChange: return AssetBundlePath.kAlchemyPartsChange;
                case SceneIndex.kAlchemySetOptionChange: return AssetBundlePath.kAlchemySetOptionChange;
                case SceneIndex.kOrbCarving: return AssetBundlePath.kOrbCarving;
                case SceneIndex.kArcade: return AssetBundlePath.kArcade;
                case SceneIndex.kArcadeRoom: return AssetBundlePath.kArcadeRoom;
            }
            // Indexes without a case fall back to the enum name as the prefab name.
            return scene.ToString();
        }
    }
}
