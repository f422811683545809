/*
 * Registers this object under its ModeGuideType. A challenge guide is first hidden unless
 * challenge mode is open, but it is still registered.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ModeGuide : MonoBehaviour
    {
        public ModeGuideType _type;

        void Awake()
        {
            if (_type == ModeGuideType.kChallenge)
            {
                gameObject.SetActive(Hub.user._selected_hero._is_opened_challenge_mode);
            }

            Hub.game_world.AddGuideObject(_type, gameObject);
        }
    }
}
