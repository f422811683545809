/*
 * Registers a named scroll rectangle, centred on this object, with the game world.
 */
using UnityEngine;

namespace TorsaLio
{
    public class ScrollArea : MonoBehaviour
    {
		public Vector2 _size;
        public Color _color = Color.red;

        void Awake()
        {
            Vector2 pos = transform.position;

            // _size is a half-extent, so position (5,3) with size (2,1) gives x from 3 to 7 and y
            // from 2 to 4.
            Rect rect = new Rect(pos.x - _size.x, pos.y - _size.y, _size.x * 2, _size.y * 2);
            
            Hub.game_world.AddScrollArea(name, rect);
        }
    }
}
