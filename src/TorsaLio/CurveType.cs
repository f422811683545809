/*
 * Integer constants used as array indexes. CurveType values follow the order listed in Curve's
 * header, and ShootingType uses -1 for none and 0–3 for the named shot kinds.
 */
namespace TorsaLio
{
    public class CurveType
    {
        // 커브의 종류.
        public const int kBeHit = 0;
        public const int kAirHit = 1;
        public const int kMiddleUpper = 2;
        public const int kUpper = 3;
        public const int kAirStop = 4;
        public const int kDrop = 5;
        public const int kKnockBack = 6;
        public const int kKnockDown = 7;
    }

    public class ShootingType
    {
        public const int kNone = -1;
        public const int kStoneArc = 0;
        public const int kArrowStraight = 1;
        public const int kBallArc = 2;
        public const int kNormalStraight = 3;
    }
}
