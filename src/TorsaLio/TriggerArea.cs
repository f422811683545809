/*
 * Registers each direct child, but not deeper descendants, with the game world under the child's
 * name.
 */
using UnityEngine;

namespace TorsaLio
{
    public class TriggerArea : MonoBehaviour
    {
        void Awake()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject t = transform.GetChild(i).gameObject;

                Hub.game_world.AddTriggerObject(t.name, t);
            }
        }
    }
}
