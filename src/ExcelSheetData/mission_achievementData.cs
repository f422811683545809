/*
 * Turns one already-split row of the mission achievement sheet into a mission_achievementData
 * object. Load reads the cells strictly left to right with a single running index, so the field
 * order must match the column list in the header comment. It needs at least 21 cells and ignores
 * any after cell 20. A missing cell throws IndexOutOfRangeException, and a numeric cell that is
 * not an integer throws FormatException.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class mission_achievementData
    {
        //ID;Category;QuestClass;Name;Description;StoryLock;ResetType;QuestType;QuestParam01;QuestParam02;NumCheckType;NumCheckLink;RewardType01;RewardID01;RewardNum01;RewardType02;RewardID02;RewardNum02;StartQuest;NextQuestID;Release

        public int ID;
        public int Category;
        public int QuestClass;
        public string Name;
        public string Description;
        public int StoryLock;
        public int ResetType;
        public int QuestType;
        /// <summary>
        /// Fixed at two slots by the field initializer; Load's index initializer fills this
        /// existing array rather than replacing it, so QuestParam01 (cell 8) lands in [0] and
        /// QuestParam02 (cell 9) in [1].
        /// </summary>
        public int[] QuestParam = new int[2];
        public int NumCheckType;
        public int NumCheckLink;
        public RewardType[] RewardType = new RewardType[2];
        public int[] RewardID = new int[2];
        public int[] RewardNum = new int[2];
        public int StartQuest;
        public int NextQuestID;
        public int Release;

        public static mission_achievementData Load(string[] parts)
        {
            int index = 0;

            mission_achievementData data = new mission_achievementData()
            {
                ID = int.Parse(parts[index++]),
                Category = int.Parse(parts[index++]),
                QuestClass = int.Parse(parts[index++]),
                Name = parts[index++],
                Description = parts[index++],
                StoryLock = int.Parse(parts[index++]),
                ResetType = int.Parse(parts[index++]),
                QuestType = int.Parse(parts[index++]),
                QuestParam = { [0] = int.Parse(parts[index++]), [1] = int.Parse(parts[index++]) },
                NumCheckType = int.Parse(parts[index++]),
                NumCheckLink = int.Parse(parts[index++]),
            };

            // Rewards are read as three-cell groups per slot: cells 12 to 14 fill slot 0 and cells
            // 15 to 17 fill slot 1. The enum cast accepts any integer without checking that it is
            // a defined RewardType member.
            data.RewardType[0] = (RewardType)int.Parse(parts[index++]);
            data.RewardID[0] = int.Parse(parts[index++]);
            data.RewardNum[0] = int.Parse(parts[index++]);
            data.RewardType[1] = (RewardType)int.Parse(parts[index++]);
            data.RewardID[1] = int.Parse(parts[index++]);
            data.RewardNum[1] = int.Parse(parts[index++]);
            data.StartQuest = int.Parse(parts[index++]);
            data.NextQuestID = int.Parse(parts[index++]);
            data.Release = int.Parse(parts[index++]);

            return data;
        }
    }
}
