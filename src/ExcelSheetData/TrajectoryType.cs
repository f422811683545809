/*
 * Trajectory kinds numbered 1 to 8, with four numbered arc variants at 2 to 5.
 */
namespace ExcelSheetData
{
    public enum TrajectoryType
    {
        kNone = 0,
        kLine = 1,
        kArc_0 = 2,
        kArc_1 = 3,
        kArc_2 = 4,
        kArc_3 = 5,
        kLineAcceleration = 6,
        kArcAcceleration = 7,
        kBounce = 8,
    }
}
