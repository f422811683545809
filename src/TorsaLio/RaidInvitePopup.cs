/*
 * Shows a raid invitation choice between a guild channel and a number channel, each of which runs
 * a caller-supplied callback and then destroys the popup. Open loads the popup object, attaches it
 * under the Popup2 canvas node, stores both callbacks and pushes EscapeClose onto the shared
 * EscapeManager. Update re-evaluates the guild lock every frame from the selected hero's guild
 * info. While the escape entry is marked as applied, the close button hands off to
 * EscapeManager.Run, and OnDestroy pops the entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class RaidInvitePopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "pop_raid_invite";

        /// <summary>
        /// The lock object's active state also gates the guild button: OnClickInviteGuildChannel
        /// ignores clicks while it is shown.
        /// </summary>
        [SerializeField]
        private GameObject _invite_guild_lock;
        private Action _click_invite_guild_channel;
        private Action _click_invite_number_channel;

        private EscapeManager _escape_manager { get; set; }
        /// <summary>
        /// True while this popup's EscapeClose entry is expected on the EscapeManager stack;
        /// EscapeClose clears it before destroying so OnDestroy skips Pop.
        /// </summary>
        private bool _is_escape_close_apply { get; set; }

        public static void Open(Action click_invite_guild_channel, Action click_invite_number_channel)
        {
            GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            GameObject popup = null;
            if (prefab)
            {
                popup = prefab;
                // Hard-coded hierarchy path; the loaded object itself is reparented, keeping its
                // local layout because worldPositionStays is false.
                popup.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
            }

            RaidInvitePopup component = popup.GetComponent<RaidInvitePopup>();
            component._click_invite_guild_channel = click_invite_guild_channel;
            component._click_invite_number_channel = click_invite_number_channel;

            component._is_escape_close_apply = true;
            component._escape_manager = EscapeManager.instance;
            // Paired with the Pop in OnDestroy.
            component._escape_manager.Push(component.EscapeClose);
        }

        private void Start()
        {
            // Open does not register with the game world here, so registration happens once the
            // component starts.
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
        }

        private void Update()
        {
            //Guild Check
            if(Hub.user._selected_hero._my_guild_info != null && Hub.user._selected_hero._my_guild_info.guild_id > 0)
            {
                _invite_guild_lock.SetActive(false);
            }
            else
            {
                _invite_guild_lock.SetActive(true);
            }
        }
        public void OnClickInviteGuildChannel()
        {
            // A locked click neither runs the callback nor closes the popup.
            if(_invite_guild_lock.activeSelf == true)
            {
                return;
            }

            if (_click_invite_guild_channel != null)
            {
                _click_invite_guild_channel();
            }

            UnityEngine.Object.Destroy(gameObject);
        }

        public void OnClickInviteNumberChannel()
        {
            // The number channel has no lock check and is always usable.
            if (_click_invite_number_channel != null)
            {
                _click_invite_number_channel();
            }

            UnityEngine.Object.Destroy(gameObject);
        }

        public void OnClickClose()
        {
            // Closing goes through EscapeManager while the entry is registered, instead of
            // destroying directly.
            if (_is_escape_close_apply)
            {
                EscapeManager.instance.Run();
            }
            else
            {
                RunClose();
            }
        }

        private void RunClose()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        private void EscapeClose()
        {
            // Cleared first so the following destroy does not pop the entry again in OnDestroy.
            _is_escape_close_apply = false;
            RunClose();
        }

        private void OnDestroy()
        {
            if (_is_escape_close_apply)
            {
                EscapeManager.instance.Pop();
            }
        }
    }
}
