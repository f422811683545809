/*
 * Integer phase constants for zone effects (ready, run) and for item effects (appear through end),
 * declared as plain ints.
 */
using UnityEngine;

namespace TorsaLio
{
    /// <summary>
    /// ゾーン属性
    /// </summary>
    public class ZoneStep
    {
        public const int kReady = 0;
        public const int kRun = 1;
    }


    /// <summary>
    /// アイテムのフェーズ。
    /// </summary>
    public class ItemStep
    {
        public const int kAppear = 0;
        public const int kReady = 1;
        public const int kMove = 2;
        public const int kDisAppear = 3;
        public const int kEnd = 4;
    }
}
