/*
 * Collects a room number for either a raid or an arcade room. Open and OpenArcadePopup differ only
 * in the asset they load and the static default that prefills the input field; both attach the
 * popup under the Canvas popup node, register it with the game world and store the caller's
 * delegate. OnClickRoomInit hands the popup itself to that delegate before closing, so the caller
 * can read _room_number. OnClickRoomMake closes without calling it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class RaidRoomMakePopup : MonoBehaviour
    {
        /// <summary>
        /// Static defaults shared by every instance; nothing in this class writes them, so they
        /// keep whatever value other code assigns.
        /// </summary>
        public static string _default_raid_number = "";
        public static string _default_arcade_number = "";

        /// <summary>
        /// The delegate receives the popup itself rather than the entered text.
        /// </summary>
        public delegate void OnClickEvent(RaidRoomMakePopup room_init);

        public InputField _room_number;
        private OnClickEvent _click_delegate;

        public static RaidRoomMakePopup Open(OnClickEvent room_init)
        {
            GameObject prefab = AssetBundleManager.Load("04_raid", "pop_raid_room_make", false) as GameObject;
            GameObject popup = null;
            if (prefab)
            {
                popup = prefab;
                // This path is under Canvas, not the Canvas2 tree used by the raid invite popups.
                popup.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            }

            RaidRoomMakePopup component = popup.GetComponent<RaidRoomMakePopup>();
            Hub.game_world.OnRuntimeLoadedInScene(component.gameObject);

            component._room_number.text = _default_raid_number;
            component._click_delegate = room_init;

            return component;
        }
        public static RaidRoomMakePopup OpenArcadePopup(OnClickEvent room_init)
        {
            GameObject prefab = AssetBundleManager.Load("07_arcade", "pop_arcade_room_make", false) as GameObject;
            GameObject popup = null;
            if (prefab)
            {
                popup = prefab;
                popup.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            }

            RaidRoomMakePopup component = popup.GetComponent<RaidRoomMakePopup>();
            Hub.game_world.OnRuntimeLoadedInScene(component.gameObject);

            component._room_number.text = _default_arcade_number;
            component._click_delegate = room_init;

            return component;
        }
        /// <summary>
        /// Closes without calling the stored delegate.
        /// </summary>
        public void OnClickRoomMake()
        {
            OnClose();
        }
        public void OnClickRoomInit()
        {
            if (_click_delegate != null)
            {
                // Runs before OnClose; Unity defers Destroy to the end of the frame, so the
                // delegate can still read the input field.
                _click_delegate(this);
            }

            OnClose();
        }
        
        public void OnClose()
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
