/*
 * Plain serializable record of one servant: ids, level, experience, caught flag and latest catch
 * attempt time.
 */
namespace TorsaLio
{
    namespace UserData
    {
        [System.Serializable]
        public class Servant
        {
            public long servant_id;
            public int data_id;
            public int typical_data_id;
            public int level;
            public int exp;
            public bool caught;
            public long latest_try_catch_time;
        }
    }
}
