/*
 * Turns a three-column row into an ID, a RewardType cast from the second cell without validation,
 * and an integer reward ID.
 */
using UnityEngine;

namespace ExcelSheetData
{
	public class levelup_rewardData
	{
		public int ID;
		public RewardType LVRewardType;
		public int LVRewardID;

		public static levelup_rewardData Load(string[] parts)
		{
			int i = 0;
			levelup_rewardData load = new levelup_rewardData();
			load.ID = int.Parse(parts[i++]);
			load.LVRewardType = (RewardType)int.Parse(parts[i++]);
			load.LVRewardID = int.Parse(parts[i++]);
			return load;
		}
	}

}
