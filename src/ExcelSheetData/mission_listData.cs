/*
 * Builds a mission_listData from one split row of the mission list sheet, reading its 12 cells in
 * header order through a running index; a short row throws IndexOutOfRangeException and a
 * non-integer numeric cell throws FormatException.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class mission_listData
    {
        //GroupID;Release;Name;Headline;Description;EventTag;EventStart;EventEnd;IconName;BannerName;Order;ResetType

        public int GroupID;
        public int Release;
        public string Name;
        public string Headline;
        public string Description;
        public EventTagType EventTag;
        /// <summary>
        /// Event start and end stay as the raw cell text; nothing here parses them as times.
        /// </summary>
        public string EventStart;
        public string EventEnd;
        public string IconName;
        public string BannerName;
        public int Order;
        /// <summary>
        /// Namespace-qualified so the cast in Load names the enum type rather than this field of
        /// the same name; any integer is accepted.
        /// </summary>
        public ExcelSheetData.ResetType ResetType;


        public static mission_listData Load(string[] parts)
        {
            int index = 0;

            return new mission_listData()
            {
                GroupID = int.Parse(parts[index++]),
                Release = int.Parse(parts[index++]),
                Name = parts[index++],
                Headline = parts[index++],
                Description = parts[index++],
                EventTag = (EventTagType)int.Parse(parts[index++]),
                EventStart = parts[index++],
                EventEnd = parts[index++],
                IconName = parts[index++],
                BannerName = parts[index++],
                Order = int.Parse(parts[index++]),
                ResetType = (ExcelSheetData.ResetType)int.Parse(parts[index++]),
            };
        }
    }
}
