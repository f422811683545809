/*
 * Holds the parsed description of an animation event. AnimationEventData groups effect, package
 * and collision-event entries, each with a _frame time that AnimationEvent compares against
 * elapsed seconds. Most types are plain field holders filled by their constructors. CollisionData
 * adds behaviour: it keeps a box relative to an anchor and, once SetBaseInfo supplies placement,
 * turns it into a world Rect.
 */
using UnityEngine;
using System.Collections.Generic;
    
namespace TorsaLio
{
    /// <summary>
    /// Describes one effect to spawn. AnimationEvent passes the whole entry, with its own
    /// placement, to the effect object. The constructor copies each argument into the same-named
    /// field.
    /// </summary>
    public class EffectData
    {
        public string _name;
        public int _bone_index;
        public bool _attach;
        public Vector2 _position;
        public Vector3 _rotate;
        public Vector2 _scale;
        public float _rand_width;
        public float _rand_height;
        public Vector3 _rand_rotate;
        public float _scale_min;
        public float _scale_max;
		public float _depth;
        public float _frame;
        public float _duration;
        public bool _draw_stay;

        public bool _linked_flag;
        public string _linked_file;
        public string _linked_data;

        public bool _start_flag;
        public bool _process_flag;
        public bool _end_flag;
        public string _start_name;
        public string _process_name;
        public string _end_name;

        public EffectData(string name, int bone_index, bool attach, Vector2 position, Vector3 rotate, Vector2 scale, 
            float rand_width, float rand_height, Vector3 rand_rotate, 
            float scale_min, float scale_max, float depth, float frame, float duration, bool draw_stay,
            bool linked_flag, string linked_file, string linked_data,
            bool start_flag, bool process_flag, bool end_flag,
            string start_name, string process_name, string end_name)
        {
            _name = name;
            _bone_index = bone_index;
            _attach = attach;
            _position = position;
            _rotate = rotate;
            _scale = scale;
            _rand_width = rand_width;
            _rand_height = rand_height;
            _rand_rotate = rand_rotate;
            _scale_min = scale_min;
            _scale_max = scale_max;
            _depth = depth;
            _frame = frame;
            _duration = duration;
            _draw_stay = draw_stay;
            _linked_flag = linked_flag;
            _linked_file = linked_file;
            _linked_data = linked_data;
            _start_flag = start_flag;
            _process_flag = process_flag;
            _end_flag = end_flag;
            _start_name = start_name;
            _process_name = process_name;
            _end_name = end_name;
        }
    }

    /// <summary>
    /// One nested event entry. AnimationEvent adds _position to the parent's position (x mirrored
    /// by facing, both axes scaled), adds _depth to z and multiplies _scale into the package scale.
    /// A _bone_index of 0 keeps the parent position; other values anchor to that bone.
    /// </summary>
    public class PackageData
    {
        public string _file_name;
        public string _data_name;
        public int _bone_index;
        public float _frame;
        public float _depth;
        public Vector2 _position;
        public Vector2 _scale;
        public PackageData(string file_name, string data_name, int bone_index, float frame, float depth, Vector2 position, Vector2 scale)
        {
            _file_name = file_name;
            _data_name = data_name;
            _bone_index = bone_index;
            _frame = frame;
            _depth = depth;
            _position = position;
            _scale = scale;
        }
    }

    /// <summary>
    /// A box relative to an anchor: center (_cx, _cy) and size (_dx, _dy), in unscaled units.
    /// </summary>
    public class CollisionData
    {
        SpreadType _type;
        int _bone;
        float _cx;
        float _cy;
        float _dx;
        float _dy;

        /// <summary>
        /// Half sizes, computed once in the constructor and reused by both GetRect overloads.
        /// </summary>
        float _hdx;
        float _hdy;

        float _dir;
        float _scale;
        float _scale_x;
        float _scale_y;
        Vector2 _position;

        /// <summary>
        /// Leaves every field zero, including the scale factors, so GetRect returns a zero-size box
        /// at the anchor.
        /// </summary>
        public CollisionData()
        {
        }

        public CollisionData(SpreadType type, int bone, float cx, float cy, float dx, float dy)
        {
            _type = type;
            _bone = bone;
            _cx = cx;
            _cy = cy;
            _dx = dx;
            _dy = dy;
            _hdx = _dx / 2.0f;
            _hdy = _dy / 2.0f;
            // Neutral placement until SetBaseInfo is called.
            _dir = 1.0f;
            _scale = 1.0f;
            _scale_x = 1.0f;
            _scale_y = 1.0f;
        }
        public SpreadType type { get { return _type; } }
        public float dir { get { return _dir; } set { _dir = value; } }
        public float scale { set { _scale = value; } }
        public Vector2 position { set { _position = value; } }
        public int bone { get { return _bone; } }

