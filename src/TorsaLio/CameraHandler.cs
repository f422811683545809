/*
 * Drives the main camera from Update: each frame it first applies any active shake, then zooms and
 * moves the camera toward a focus target inside map bounds, then writes Time.timeScale from the
 * slow-motion and pause state. Zoom is the camera's z position. After any change to z or field of
 * view, ResetZoom recomputes the visible world rectangle at z = 0, which the bounds clamping
 * relies on. A shake either rewrites the camera's worldToCameraMatrix or its local transform, and
 * ends by resetting that matrix. Screen effects go to a post-processing component and to a
 * FadeInOut on the camera's first child, both found by InitCamera at Start.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;



namespace TorsaLio
{
    public class CameraHandler : MonoBehaviour
    {

        /// <summary>
        /// Vertical lead added above a followed object. InitCamera and every zoom step overwrite it
        /// from the camera z, so an inspector value only lasts until Start.
        /// </summary>
        public float _height = 1.5f;
        /// <summary>
        /// Scales how much a followed object's height above the map bottom pushes the focus further
        /// up; SetZoomInfo replaces it.
        /// </summary>
        public float _weight = 0.2f;

        private const float kDefaultMoveSpeed = 0.2f;
        private const float kRevisionHeight = 1.5f;

        private const float kWeightValue = 0.2f;

        private const float kZoomMinSize = 0f;
        private const float kZoomStandSize = -50f;
        private const float kZoomMaxSize = -67.5f;
        private const float kZoomSpeed = 1.5f;

        public enum CameraFocusType
        {
            kNone,
            kPoint,
            kObj
        };

        public enum ShakeType
        {
            kCameraMatrix,
            kLocalPosition
        };

        public enum ShakeKind
        {
            kCount,
            kTime
        };

        public enum ShakeDir
        {
            kVerticality,
            kHorizontal,
            kBoth
        };

        public enum CameraShakeEvent
        {
            kVeritcalHighLong,
            kVerticalHighNormal,
            kVerticalHighShort,
            kVerticalMiddle,
            kVerticalLow,
            kVerticalTime
        };

        public enum CameraZoomEvent
        {
            kFastZoomInOut,
            kSlowZoomInOut
        };
        // **************************************
        ShakeType _shake_type;
        /// <summary>
        /// StartShake copies this into the running cycle count; PlayShake and StartCountShake
        /// overwrite it first.
        /// </summary>
        [SerializeField] int _number_of_shakes = 2;
        [SerializeField] Vector3 _shake_amount = Vector3.one;
        [SerializeField]
        float _time_of_shakes;
        [SerializeField] Vector3 _rotation_amount = Vector3.zero;
        /// <summary>
        /// Starting amplitude multiplier: StartShake copies it into _shake_distance, which then
        /// decays each cycle. With the default 0.1 and shake_amount.y of 4, the vertical offset
        /// peaks at 0.4 units.
        /// </summary>
        [SerializeField] float _distance = 0.1f;
        /// <summary>
        /// Radians of phase per second; at 50 a full 2π cycle takes about 0.126 s.
        /// </summary>
        [SerializeField] float _shake_speed = 50f;
        /// <summary>
        /// Fraction of amplitude removed after each cycle, clamped to 0..1; at 0.2 an amplitude of
        /// 0.1 becomes 0.08, then 0.064.
        /// </summary>
        [SerializeField] float _decay = 0.2f;
        /// <summary>
        /// When true, StartShake freezes the current Time.timeScale into _scale, so a shake started
        /// at time scale 0.25 runs at a quarter of its amplitude for its whole run.
        /// </summary>
        [SerializeField] bool _multiply_by_timescale = true;
        
        /// <summary>
        /// Per-axis signs of ±1 chosen at random by StartShake.
        /// </summary>
        float _mod1;
        float _mod2;
        float _mod3;
        ShakeKind _shake_kind;

        Vector3 _shake_position;
        Quaternion _shake_rotation;

        /// <summary>
        /// Time constant of the focus follow: FocusUpdate closes dt / this of the remaining gap
        /// each frame, and resets it to kDefaultMoveSpeed on arrival.
        /// </summary>
        float _camera_move_speed = kDefaultMoveSpeed;
        float _camera_zoom_speed = kDefaultMoveSpeed * 2;

        /// <summary>
        /// Zoom sizes are camera z positions; the more negative the value, the farther the camera
        /// sits from the z = 0 plane.
        /// </summary>
        public float _stand_size = -50;
        public float _max_size = -67.5f;
        /// <summary>
        /// Resting z target that FocusUpdate returns to after a zoom event.
        /// </summary>
        float _camera_size = -50;

        public float _look_focus_x = 2.0f;

        public float _town_direction_y = 8.75f;

        enum CameraScrollMode
        {
            kDirection,
            kGame
        };
        
        CameraScrollMode _scroll_mode = CameraScrollMode.kGame;

        public CPostProcessing _post_processing;

        public Camera _view_camera;
        Camera _cam;
        Camera _ui_camera;
        Transform _cached_transform;

        Vector3 _cam_offset;
        Quaternion _cam_rot;

        int _current_shakes;
        float _shake_distance;
        float _rotation_strength;
        /// <summary>
        /// Remaining seconds of a time-based shake; zero means none is running.
        /// </summary>
        float _shakes_time;
        float _start_time;
        float _scale;

        Vector3 _start_l;
        Quaternion _start_r;

        const float MIN_SHAKE_VALUE = 0.001f;
        const float MIN_ROTATION_VALUE = 0.001f;

        // -----------------------------
        // cam 최소 크기
        public float _min_size = 0;  // camera size 

        /// <summary>
        /// While true, FocusUpdate eases camera z toward its target each frame; it clears once z is
        /// within 0.01 of the target.
        /// </summary>
        bool _zoom_flag = false; // 줌 플레그
        public float _zoom_timer = 1.0f;
        /// <summary>
        /// Seconds left to hold _zoom_event_size before returning to _camera_size.
        /// </summary>
        float _zoom_event_timer = 0.0f;
        public float _zoom_size = -50.0f;
        float _zoom_event_size = 0.0f;
        public float _zoom_speed = 1.5f;
        public GameObject _obj;

        // 마을 보스 컷씬
        bool _is_town_direction = false;

        //  -------------------------------
        CameraFocusType _focus_type = CameraFocusType.kNone;
        /// <summary>
        /// Point the camera eases toward; for kObj it is recomputed every frame from the followed
        /// object.
        /// </summary>
        float _focus_x;
        float _focus_y ;
        /// <summary>
        /// Bounds for the camera's current position, applied each frame before any easing.
        /// </summary>
        float _all_zone_sx;
        float _all_zone_sy;
        float _all_zone_ex;
        float _all_zone_ey;
        /// <summary>
        /// Bounds for the focus target; AddMapZone only widens them.
        /// </summary>
        float _map_start_x;
        float _map_start_y;
        float _map_end_x;
        float _map_end_y;

        /// <summary>
        /// World size of what the camera sees on the z = 0 plane, filled by ResetZoom.
        /// </summary>
        float _view_width;
        float _view_height;
        float _view_half_width;
        float _view_half_height;

        GameObject _fade_obj;
        FadeInOut _fade_inout;

        /// <summary>
        /// Slow-motion shift state: elapsed and total time, start and end time scales, and
        /// _shift_ok, which is false while a shift runs.
        /// </summary>
        float _current_shift_time;
        float _shift_time;
        float _time_scale_start;
        float _time_scale_end;
        float _time_scale_current;
        bool _shift_ok;

        /// <summary>
        /// Speed multiplier from MakeTimeScale, applied on top of slow motion and pause.
        /// </summary>
        float _make_time_scale = 1.0f;


        public ShakeType shake_type
        {
            get { return _shake_type; }
            set { _shake_type = value; }
        }
        public int number_of_shakes { get { return _number_of_shakes; } set { _number_of_shakes = value; } }
        public Vector3 shake_amount { get { return _shake_amount; } set { _shake_amount = value; } }
        public Vector3 rotation_amount { get { return _rotation_amount; } set { _rotation_amount = value; } }
        public float distance { get { return _distance; } set { _distance = value; } }
        public float shake_speed { get { return _shake_speed; } set { _shake_speed = value; } }
        public float decay { get { return _decay; } set { _decay = value; } }
        public bool multiply_by_timescale { get { return _multiply_by_timescale; } set { _multiply_by_timescale = value; } }

        // **************************************

        const int kDefaultZoomSize = -50;

        /// <summary>
        /// Degrees of x tilt given to the camera's parent by RotationViewCamera at a full
        /// widescreen setting.
        /// </summary>
        float _rotation_view_camera_x = 1f;



        // 월드 전체 사이즈
        public float all_zone_sx { get { return _all_zone_sx; } }
        public float all_zone_ex { get { return _all_zone_ex; } }
        public float all_zone_sy { get { return _all_zone_sy; } }
        public float all_zone_ey { get { return _all_zone_ey; } }

        // Use this for initialization
        void Start()
        {
            InitCamera();
        }

        // Update is called once per frame
        void Update()
        {
            // UpdateSlowMotion runs last, so a time-scale change reaches Time.deltaTime only from
            // the next frame onward.
            DoShakeInternal();

            FocusUpdate();

            UpdateSlowMotion();
        }

        void InitCamera()
        {
            // Requires a camera tagged MainCamera. _view_camera, _cam and _cached_transform all
            // refer to it, so any inspector value for _view_camera is replaced.
            _view_camera = Camera.main;

            _cam = _view_camera;
            _cached_transform = _cam.transform;

            // The UI camera is optional and stays null when no object of that name exists.
            GameObject ui_camera = GameObject.Find("UI Camera");

            if (ui_camera != null )
                _ui_camera = ui_camera.GetComponent<Camera>();

            _shake_kind = ShakeKind.kCount;
            _shakes_time = 0.0f;
            _current_shakes = 0;
            _zoom_flag = false;

            // Must run after _cam is set, since ResetZoom measures the view from it.
            ResetZoom();

            // The lead grows with distance: z = -50 gives (50 - 50) * 0.05 + 1.5 = 1.5, and z =
            // -67.5 gives 17.5 * 0.05 + 1.5 = 2.375.
            _height = (-_cached_transform.position.z - 50) * 0.05f + kRevisionHeight;

            InitSlowMotion();

            // GetChild throws when the camera has no children. FadeIn, FadeOut and ScreenEffect
            // all use the component found here.
            _fade_obj = _cached_transform.GetChild(0).gameObject;
            _fade_inout = _fade_obj.GetComponent<FadeInOut>() as FadeInOut;
        }

        /// <summary>
        /// Sets the zoom range and the resting target without moving the camera. FocusUpdate only
        /// applies _camera_size while _zoom_flag is set, so the new target takes effect at the next
        /// zoom.
        /// </summary>
        public void SetZoomInfo(float stand, float max, float weight)
        {
            _min_size = 0;  // 줌 아웃 
            _stand_size = stand;
            _max_size = max;    // 줌 인
            _weight = weight;
            _camera_size = _stand_size;
        }

        /// <summary>
        /// 캐릭터 욺직일수있는 영역
        /// </summary>
        public void SetAllZoneSize(float sx, float sy, float ex, float ey)
        {
            // 캐릭터가 이동할수 있는 최대 영역 설정
            _all_zone_sx = sx;
            _all_zone_sy = sy;
            _all_zone_ex = ex;
            _all_zone_ey = ey;
        }

        public void SetMapZone(float map_start_x, float map_start_y, float map_end_x, float map_end_y)
        {
            _map_start_x = map_start_x;
            _map_start_y = map_start_y;
            _map_end_x = map_end_x;
            _map_end_y = map_end_y;
        }

        /// <summary>
        /// Moves each edge only outward, giving the bounding box of both rectangles; for example,
        /// (0,0)-(10,5) plus (8,-2)-(20,3) gives (0,-2)-(20,5).
        /// </summary>
        public void AddMapZone(float map_start_x, float map_start_y, float map_end_x, float map_end_y)
        {
            if (_map_start_x > map_start_x)
                _map_start_x = map_start_x;
            if (_map_start_y > map_start_y)
                _map_start_y = map_start_y;

            if (_map_end_x < map_end_x)
                _map_end_x = map_end_x;
            if (_map_end_y < map_end_y)
                _map_end_y = map_end_y;
        }

        /// <summary>
        /// Projects the viewport corners onto the plane z = 0, using distance -z because the camera
        /// sits at negative z, and stores the visible width, height and their halves. It must rerun
        /// after any change of camera z or field of view; FocusUpdate and RotationViewCamera do so.
        /// </summary>
        public void ResetZoom()
        {
            Vector3 view_min = _cam.ViewportToWorldPoint(new Vector3(0, 0, -_cam.transform.position.z));
            Vector3 view_max = _cam.ViewportToWorldPoint(new Vector3(1, 1, -_cam.transform.position.z));

            _view_width = view_max.x - view_min.x;
            _view_height = view_max.y - view_min.y;
            _view_half_width = _view_width * 0.5f;
            _view_half_height = _view_height * 0.5f;
        }

        /// <summary>
        /// type is cast to CameraShakeEvent. A value outside the enum matches no case and restarts
        /// the shake with the previous settings. Every preset zeroes rotation and x/z amounts, so
        /// these shakes move only vertically, and time is used only by kVerticalTime.
        /// </summary>
        public void PlayShake(int type, float time = 0.0f)
        {
            _shake_kind = ShakeKind.kCount;
            rotation_amount = Vector3.zero;

            switch ((CameraShakeEvent)type)
            {
                case CameraShakeEvent.kVeritcalHighLong:
                    number_of_shakes = 4;
                    shake_amount = new Vector3(0, 4, 0);
                    shake_speed = 50;
                    decay = 0.2f;   // 자동 종료까지 걸리는 시간 체크
                    break;

                case CameraShakeEvent.kVerticalHighNormal:
                    number_of_shakes = 2;
                    shake_amount = new Vector3(0, 4, 0);
                    shake_speed = 50;
                    decay = 0.2f;

                    break;

                case CameraShakeEvent.kVerticalHighShort:
                    number_of_shakes = 2;
                    shake_amount = new Vector3(0, 4, 0);
                    shake_speed = 50;
                    decay = 0.1f;   // 자동 종료까지 걸리는 시간 체크

                    break;

                case CameraShakeEvent.kVerticalMiddle:
                    number_of_shakes = 2;
                    shake_amount = new Vector3(0, 2, 0);
                    shake_speed = 50;
                    decay = 0.2f;
                    break;

                case CameraShakeEvent.kVerticalLow:
                    number_of_shakes = 1;
                    shake_amount = new Vector3(0, 1, 0);
                    shake_speed = 50;
                    decay = 0.1f;   // 자동 종료까지 걸리는 시간 체크
                    break;

                // The only preset that runs by time: time seconds at a small amplitude with no
                // decay between cycles.
                case CameraShakeEvent.kVerticalTime:
                    _shake_kind = ShakeKind.kTime;
                    _shakes_time = time;
                    shake_amount = new Vector3(0, 0.5f, 0);
                    shake_speed = 50;
                    decay = 0.0f;   // 자동 종료까지 걸리는 시간 체크
                    break;

            }
            StartShake();
        }

        public void StartTimeShake(float time)
        {
            _shake_kind = ShakeKind.kTime;
            _shakes_time = time;
            StartShake();
        }

        public void StartCountShake(int count)
        {
            _shake_kind = ShakeKind.kCount;
            number_of_shakes = count;
            StartShake();
        }

        /// <summary>
        /// Resets the per-shake state and starts at once, replacing any shake in progress; callers
        /// set the kind and amounts before calling it.
        /// </summary>
        public void StartShake()
        {
            Vector3 flag = UnityEngine.Random.insideUnitSphere;

            // insideUnitSphere components range over -1..1, so each sign is +1 only when its
            // component exceeds 0.5.
            _mod1 = flag.x > 0.5f ? 1 : -1;
            _mod2 = flag.y > 0.5f ? 1 : -1;
            _mod3 = flag.z > 0.5f ? 1 : -1;

            _cam_offset = Vector3.zero;
            _cam_rot = Quaternion.Euler(Vector3.zero);

            _current_shakes = number_of_shakes;
            _shake_distance = distance;
            _rotation_strength = 1;
            _start_time = Time.time;
            _scale = multiply_by_timescale ? Time.timeScale : 1;

            // Base offset and rotation the shake oscillates around: zero and identity here.
            _start_l = Vector2.zero;
            _start_r = Quaternion.identity;
        }

        /// <summary>
        /// camera zoom
        /// </summary>
        public void ZoomCamera(float size)
        {
            // Eases camera z toward size at kZoomSpeed. FocusUpdate clamps the target to
            // _max_size.._min_size, so with the defaults -80 becomes -67.5.
            _zoom_flag = true;

            _camera_size = size;
            _camera_zoom_speed = kZoomSpeed;
        }

        /// <summary>
        /// Maps a CameraZoomEvent to the float overload with speed 0.1 for fast or 0.5 for slow;
        /// other values do nothing. Note that the overload takes timer before size.
        /// </summary>
        public void SetZoomEvent(int type, float size, float timer)
        {
            switch ((CameraZoomEvent)type)
            {
                case CameraZoomEvent.kFastZoomInOut:
                    SetZoomEvent(timer, size, 0.1f);
                    break;

                case CameraZoomEvent.kSlowZoomInOut:
                    SetZoomEvent(timer, size, 0.5f);
                    break;
            }
        }

        /// <summary>
        /// Holds size as the z target for timer seconds, after which FocusUpdate eases back to
        /// _camera_size at kZoomSpeed. A smaller speed zooms faster, since each frame covers dt /
        /// speed of the gap.
        /// </summary>
        public void SetZoomEvent(float timer, float size, float speed)
        {
            _zoom_event_timer = timer;
            _zoom_event_size = size;

            _camera_zoom_speed = speed;
            _zoom_flag = true;
        }

        public void ZoomSpeed(float speed)
        {
            _camera_zoom_speed = speed;
        }

        // --------------------
        // 카메라가 초점을 맞출 객체
        public void FocusObject(GameObject obj)
        {
            // The object must stay non-null while focused, because FocusUpdate reads its transform
            // every frame.
            _focus_type = CameraFocusType.kObj;
            _obj = obj;
        }

        // 카메라가 특정 위치로 이동
        public void FocusPoint(float x, float y)
        {
            _focus_type = CameraFocusType.kPoint;
            _focus_x = x;
            _focus_y = y;
        }

        // 스폰된 위치로 이동
        public void FocusSpawn(string spawn)
        {
            _focus_type = CameraFocusType.kPoint;
            // Looks up the named spawn through the game world; the camera then eases there as with
            // FocusPoint.
            Vector2 sp = Hub.game_world.GetSpawnPoint(spawn);
            _focus_x = sp.x;
            _focus_y = sp.y;
        }

        /// <summary>
        /// Places x and y at once with z = _camera_size, then runs FocusUpdate immediately so
        /// bounds clamping applies this frame. The focus type is unchanged, so with kObj the target
        /// is recomputed from the object.
        /// </summary>
        public void FocusDirect(float x, float y)
        {
            _focus_x = x;
            _focus_y = y;

            _cached_transform.position = new UnityEngine.Vector3(x, y, _camera_size);
            FocusUpdate();

        }

        public void FocusMoveSpeed(float speed)
        {
            _camera_move_speed = speed;
        }

        public void FocusNone()
        {
            _focus_type = CameraFocusType.kNone;
        }

        /// <summary>
        /// Per frame: count down a zoom event, ease z toward the zoom target, compute the target
        /// for a followed object, clamp that target to the map zone, clamp the current position to
        /// the all-zone, ease x and y toward the target, and write the position.
        /// </summary>
        void FocusUpdate()
        {
            float delta_time = Time.deltaTime;
            // Fraction of the gap closed this frame: at 60 fps and the default 0.2, 0.0167 / 0.2 ≈
            // 0.083. Mathf.Lerp clamps it to 1, so a speed shorter than one frame snaps.
            float weight = (delta_time / _camera_move_speed);
            float camera_pos_z = _camera_size;

            // 줌 처리
            if (_zoom_event_timer > 0.0f)
            {
                camera_pos_z = _zoom_event_size;
                _zoom_event_timer -= delta_time;

                // The return zoom uses kZoomSpeed, overriding the speed SetZoomEvent set.
                // _zoom_flag is raised again because it may have cleared once z reached the event
                // size.
                if (_zoom_event_timer <= 0.0f)
                {
                    camera_pos_z = _camera_size;
                    _camera_zoom_speed = kZoomSpeed;
                    _zoom_flag = true; // 줌 시작                        
                }
            }

            // 줌 작업
            if (_zoom_flag == true)
            {
                // Camera Zoom value Clamp
                camera_pos_z = Mathf.Clamp(camera_pos_z, _max_size, _min_size);

                // Exponential ease: with speed 1.5, each 60 fps frame closes about 1.1% of the
                // gap.
                float zoom_delta_time = delta_time / _camera_zoom_speed;
                float camera_pos = _cached_transform.position.z;

                camera_pos = Mathf.Lerp(camera_pos, camera_pos_z, zoom_delta_time);
                _cached_transform.position = new Vector3(_cached_transform.position.x, _cached_transform.position.y, camera_pos);
                // Visible size changes with z, so the half extents used for clamping below are
                // refreshed first.
                ResetZoom();

                _height = (-_cached_transform.position.z - 50) * 0.05f + kRevisionHeight;

                if (Mathf.Abs(_cached_transform.position.z - camera_pos_z) < 0.01f)
                {
                    _zoom_flag = false; // 줌 종료
                }
            }

            float cx = _cached_transform.position.x;
            float cy = _cached_transform.position.y;

            float sx = _map_start_x;
            float ex = _map_end_x;
            float sy = _map_start_y;
            float ey = _map_end_y;

            // 클램프 하기 전에 카메라 위치 보정
            if (_focus_type == CameraFocusType.kObj)
            {
                Vector2 camera_pos = new Vector2(cx, cy); ;
                Vector2 caracter_pos = new Vector2(_obj.transform.position.x, _obj.transform.position.y); ;

                Vector2 pos = caracter_pos - camera_pos;

                float wx = Mathf.Abs(pos.x);
                float wy = Mathf.Abs(pos.y);

                // Horizontal dead zone of 1.5 units: camera x stays put while the object is inside
                // it, and otherwise trails the object by that distance. For example, camera x 10
                // and object x 13 give pos.x = 3, so focus x = 13 - 1.5 = 11.5.
                float check = 1.5f;
                _focus_x = cx;

                if (wx > check)
                    _focus_x = caracter_pos.x - check * (pos.x < 0 ? -1 : 1);

                _focus_y = _obj.transform.position.y;

                // Vertical lead: object y 4, map bottom 0, _height 1.5 and _weight 0.2 give 4 +
                // 1.5 + 4 * 0.2 = 6.3.
                float value = (_height + (_focus_y - sy) * _weight);

                _focus_y += value;
            }

            // 포커스 영역이 잡힌 곳이 카메라 최대 허용 범위를 넘어가면 - 맵 영역을 벗어나지 않게
            // 보정 받은 캐릭터의 위치에 카메라를 옮겨 놓는다.
            if (_focus_x - _view_half_width < sx)
                _focus_x = sx + _view_half_width;
            else if (_focus_x + _view_half_width > ex)
                _focus_x = ex - _view_half_width;

            // Both axes keep the view inside the map zone by shifting the target's center. If the
            // zone is smaller than the view, the lower-edge test wins and the view overhangs the
            // far edge.
            if (_focus_y - _view_half_height < sy)
                _focus_y = sy + _view_half_height;
            else if (_focus_y + _view_half_height > ey)
                _focus_y = ey - _view_half_height;

            // 카메라가 지나갈수 있는 영역 - 지형을 벗어나지 않게
            if (cx - _view_half_width < _all_zone_sx)
                cx = _all_zone_sx + _view_half_width;
            else if (cx + _view_half_width > _all_zone_ex)
                cx = _all_zone_ex - _view_half_width;

            // The current position is clamped before easing, so a camera outside the all-zone
            // snaps to its edge at once, even with kNone focus.
            if (cy - _view_half_height < _all_zone_sy)
                cy = _all_zone_sy + _view_half_height;
            else if (cy + _view_half_height > _all_zone_ey)
                cy = _all_zone_ey - _view_half_height;

            if (_focus_type != CameraFocusType.kNone)
            {
                cx = Mathf.Lerp(cx, _focus_x, weight);
                cy = Mathf.Lerp(cy, _focus_y, weight);

                // Arrival within 0.1 units restores the default follow speed, so a FocusMoveSpeed
                // setting lasts for one trip.
                if (Vector2.Distance(new Vector2(cx, cy), new Vector2(_focus_x, _focus_y)) < 0.1f)
                {
                    _camera_move_speed = kDefaultMoveSpeed;
                }
            }

            // 마을 이동일 경우 - 값을 유니티 에디터에서 조정 - 바닥으로 추락 되는 문제 발생 따라서 임시방편
            if (_is_town_direction == true)
            {
                // Replaces the eased y every frame while town mode is on, holding the camera at a
                // fixed height.
                cy = _town_direction_y;
            }

            // z is read back from the transform, keeping the zoom applied above.
            Vector3 pos3 = new Vector3(cx, cy, _cam.transform.position.z);
            _cached_transform.position = pos3;
        }

        /// <summary>
        /// Returns early when no shake is active or when a nonzero amount has decayed to its 0.001
        /// floor. Otherwise it builds an offset and rotation from the sin and cos of the phase and
        /// applies them according to _shake_type.
        /// </summary>
        void DoShakeInternal()
        {
            if (_shake_kind == ShakeKind.kCount)
            {
                if (_current_shakes <= 0)
                    return;
            }
            else if (_shake_kind == ShakeKind.kTime) if (_shakes_time == 0) return;

            if (Mathf.Abs(rotation_amount.sqrMagnitude) > ((1e-05)) && _rotation_strength <= MIN_ROTATION_VALUE)
                return;

            if (Mathf.Abs(shake_amount.sqrMagnitude) > ((1e-05)) && Mathf.Abs(distance) > ((1e-05)) && _shake_distance <= MIN_SHAKE_VALUE)
                return;

            float t = ((Time.time - _start_time) * shake_speed);
            float sin_t = Mathf.Sin(t);
            float cos_t = Mathf.Cos(t);

            // x and z follow sin while y follows cos, so a vertical shake starts at its peak: at t
            // = 0 the y offset is _mod2 * shake_amount.y * _shake_distance * _scale.
            _shake_position = _start_l + new Vector3(_mod1 * sin_t * ((shake_amount.x * _shake_distance) * _scale), _mod2 * cos_t * ((shake_amount.y * _shake_distance) * _scale), _mod3 * sin_t * ((shake_amount.z * _shake_distance) * _scale));
            _shake_rotation = _start_r * Quaternion.Euler(_mod1 * cos_t * ((rotation_amount.x * _rotation_strength) * _scale), _mod2 * sin_t * ((rotation_amount.y * _rotation_strength) * _scale), _mod3 * cos_t * ((rotation_amount.z * _rotation_strength) * _scale));

            // The offset used is the negated shake position, and the rotation is renormalized
            // before use.
            _cam_offset = GetGeometricAvg();
            _cam_rot = GetAvgRotation();
            NormalizeQuaternion(ref _cam_rot);

            switch (_shake_type)
            {
                case ShakeType.kCameraMatrix:
                    // The z scale of -1 converts to the camera-space convention of
                    // worldToCameraMatrix, where the camera looks down -z. The matrix is rebuilt
                    // from the transform each shake frame and stays in force until
                    // ResetWorldToCameraMatrix.
                    Matrix4x4 timeWarpMatrix = Matrix4x4.TRS(_cam_offset, _cam_rot, new Vector3(1f, 1f, -1f));
                    _cam.worldToCameraMatrix = timeWarpMatrix * _cached_transform.worldToLocalMatrix;
                    break;
                case ShakeType.kLocalPosition:
                    _cached_transform.localPosition = _cam_offset;
                    _cached_transform.localRotation = _cam_rot;
                    break;
            }

            // A cycle completes when the phase passes 2π: the phase restarts, the amplitude
            // decays, and a count shake loses one cycle. Two cycles at speed 50 last about 0.25 s.
            if (t > ((Mathf.PI * 2f)))
            {
                _start_time = Time.time;
                _shake_distance *= 1 - Mathf.Clamp01(decay);
                _rotation_strength *= 1 - Mathf.Clamp01(decay);

                if (_shake_kind == ShakeKind.kCount)
                {
                    _current_shakes--;

                    if (_current_shakes == 0)
                        _cam.ResetWorldToCameraMatrix();
                }
            }

            // Counts down in scaled time and clears the matrix once the remaining time reaches
            // zero.
            if (_shake_kind == ShakeKind.kTime && _shakes_time > 0.0f)
            {
                _shakes_time -= Time.deltaTime;
                if (_shakes_time <= 0.0f)
                {
                    _shakes_time = 0.0f;
                    _cam.ResetWorldToCameraMatrix();
                }
            }
        }

        // call for stop shake
        public void CancelShake()
        {
            // Zeroing both counters makes the next DoShakeInternal return early whichever kind is
            // set, and the reset returns rendering to the transform's own view.
            _shakes_time = 0;
            _current_shakes = 0;
            _cam.ResetWorldToCameraMatrix();
        }

        /// <summary>
        /// Returns the negation of _shake_position, the sign used by both the matrix and the local
        /// offset.
        /// </summary>
        Vector3 GetGeometricAvg()
        {
            float x = 0, y = 0, z = 0;

            x = x - _shake_position.x;
            y = y - _shake_position.y;
            z = z - _shake_position.z;

            return new Vector3(x, y, z);
        }

        /// <summary>
        /// avg starts as the zero quaternion, so the Dot is 0 and the else branch stores the
        /// negated rotation, which describes the same orientation. It is then normalized, falling
        /// back to the raw rotation when its length is near zero.
        /// </summary>
        Quaternion GetAvgRotation()
        {
            Quaternion avg = new Quaternion(0, 0, 0, 0);

            if (Quaternion.Dot(_shake_rotation, avg) > 0)
            {
                avg.x += _shake_rotation.x;
                avg.y += _shake_rotation.y;
                avg.z += _shake_rotation.z;
                avg.w += _shake_rotation.w;
            }
            else
            {
                avg.x += (-_shake_rotation.x);
                avg.y += (-_shake_rotation.y);
                avg.z += (-_shake_rotation.z);
                avg.w += (-_shake_rotation.w);
            }

            float len = Mathf.Sqrt((avg.x * avg.x) + (avg.y * avg.y) + (avg.z * avg.z) + (avg.w * avg.w));

            if (len > 0.0001f)
            {
                avg.x /= len;
                avg.y /= len;
                avg.z /= len;
                avg.w /= len;
            }
            else
            {
                avg = _shake_rotation;
            }

            return (avg);
        }

        /// <summary>
        /// Scales q to unit length through its x, y, z, w indexer.
        /// </summary>
        void NormalizeQuaternion(ref Quaternion q)
        {
            float sum = 0;

            for (int i = 0; i < 4; ++i)
                sum += q[i] * q[i];

            float magnitude = 1.0f / Mathf.Sqrt(sum);

            for (int i = 0; i < 4; ++i)
                q[i] *= magnitude;
        }

        /// <summary>
        /// Sets the direction for the next shake; PlayShake replaces these with its own amounts.
        /// </summary>
        public void ShakeDirection(ShakeDir dir)
        {
            if (dir == ShakeDir.kVerticality)
                _shake_amount = new Vector3(0, 1, 0);
            else if (dir == ShakeDir.kHorizontal)
                _shake_amount = new Vector3(1, 0, 0);
            else if (dir == ShakeDir.kBoth)
                _shake_amount = new Vector3(1, 1, 0);
        }

        /// <summary>
        /// Rotation only affects shakes started through StartShake, StartTimeShake or
        /// StartCountShake, since PlayShake zeroes it.
        /// </summary>
        public void ShakeRotationStrength(float strength)
        {
            _rotation_amount = new Vector3(strength, strength, 0);
        }

        #region Camera Slow motion

        /// <summary>
        /// Sets a target scale of 0.25 and schedules InterpolateTimeScaleBack after 0.675 s. Invoke
        /// waits in scaled time, so at 0.25 that takes about 2.7 real seconds. Returns the delay.
        /// </summary>
        public float InterpolateTimeScale()
        {
            float shildback_time = 2.7f; // timeScalePropagationCoefficient의 결과에 따라 달라지는 시간
            float in_time = shildback_time * 0.25f; // 넘어오는데 걸리는 시간
            InterpolateTimeScale(0.25f, in_time);

            Invoke("InterpolateTimeScaleBack", in_time); // 매개변수 time이 지난 후 InterpolateTimeScaleBack함수를 호출

            return in_time;
        }

        /// <summary>
        /// Smoothstep blend: value 0.25 gives 0.25 * 0.25 * 2.5 = 0.15625 of the way from start to
        /// end.
        /// </summary>
        float Hermite(float start, float end, float value)
        {
            return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
        }

        void InitSlowMotion()
        {
            _time_scale_current = 1.0f;
            _shift_ok = true;
        }

        /// <summary>
        /// Returns the target to normal speed.
        /// </summary>
        void InterpolateTimeScaleBack()
        {
            CancelInvoke("InterpolateTimeScaleBack");
            InterpolateTimeScale(1.0f, 0.1f);
        }

        void InterpolateTimeScale(float new_time_scale, float in_time)//현재 유니티 타임 스케일에서 new_time_scale값으로 in_time 만큼의 시간동안 천천히 바꾸어줌.
        {
            // A new shift cancels any pending return, so a later target isn't undone by an earlier
            // schedule.
            CancelInvoke("InterpolateTimeScaleBack");

            _current_shift_time = 0.0f;
            _shift_time = in_time;
            _time_scale_start = Time.timeScale;
            _time_scale_end = new_time_scale;
            _shift_ok = false;
        }

        /// <summary>
        /// Time.deltaTime is never negative, so the check below holds on the first frame and the
        /// end scale takes effect at once. _shift_ok turns true once _shift_time has passed.
        /// </summary>
        void UpdateSlowMotion()
        {
            if(_shift_ok == false)
            {
                _current_shift_time += Time.deltaTime;

                if (_current_shift_time > _shift_time)
                {
                    _current_shift_time = _shift_time;
                    _shift_ok = true;
                }

                if (_current_shift_time >= 0)
                    _time_scale_current = _time_scale_end; 
            }

            // Written every frame, so other writes to Time.timeScale are replaced on the next
            // Update; for example, slow motion 0.25 with speed index 2 gives 0.5.
            Time.timeScale = _time_scale_current * _make_time_scale;
        }

        /// <summary>
        /// index must be 0, 1 or 2, for 1x, 1.5x or 2x; other values throw
        /// IndexOutOfRangeException.
        /// </summary>
        public void MakeTimeScale(int index)
        {
            float[] speed_array = new float[] { 1.0f, 1.5f, 2.0f };
            _make_time_scale = speed_array[index];
        }

        #endregion

        public void PlayVibrate()
        {
        }

        #region Screen Effect

        /// <summary>
        /// camera post processing 처리.
        /// </summary>
        public void ObserverMode()
        {
            if (_post_processing == null)
                return;

            _post_processing.enabled = true;
            _post_processing._is_runtime_process = true;
            _post_processing.iDepth = 0;

            // The coroutine raises iDepth by deltaTime until it reaches 1, so the gray effect
            // builds over about one second of scaled time.
            StartCoroutine(OnPostProcess());
        }

        public IEnumerator OnPostProcess()
        {
            _post_processing.InitPostProcessing(PostProcessing.kGrayEffect);

            while (true)
            {
                // Stops early once the component is gone or disabled, for example by
                // ClosedPostEffect.
                if (_post_processing == null || _post_processing.enabled == false)
                    break;

                if (_post_processing.iDepth == 1)
                    break;

                _post_processing.iDepth += Time.deltaTime;
                // Clamping lands iDepth exactly on 1, which ends the loop on the next pass.
                _post_processing.iDepth = Mathf.Clamp01(_post_processing.iDepth);

                yield return null;
            }

            yield break;
        }

        public void ScreenBlur(bool is_runtime_process = false)
        {
            if (_post_processing == null)
                return;

            _post_processing.enabled = true;
            _post_processing.iterations = 1;
            _post_processing._is_runtime_process = is_runtime_process;
            _post_processing._is_save_screenflag = false;

            _post_processing.InitPostProcessing(PostProcessing.kBlurEffect);
        }

        /// <summary>
        /// camera post processing 해제.
        /// </summary>
        public void ClosedPostEffect()
        {
            if (_post_processing != null)
                _post_processing.enabled = false;
        }

        /// <summary>
        /// Only sets the base scale, which UpdateSlowMotion applies next frame; while a shift runs,
        /// it is replaced by that shift's end scale. A scale of 0 also makes Time.deltaTime 0,
        /// halting focus easing, zoom event timers and time shakes.
        /// </summary>
        public void SetPause(bool is_pause)
        {
            _time_scale_current = 1f;

            if (is_pause)
            {
                _time_scale_current = 0f;
            }
        }

        public void FadeIn(float duration)
        {
            _fade_inout.FadeIn(duration);
        }

        public void FadeOut(float depth, float duration, float keep, float in_time, int c)
        {
            // The fade object is activated before use; FadeIn does not activate it.
            _fade_obj.SetActive(true);
            _fade_inout.FadeOut(depth, duration, keep, in_time, c);
        }

        public void ScreenEffect(float depth, float duration, int c)
        {
            _fade_obj.SetActive(true);
            _fade_inout.ScreenEffect(depth, duration, c);
        }

        #endregion

        //마을 공중 정지 보스 인트로
        public void TownCameraMode(bool is_on, float y)
        {
            _is_town_direction = is_on;
            _town_direction_y = y;
        }

        public void RotationViewCamera()
        {
            if (_cached_transform != null)
            {
                if (_cached_transform.parent != null)
                {
                    // The tilt scales with the widescreen option clamped to 0..1, up to
                    // _rotation_view_camera_x degrees about x.
                    float x_value = Mathf.Clamp(GameOptionManager.instance._option_data._widescreen_on, 0, 1);
                    _cached_transform.parent.rotation = Quaternion.Euler(new Vector3(_rotation_view_camera_x* x_value, 0, 0));

                    // Field of view comes from a table indexed by the current zoom value;
                    // ResetZoom then refreshes the visible extents that it changes.
                    _view_camera.fieldOfView = Hub.camera_fieldOfView[Hub.camera_zoom_value];          
                    ResetZoom();
                }
            }
        }

        /// <summary>
        /// Writes the world x of the view's left and right edges on the plane z = 0.
        /// </summary>
        public void CheckEntityInScreen(ref float left, ref float right)
        {
            Vector3 view_min = _cam.ViewportToWorldPoint(new Vector3(0, 0, -_cam.transform.position.z));
            Vector3 view_max = _cam.ViewportToWorldPoint(new Vector3(1, 1, -_cam.transform.position.z));

            left = view_min.x;
            right = view_max.x;
        }

        /// <summary>
        /// Returns true for every input; a null trans only skips the screen-point projection.
        /// </summary>
        public bool IsCollisionInRect(Transform trans)
        {
            Vector3 point = Vector3.zero;

            if (trans != null)
            {
                point = _view_camera.WorldToScreenPoint(trans.position);
            }

            float center_x = point.x;
            float half_width = Screen.width * 0.5f;

            // 카메라 영역에서 벗어나도 처리하기 위해서 return값 true
            return true;
        }
    }
}
