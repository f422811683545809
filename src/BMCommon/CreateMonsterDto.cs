/*
 * A plain data holder with public fields and no logic; each field starts at its type's default.
 */
using UnityEngine;

namespace BMCommon
{
    public class CreateMonsterDto
    {
        public int _entity_id;
        public int _monster_idx;
        public Vector2 _position;
        public bool _is_right;
    }
}
