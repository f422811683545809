/*
 * Shows a popup for a consumable item that lists where the item can be obtained, with one button
 * per location that jumps to a linked scene. Open loads the prefab, parents it under the shared
 * popup canvas, fills it through Init and pushes EscapeClose onto the EscapeManager. Start
 * registers the popup as a server-message stub, and OnDestroy removes it again. Slot labels come
 * from the comma-separated Text of the item's drop-point row, and slot targets come from its
 * LinkScene array, matched by index. Every close path ends in RunClose, which resets the camera
 * post effect before destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using System;

namespace TorsaLio
{
    public class ItemFindPopup : MonoBehaviour, Stub
    {
        const string kBundlePath = "03_town";
        const string kResourcePath = "pop_item_find";

        [SerializeField]
        Transform _item_icon;
        [SerializeField]
        Text _item_name;
        [SerializeField]
        private List<GameObject> _pos_list = new List<GameObject>();
        [SerializeField]
        private List<Text> _pos_name = new List<Text>();

        /// <summary>
        /// Kept so that OnClickMove can look up the drop-point row again by data_id.
        /// </summary>
        UserData.ConsumableItem _item_info;
        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }

        void Start()
        {
            Hub.game_proxy.AttachStub(this);
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
            if (_is_escape_close_apply) EscapeManager.instance.Pop();
        }

        public static void Open(UserData.ConsumableItem item_info)
        {
            var prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            var item_find_popup = prefab.GetComponent<ItemFindPopup>();
            item_find_popup.Init(item_info);
            item_find_popup._is_escape_close_apply = true;
            item_find_popup._escape_manager = EscapeManager.instance;
            item_find_popup._escape_manager.Push(item_find_popup.EscapeClose);
        }

        void Init(UserData.ConsumableItem item_info)
        {
            // Clears icons left from an earlier Init. Unity's Destroy takes effect at the end of
            // the frame, so the old children and the new icon exist side by side until then.
            for (int i = 0; i < _item_icon.transform.childCount; i++)
                Destroy(_item_icon.transform.GetChild(i).gameObject);

            _item_info = item_info;
            ItemIcon.Create(_item_icon, item_info);
            _item_name.text = item_info.GetName();
            var text_drop_data = Hub.data_mgr.GetTextDropPointData(item_info.data_id);
            // Each LinkScene entry drives the slot at the same index, so _pos_list and _pos_name
            // need at least LinkScene.Length entries. Example: LinkScene ["Inventory","-1"] with
            // Text "A,B" shows slot 0 labelled "A" and hides slot 1.
            for(int i=0;i<text_drop_data.LinkScene.Length;i++)
            {
                if(text_drop_data.LinkScene[i] != "-1")
                {
                    _pos_list[i].SetActive(true);
                    SetLink(i, text_drop_data);
                }
                else
                {
                    _pos_list[i].SetActive(false);
                }
            }
        }
        void SetLink(int slot, ExcelSheetData.text_drop_pointData drop_data)
        {
            var name = drop_data.Text.Split(new char[] { ',' });
            _pos_name[slot].text = name[slot];
        }
        public void OnClickMove(int slot)
        {
            // Re-reads the row instead of caching it. A "-1" or unknown entry converts to kCount
            // and matches neither branch, so the click does nothing.
            var name_scene = ConvertStringToEnum(Hub.data_mgr.GetTextDropPointData(_item_info.data_id).LinkScene[slot]);

            // Both handled targets first add the town scene and then change to the target scene.
            if (name_scene == SceneIndex.kInventory)
            {
                Hub.scene_mgr.AddScene(SceneIndex.kTown);
                Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
            }
            if (name_scene == SceneIndex.kStory)
            {
                Hub.scene_mgr.AddScene(SceneIndex.kTown);
                Hub.scene_mgr.ChangeScene(SceneIndex.kStory);
            }
        }
        static public SceneIndex ConvertStringToEnum(string element)
        {
            // Scene names in the data lack the enum's "k" prefix, so "Story" becomes "kStory".
            // Enum.IsDefined matches the name exactly, so the case must agree, and any undefined
            // name yields the kCount sentinel.
            string total_scene = "k" + element;
            SceneIndex ret = SceneIndex.kCount;
            if (Enum.IsDefined(typeof(SceneIndex), total_scene))
            {
                ret = (SceneIndex)Enum.Parse(typeof(SceneIndex), total_scene);
            }

            return ret;
        }

        public void OnClickClose()
        {
            // While the escape entry is registered, closing goes through
            // EscapeManager.instance.Run. Once EscapeClose has cleared the flag, RunClose is
            // called directly.
            if (_is_escape_close_apply)
                EscapeManager.instance.Run();
            else
                RunClose();
        }

        void RunClose()
        {
            Hub.game_world.camera_handler.ClosedPostEffect();
            Destroy(gameObject);
        }

        void EscapeClose()
        {
            // Cleared before RunClose so that OnDestroy skips its Pop. Pop runs only when the
            // popup is destroyed by some other path.
            _is_escape_close_apply = false;
            RunClose();
        }

        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            // A non-kNone error is shown as an error notice and reported as handled by returning
            // true. Messages without an error return false.
            if (msg.error_code != ServerErrorType.kNone)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
                return true;
            }
            return false;
        }

    }
}