        /// <summary>
        /// center and size apply only _scale. They ignore facing, position and the per-axis scales.
        /// </summary>
        public Vector2 center { get { return new Vector2 (_cx * _scale, _cy * _scale); } }
        public Vector2 size { get { return new Vector2(_dx * _scale, _dy * _scale); } }

        /// <summary>
        /// AnimationEvent calls this just before reporting the event. The values persist, so a
        /// later GetRect uses the most recent placement.
        /// </summary>
        public void SetBaseInfo(Vector2 position, float dir, float scale, float scale_x, float scale_y)
        {
            _position = position;
            _dir = dir;
            _scale = scale;
            _scale_x = scale_x;
            _scale_y = scale_y;
        }

        /// <summary>
        /// Returns a world Rect anchored at the entity's bone when the entity and bone exist,
        /// otherwise at the stored position.
        /// </summary>
        public UnityEngine.Rect GetRect(int entity_id)
        {
            Vector2 event_pos = _position;
            BaseEntity entity = Hub.game_world.FindEntity(entity_id);
            //获取骨骼相对象在世界中的位置
            if (entity != null && entity.bone_trans_array[_bone] != null)
            {
                Transform trans = entity.bone_trans_array[_bone];
                event_pos = trans.position;
            }
            // The center offset is mirrored by _dir and scaled by _scale only, while the extents
            // also use the per-axis scales. For example, cx 2, cy 1, dx 4, dy 2, scale 1.5, dir
            // -1, scale_x 2, scale_y 1 and anchor (10,0) give center (7,1.5) and Rect(1, 0, 12,
            // 3).
            float cx = _cx * _scale * _dir + event_pos.x;
            float cy = _cy * _scale + event_pos.y;

            float left = cx - _hdx * _scale * _scale_x;
            float top = cy - _hdy * _scale * _scale_y;
            return new Rect(left, top, _dx * _scale * _scale_x, _dy * _scale * _scale_y);
        }
        /// <summary>
        /// Uses the same arithmetic with the given anchor and facing instead of the stored ones,
        /// while the stored scale factors still apply. The default dir of 1 leaves the box
        /// unmirrored.
        /// </summary>
        public UnityEngine.Rect GetRect(Vector2 position, float dir = 1.0f)
        {
            Vector2 event_pos = position;
            float cx = _cx * _scale * dir + event_pos.x;
            float cy = _cy * _scale + event_pos.y;

            float left = cx - _hdx * _scale * _scale_x;
            float top = cy - _hdy * _scale * _scale_y;
            return new Rect(left, top, _dx * _scale * _scale_x, _dy * _scale * _scale_y);
        }

    }
    /// <summary>
    /// One timed callback entry. AnimationEvent passes it to the manager's _on_event once its
    /// _frame has passed.
    /// </summary>
    public class EventData
    {
        public AnimationEventKind _event_kind;
        public float _frame;
        public int _spread;
        public int _index;
        public string _string;
        public int _bone_index;
        public Vector2 _position;
        public float _rect_width;
        public float _rect_height;
        public int _condition_change;
        public float _distance;
        public float _height;

        public CollisionData _collision;

        public EventData(AnimationEventKind event_kind, float frame, int spread, int index, string str, int bone_index, Vector2 position, 
            float rect_width, float rect_height, int condition_change, float distance, float height)
        {
            _event_kind = event_kind;
            _frame = frame;
            _spread = spread;
            _index = index;
            _string = str;
            _bone_index = bone_index;
            _position = position;
            _rect_width = rect_width;
            _rect_height = rect_height;
            _condition_change = condition_change;
            _distance = distance;
            _height = height;

            // Builds the box once, using the spread as SpreadType, the position as center and the
            // rect dimensions as size. This one instance is shared by every AnimationEvent that
            // plays this data.
            _collision = new CollisionData((SpreadType)_spread, _bone_index, _position.x, _position.y, _rect_width, _rect_height);
        }
    }

    //새로운 자료구조
    public class AnimationEventData
    {
        public string _animation_event_name;
        public List<EffectData> _effect_data_list;
        public List<PackageData> _package_data_list;
        public List<EventData> _event_data_list;
        /// <summary>
        /// Leaves the three lists null. All of them must be assigned before AnimationEvent.Proc
        /// runs, because it reads each Count.
        /// </summary>
        public AnimationEventData()
        {
        }
    }
}
