/*
 * Lets an animation event advance the prolog: OnEvent_NextScene forwards to the assigned
 * PrologScene.
 */
using UnityEngine;

namespace TorsaLio
{
    public class PrologAniEvent : MonoBehaviour
    {
        public PrologScene _prolog_scene;

        public void OnEvent_NextScene()
        {
            _prolog_scene.NextScene();
        }
    }
}
