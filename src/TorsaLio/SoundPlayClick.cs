/*
 * Plays the assigned clip through SoundManager's UI category when the object is clicked, but only
 * while the option's effects switch is on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TorsaLio
{
    public class SoundPlayClick : MonoBehaviour, IPointerClickHandler
    {
        [Header("UI Sound")]
        [SerializeField] AudioClip _sound = null;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (GameOptionManager.instance._option_data._sound_fx_on == true)
            {
                PlaySound();
            }
        }
        
        private void PlaySound()
        {
            if (_sound != null)
            {
                // Only the clip's name is passed, so the manager looks it up in the UI cache by
                // that name.
                SoundManager.instance.PlaySound(Define.kSoundCategoryUI, _sound.name);
            }
        }
    }
}
