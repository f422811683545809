/*
 * Sets up the arena HUD, assigns name tags, converts text keys and builds a quick entity on the
 * shared game world. The arena methods act only when the current scene is an IngameScene. They
 * store the HUD on that scene and then call SetArenaHud, and ArenaGameStart later reaches the same
 * HUD through the scene. MakeEntity loads a hero prefab from sheet data and registers the result
 * in the world's entity table.
 */
using TorsaLio.GameServer;
using ExcelSheetData;
using UnityEngine;
using System;
using TorsaLio.BehaviorTree;
using TorsaLio.Network;
using TorsaLio.UserData;
using Newtonsoft.Json;
using DG.Tweening.Core.Easing;
using UnityEngine.Events;

namespace TorsaLio
{
    public partial class GameWorld : MonoBehaviour, GameServer.Stub
    {
        public void OpenArenaPvP()
        {
            IngameScene scene = (Hub.scene_mgr.current_scene as IngameScene);
        
            if (scene != null)
            {
                // GetArenaPosition fills this through ref. A value of 0 puts the local hero first
                // in the HUD, and any other value swaps the local hero with the first enemy, so
                // _enemy_entity must hold at least one entry.
                int hero_top_pos = 0;
                bool IsPositive = true;
                Hub.net_socket_client.GetArenaPosition(Hub.user._selected_hero._hero_id, ref hero_top_pos, ref IsPositive);

                BaseEntity my_entity = (hero_top_pos == 0) ? _hero_entity : _enemy_entity[0];
                BaseEntity enemy_entity = (hero_top_pos == 0) ? _enemy_entity[0] : _hero_entity;

                scene.arena1vs1_hud = Arena1vs1Hud.Open(my_entity, enemy_entity);

                scene.SetArenaHud();
            }
        }

        public void OpenArena3vs3()
        {
            IngameScene scene = (Hub.scene_mgr.current_scene as IngameScene);

            if (scene != null)
            {
                // Opens the same HUD type as the 1v1 path, but with no entities.
                scene.arena1vs1_hud = Arena1vs1Hud.Open();

                scene.SetArenaHud();
            }
        }

        public void ArenaGameStart()
        {
            IngameScene scene = (Hub.scene_mgr.current_scene as IngameScene);
 
            // Does nothing when neither arena Open method has stored a HUD on this scene.
            if (scene != null && scene.arena1vs1_hud != null)
            {
                scene.arena1vs1_hud.GameStart();
            }            
        }
        
        public void OnClosedSceneEvent()
        {
            if (_on_closed_event != null)
            {
                _on_closed_event();
            }
        }

        /// <summary>
        /// Returns nothing. It configures the HudNameTag on the object with the object's own layer,
        /// and does nothing when the object or the component is missing. is_layer_sorting chooses
        /// the fashion-friend tag setup over the default one.
        /// </summary>
        public void GetNameTag(GameObject skeleton_obj, string nick_name, bool is_layer_sorting = false)
        {
            if(skeleton_obj != null)
            {
                var hud_name_tag = skeleton_obj.GetComponent<HudNameTag>();

                if (hud_name_tag != null)
                {
                    if (!is_layer_sorting)
                    {
                        hud_name_tag.SetUINameTag(nick_name, skeleton_obj.layer);
                    }
                    else
                    {
                        hud_name_tag.SetFashionFriendNameTag(nick_name, skeleton_obj.layer);
                    }
                  
                }
            }
        }

        /// <summary>
        /// GlobalText 컨버팅
        /// </summary>
        public static GlobalText ConvertStringToEnum(string element)
        {
            // Returns kCount for any string that is not an exact, case-sensitive GlobalText member
            // name, so a misspelled key gives kCount instead of an exception.
            GlobalText lang_text = GlobalText.kCount;

            if (Enum.IsDefined(typeof(GlobalText), element))
            {
                lang_text = (GlobalText)Enum.Parse(typeof(GlobalText), element);
            }

            return lang_text;
        }

        public BaseEntity MakeEntity(int data_id, Vector2 pos)
        {
            // Every entity made here is friendly, level 5, skin 0 and facing right; only the sheet
            // id and the position vary. Hero data and a prefab must exist for data_id, or the
            // Class read or GetComponent throws.
            EntityCategory entity_category = EntityCategory.kPlayerFriendly;
            int entity_level = 5;
            bool isRight = true;

            BaseEntity entity = NewBaseEntity();

            ExcelSheetData.heroData hero_Data = Hub.data_mgr.GetHeroData(data_id);

            entity.skin = 0;

            ResourceManager.LoadByCache(ResourcePath.GetHeroPrefabPath(hero_Data.Class));

            GameObject prefab = ResourceManager.Load(ResourcePath.GetHeroPrefabPath(hero_Data.Class)) as GameObject;

            ItemType[] costume_equip_type_list = new ItemType[6];

            CostumeSkinExtend costume_skin_extend = prefab.GetComponent<CostumeSkinExtend>();

            BaseNode base_node = BehaviorNodeManager.GetNode(BehaviorNodeType.kIdle);

            entity.Initialize(prefab, base_node, entity_category, data_id, entity_level);

            entity.transform.SetParent(_entity_root_transform, false);

            entity.position = pos;
            entity.LookDir(isRight);

            // The shadow coroutine runs on this GameWorld, not on the entity.
            StartCoroutine(entity.SetShadow(true));

            _entities.Add(entity.entity_id, entity);

            return entity;
        }
    }

}
