/*
 * Lazily created singleton that loads three curve prefabs through ResourceManager and hands out
 * their CurveData entries by index. The constructor runs on the first read of instance. All three
 * resources must load as GameObjects, since each GetComponent call dereferences the loaded object.
 */
using UnityEngine;

namespace TorsaLio
{
    public class CurveManager
    {
        private static CurveManager _instance;
        public static CurveManager instance
        {
            get
            {
                if (_instance == null) _instance = new CurveManager();
                return _instance;
            }
        }

        public CurveManager()
        {
            var go = ResourceManager.Load(ResourcePath.GetCurvePath(0)) as GameObject;
            _shooting_curve = go.GetComponent<Curve>();
            go = ResourceManager.Load(ResourcePath.GetCurvePath(1)) as GameObject;
            _airborne_curve = go.GetComponent<Curve>();
            go = ResourceManager.Load(ResourcePath.GetCurvePath(2)) as GameObject;
            _timeline_curve = go.GetComponent<Curve>();
        }

        private Curve _shooting_curve;
        private Curve _airborne_curve;
        private Curve _timeline_curve;

        public CurveData GetCurveData(int index)
        {
            // Reads from the prefab loaded with curve path 1. An index outside its _curve_data
            // array throws.
            return _airborne_curve._curve_data[index];
        }
        public CurveData GetProjectileCurveData(int index)
        {
            return _shooting_curve._curve_data[index];
        }
        public CurveData GetTimeLineData()
        {
            return _timeline_curve._curve_data[0];
        }
    }
}
