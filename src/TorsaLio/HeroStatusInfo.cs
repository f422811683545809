/*
 * Shows a party member's status panel: class icon, level, name, HP and MP bars and texts, raid
 * readiness markers, a crown and a chat-mute toggle. SetHeroInfo binds an entity and clears
 * _is_join, and every frame Update redraws the panel from that entity. The first frame after
 * binding does a one-time setup of icon, level, name and markers, and later frames refresh only
 * the crown and the HP/MP values. ReadyRaid flips the readiness markers from outside, and
 * OnClickChatIcon keeps the mute icon and the network client's raid mute list in step.
 */
using System;
using UnityEngine;

namespace TorsaLio
{
    public class HeroStatusInfo : MonoBehaviour
    {
        [SerializeField] UnityEngine.UI.Slider _hp_slider;
        [SerializeField] UnityEngine.UI.Slider _mp_slider;
        [SerializeField] UnityEngine.UI.Text _hero_name;
        [SerializeField] UnityEngine.UI.Text _hp_text;
        [SerializeField] UnityEngine.UI.Text _mp_text;
        [SerializeField] UnityEngine.UI.Text _lv_text;
        [SerializeField] GameObject[] _hero_icon_image = new GameObject[6];

        [SerializeField] GameObject _crown_obj;
        [SerializeField] GameObject _start_obj;
        [SerializeField] GameObject _ready_obj;
        [SerializeField] GameObject _ok_obj;
        [SerializeField] GameObject _no_obj;

        [SerializeField] GameObject _condition_icon_parent;

        [SerializeField] GameObject _chat_mute_icon;

        BaseEntity _entity;
        /// <summary>
        /// False until the one-time setup in UpdateHeroInfo has run for the current entity.
        /// SetHeroInfo resets it so that a newly bound entity gets its icon, level and name
        /// redrawn.
        /// </summary>
        bool _is_join = false;

        void Start()
        {
            // The mute icon starts hidden, matching a hero not yet on the mute list.
            if (_chat_mute_icon != null)
            {
                _chat_mute_icon.SetActive(false);
            }
        }

        // Update is called once per frame
        void Update()
        {
            UpdateHeroInfo();
        }

        public void SetHeroInfo(BaseEntity entity)
        {
            _entity = entity;
            _is_join = false;
        }

        public BaseEntity GetEntity()
        {
            return _entity;
        }

        public Transform GetConditionIconParent()
        {
            if (_condition_icon_parent != null)
                return _condition_icon_parent.transform;
            return null;
        }

        /// <summary>
        /// Each marker is optional, and a null reference is skipped. The one-time setup in
        /// UpdateHeroInfo hides all four markers, so a call made before the first frame after
        /// SetHeroInfo is overwritten.
        /// </summary>
        public void ReadyRaid(bool start, bool ready, bool ok, bool no)
        {
            if (_start_obj != null)
                _start_obj.SetActive(start);
            if (_ready_obj != null)
                _ready_obj.SetActive(ready);
            if (_ok_obj != null)
                _ok_obj.SetActive(ok);
            if (_no_obj != null)
                _no_obj.SetActive(no);
        }

        void UpdateHeroInfo()
        {
            if (_entity != null)
            {
                Stat final_stat;

                if (_entity != null && _is_join == false)
                {
                    var entity_class_type = Hub.data_mgr.GetHeroData(_entity.data_id);

                    // Exactly one icon is shown when the class value lies between 1 and the array
                    // length; class 3 activates index 2. A class of 0, or a value past the array,
                    // leaves every icon hidden.
                    for (int i = 0; i < _hero_icon_image.Length; ++i)
                        _hero_icon_image[i].SetActive(i == (int)entity_class_type.Class - 1);

                    _lv_text.text = _entity.level.ToString();
                    _hero_name.text = _entity.nick_name;

                    if (_crown_obj != null)
                        _crown_obj.SetActive(false);
                    if (_start_obj != null)
                        _start_obj.SetActive(false);
                    if (_ready_obj != null)
                        _ready_obj.SetActive(false);
                    if (_ok_obj != null)
                        _ok_obj.SetActive(false);
                    if (_no_obj != null)
                        _no_obj.SetActive(false);

                    _is_join = true;
                }

                if (Hub.net_socket_client.is_connected)
                {
                    // The crown is updated only in raid and arcade rooms while connected;
                    // elsewhere it keeps the hidden state set during setup.
                    if (Hub.game_world.game_mode == GameMode.kRaidRoom || Hub.game_world.game_mode == GameMode.kArcadeRoom)
                    {
                        var local_player = Hub.net_socket_client.GetRemoteEntityByHeroID(Hub.net_socket_client.super_hero_id);
                        if (local_player != null && _crown_obj != null)
                        {
                            // The crown is shown when this panel's entity is the one the network
                            // client resolves from super_hero_id.
                            _crown_obj.SetActive(local_player.entity_id == _entity._entity_id);
                        }
                    }
                }

                final_stat = _entity.final_stat;

                // The slider takes the current-to-max ratio. The texts cast both values to int,
                // dropping any fraction.
                _hp_slider.value = _entity.hp / final_stat.GetMaxHp();
                _hp_text.text = String.Format("{0}/{1}", (int)_entity.hp, (int)final_stat.GetMaxHp());

                _mp_slider.value = _entity.mp / final_stat.GetMaxMp();
                _mp_text.text = String.Format("{0}/{1}", (int)_entity.mp, (int)final_stat.GetMaxMp());
            }
        }

        public void OnClickChatIcon()
        {
            if (_chat_mute_icon != null && _entity != null)
            {
                var hero_id = Hub.net_socket_client.GetRemoteHeroIDByEntity(_entity);
                // Only entities the client resolves to a positive hero id can be muted; otherwise
                // the click does nothing.
                if (hero_id > 0)
                {
                    // The icon's new state decides the action: shown adds the hero id to the raid
                    // mute list, and hidden removes it.
                    _chat_mute_icon.SetActive(!_chat_mute_icon.activeSelf);
                    if (_chat_mute_icon.activeSelf)
                    {
                        Hub.net_socket_client.AddRaidChatMuteHeroId(hero_id);
                    }
                    else
                    {
                        Hub.net_socket_client.RemoveRaidChatMuteHeroId(hero_id);
                    }
                }
            }
        }
    }
}
