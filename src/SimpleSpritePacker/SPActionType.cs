/*
 * Names the two sprite list actions, add and remove, where Sprite_Add is 0 and the default.
 */
using UnityEngine;

namespace SimpleSpritePacker
{
    [System.Serializable]
    public enum SPActionType{ Sprite_Add, Sprite_Remove }

}
