/*
 * Groups an index with an int array and a float array, both null until assigned.
 */
namespace BMCommon
{
    public class CustomInfoDto
    {
        public int _index;
        public int[] _param1;
        public float[] _param2;
    }
}
