/*
 * Integer constants for four sound categories, a -1 "none" marker, and kCount giving the category
 * total.
 */
namespace TorsaLio
{
    public class SoundCategory
    {
        public const int kNone = -1;
        public const int kBackground = 0;
        public const int kIngame = 1;
        public const int kVoice = 2;
        public const int kUI = 3;
        public const int kCount = 4;
    }
}
