/*
 * Turns pre-split table rows into typed records for story stages, chapters and stage rewards. Each
 * class pairs public fields with a static Load that walks the string cells with one cursor. Load
 * parses each cell in a fixed column order and writes it into a field or array slot, so a row must
 * list its cells in exactly that order. The four stage classes share one 44-column layout, the two
 * reward classes share one 95-column layout, and the chapter class reads 20 columns. No state is
 * shared between calls: each Load builds and returns a fresh object, and cells past the last one
 * read are ignored.
 */
using UnityEngine;

namespace ExcelSheetData {
    /// <summary>
    /// Holds one story stage row. The fixed-size arrays group repeated columns, and each starts
    /// filled with zeros, or nulls for strings, until Load overwrites every slot.
    /// </summary>
    public class stage_storyData{

        public int					ID;
		public int					Release;

		/// <summary>
		/// Paired with PrefabFile by index: slot 0 of each comes from cells 2 and 3, and slot 1
		/// from cells 4 and 5.
		/// </summary>
		public string[]				BundleName = new string[2];

		public string[]				PrefabFile = new string[2];

		public int					ChapterID;
		public string				Name;
		public int					EnergyCost;
		/// <summary>
		/// The five MonsterID, MonsterAI and MonsterLV slots are filled from three separate blocks
		/// of five cells, with the StageLV cell between the first two blocks, so slot i of each
		/// array lines up only by position.
		/// </summary>
		public int[]				MonsterID = new int[5] {0,0,0,0,0 };
		public float				StageLV;
		public int[]				MonsterAI = new int[5] {0,0,0,0,0 };
		public int[]				MonsterLV = new int[5] {0,0,0,0,0 };
		public int					NextID;
		public int					WinScenarioID;
		/// <summary>
		/// Immune takes eight cells and Debuff seven; changing either length means changing both
		/// the array size and the matching run of assignments in Load.
		/// </summary>
		public int[]				Immune = new int[8] {0,0,0,0,0,0,0,0 };
		public int[]				Debuff = new int[7] {0,0,0,0,0,0,0 };
		public int					Passive;
		public int					PassiveRate;
        /// <summary>
        /// Reads cells 0 through 43 of parts. Fewer than 44 cells throws IndexOutOfRangeException
        /// partway through. A non-numeric or out-of-range number cell throws FormatException or
        /// OverflowException, and a null cell in a numeric column throws ArgumentNullException, so
        /// no partial record is returned in any failure case.
        /// </summary>
        public static stage_storyData Load(string[] parts) {
			// Cursor into parts. Every read uses pos++, so the value comes from the old index and
			// the cursor then moves on by one; this makes the order of the statements below the
			// column order.
			var pos = 0;
			// Object initializer members run in written order, so ID reads cell 0 and Release
			// reads cell 1 before the assignments below continue from cell 2.
			var result = new stage_storyData
            {

			    ID =  int.Parse (parts[pos++]),
				Release =  int.Parse (parts[pos++])
			};
			// Bundle and prefab cells alternate in the row, so this interleaved order must be kept
			// rather than filling one array and then the other.
			result.BundleName[0] = parts[pos++];
			result.PrefabFile[0] = parts[pos++];
			result.BundleName[1] = parts[pos++];
			result.PrefabFile[1] = parts[pos++];
			result.ChapterID = int.Parse (parts[pos++]);
			// Text cells are stored as given, with no trimming or check, so an empty cell becomes
			// an empty Name.
			result.Name = parts[pos++];
			// int.Parse is called without a culture, so it follows the current thread culture,
			// unlike the StageLV read below.
			result.EnergyCost = int.Parse (parts[pos++]);
			result.MonsterID[0] =  int.Parse (parts[pos++]);
			result.MonsterID[1] =  int.Parse (parts[pos++]);
			result.MonsterID[2] =  int.Parse (parts[pos++]);
			result.MonsterID[3] =  int.Parse (parts[pos++]);
			result.MonsterID[4] =  int.Parse (parts[pos++]);
			// StageLV at cell 14 is parsed with the invariant culture, so the decimal separator is
			// the period whatever the device locale. For example, "1.5" gives 1.5 even where a
			// comma is the usual separator.
			result.StageLV =  float.Parse (parts[pos++], System.Globalization.CultureInfo.InvariantCulture);
			result.MonsterAI[0] =  int.Parse (parts[pos++]);
			result.MonsterAI[1] =  int.Parse (parts[pos++]);
			result.MonsterAI[2] =  int.Parse (parts[pos++]);
			result.MonsterAI[3] =  int.Parse (parts[pos++]);
			result.MonsterAI[4] =  int.Parse (parts[pos++]);
			result.MonsterLV[0] =  int.Parse (parts[pos++]);
			result.MonsterLV[1] =  int.Parse (parts[pos++]);
			result.MonsterLV[2] =  int.Parse (parts[pos++]);
			result.MonsterLV[3] =  int.Parse (parts[pos++]);
			result.MonsterLV[4] =  int.Parse (parts[pos++]);
			// NextID and WinScenarioID sit at cells 25 and 26, right after the three monster
			// blocks.
			result.NextID =  int.Parse (parts[pos++]);
			result.WinScenarioID =  int.Parse (parts[pos++]);
			// Cells 27 to 34 fill Immune slots 0 to 7 in order.
			result.Immune[0] =  int.Parse (parts[pos++]);
			result.Immune[1] =  int.Parse (parts[pos++]);
			result.Immune[2] =  int.Parse (parts[pos++]);
			result.Immune[3] =  int.Parse (parts[pos++]);
			result.Immune[4] =  int.Parse (parts[pos++]);
			result.Immune[5] =  int.Parse (parts[pos++]);
			result.Immune[6] =  int.Parse (parts[pos++]);
			result.Immune[7] =  int.Parse (parts[pos++]);
			// Cells 35 to 41 fill Debuff slots 0 to 6.
			result.Debuff[0] =  int.Parse (parts[pos++]);
			result.Debuff[1] =  int.Parse (parts[pos++]);
			result.Debuff[2] =  int.Parse (parts[pos++]);
			result.Debuff[3] =  int.Parse (parts[pos++]);
			result.Debuff[4] =  int.Parse (parts[pos++]);
			result.Debuff[5] =  int.Parse (parts[pos++]);
			result.Debuff[6] =  int.Parse (parts[pos++]);
			// Passive and PassiveRate are the last two cells, 42 and 43; a row that stops after
			// Debuff fails here.
			result.Passive = int.Parse (parts[pos++]);
			result.PassiveRate = int.Parse (parts[pos++]);
			return result;
		}
    }
    /// <summary>
    /// Holds one chapter row. Unlike the stage classes, Release is the last column here rather than
    /// the second, so the two layouts cannot share a reader.
    /// </summary>
    public class stage_story_chapterData{

        public int					Chapter;
		public string				ChapterFile;
		public string				Name;
		public int					StartChapterScenarioID;
		/// <summary>
		/// Nine stage slots are read from consecutive cells 4 through 12.
		/// </summary>
		public int[]				StageID = new int[9] {0,0,0,0,0,0,0,0,0 };
		public int					AbyssBreakID;
		public int					AbyssBreakLevelNum;
		/// <summary>
		/// Four slots filled from cells 15 to 18.
		/// </summary>
		public int[]				NormalOpenRaid = new int[4] {0,0,0,0 };
		public int					Release;
        /// <summary>
        /// Reads 20 cells: four in the initializer, nine StageID, the two AbyssBreak numbers, four
        /// NormalOpenRaid and Release at cell 19. The stage readers' failure rules apply here too:
        /// too few cells or a bad number throws before anything is returned.
        /// </summary>
        public static stage_story_chapterData Load(string[] parts) {
			var pos = 0;
			// ChapterFile and Name are copied as raw strings between the two parsed numbers, so
			// they may hold any text, including an empty one.
			var result = new stage_story_chapterData
            {

			    Chapter =  int.Parse (parts[pos++]),
				ChapterFile = parts[pos++],
				Name = parts[pos++],
				StartChapterScenarioID = int.Parse (parts[pos++])
			};
			result.StageID[0] =  int.Parse (parts[pos++]);
			result.StageID[1] =  int.Parse (parts[pos++]);
			result.StageID[2] =  int.Parse (parts[pos++]);
			result.StageID[3] =  int.Parse (parts[pos++]);
			result.StageID[4] =  int.Parse (parts[pos++]);
			result.StageID[5] =  int.Parse (parts[pos++]);
			result.StageID[6] =  int.Parse (parts[pos++]);
			result.StageID[7] =  int.Parse (parts[pos++]);
			result.StageID[8] =  int.Parse (parts[pos++]);
			// Cells 13 and 14 follow the StageID block directly.
			result.AbyssBreakID =  int.Parse (parts[pos++]);
			result.AbyssBreakLevelNum =  int.Parse (parts[pos++]);
			result.NormalOpenRaid[0] =  int.Parse (parts[pos++]);
			result.NormalOpenRaid[1] =  int.Parse (parts[pos++]);
			result.NormalOpenRaid[2] =  int.Parse (parts[pos++]);
			result.NormalOpenRaid[3] =  int.Parse (parts[pos++]);
			result.Release = int.Parse (parts[pos++]);
			return result;
		}
    }
    /// <summary>
    /// Same fields, array sizes and 44-column order as stage_storyData. None of the four stage
    /// classes shares code with the others, so a column change to one stage table has to be
    /// repeated in each of them.
    /// </summary>
    public class stage_story_EXData{

        public int					ID;
		public int					Release;

		public string[]				BundleName = new string[2];

		public string[]				PrefabFile = new string[2];

		public int					ChapterID;
		public string				Name;
		public int					EnergyCost;
		public int[]				MonsterID = new int[5] {0,0,0,0,0 };
		public float				StageLV;
		public int[]				MonsterAI = new int[5] {0,0,0,0,0 };
		public int[]				MonsterLV = new int[5] {0,0,0,0,0 };
		public int					NextID;
		public int					WinScenarioID;
		public int[]				Immune = new int[8] {0,0,0,0,0,0,0,0 };
		public int[]				Debuff = new int[7] {0,0,0,0,0,0,0 };
		public int					Passive;
		public int					PassiveRate;
        /// <summary>
        /// Walks the same cell positions as stage_storyData.Load, so a row valid for one stage
        /// table parses the same way here.
        /// </summary>
        public static stage_story_EXData Load(string[] parts) {
			var pos = 0;
			var result = new stage_story_EXData
            {

			    ID =  int.Parse (parts[pos++]),
				Release =  int.Parse (parts[pos++])
			};
			// Bundle and prefab cells alternate at indexes 2 to 5, as in the base stage layout.
			result.BundleName[0] = parts[pos++];
			result.PrefabFile[0] = parts[pos++];
			result.BundleName[1] = parts[pos++];
			result.PrefabFile[1] = parts[pos++];
			result.ChapterID = int.Parse (parts[pos++]);
			result.Name = parts[pos++];
			result.EnergyCost = int.Parse (parts[pos++]);
			result.MonsterID[0] =  int.Parse (parts[pos++]);
			result.MonsterID[1] =  int.Parse (parts[pos++]);
			result.MonsterID[2] =  int.Parse (parts[pos++]);
			result.MonsterID[3] =  int.Parse (parts[pos++]);
			result.MonsterID[4] =  int.Parse (parts[pos++]);
			// The invariant culture keeps StageLV parsing independent of the device locale, while
			// the int columns around it use the current culture.
			result.StageLV =  float.Parse (parts[pos++], System.Globalization.CultureInfo.InvariantCulture);
			result.MonsterAI[0] =  int.Parse (parts[pos++]);
			result.MonsterAI[1] =  int.Parse (parts[pos++]);
			result.MonsterAI[2] =  int.Parse (parts[pos++]);
			result.MonsterAI[3] =  int.Parse (parts[pos++]);
			result.MonsterAI[4] =  int.Parse (parts[pos++]);
			result.MonsterLV[0] =  int.Parse (parts[pos++]);
			result.MonsterLV[1] =  int.Parse (parts[pos++]);
			result.MonsterLV[2] =  int.Parse (parts[pos++]);
			result.MonsterLV[3] =  int.Parse (parts[pos++]);
			result.MonsterLV[4] =  int.Parse (parts[pos++]);
			result.NextID =  int.Parse (parts[pos++]);
			result.WinScenarioID =  int.Parse (parts[pos++]);
			result.Immune[0] =  int.Parse (parts[pos++]);
			result.Immune[1] =  int.Parse (parts[pos++]);
			result.Immune[2] =  int.Parse (parts[pos++]);
			result.Immune[3] =  int.Parse (parts[pos++]);
			result.Immune[4] =  int.Parse (parts[pos++]);
			result.Immune[5] =  int.Parse (parts[pos++]);
			result.Immune[6] =  int.Parse (parts[pos++]);
			result.Immune[7] =  int.Parse (parts[pos++]);
			result.Debuff[0] =  int.Parse (parts[pos++]);
			result.Debuff[1] =  int.Parse (parts[pos++]);
			result.Debuff[2] =  int.Parse (parts[pos++]);
			result.Debuff[3] =  int.Parse (parts[pos++]);
			result.Debuff[4] =  int.Parse (parts[pos++]);
			result.Debuff[5] =  int.Parse (parts[pos++]);
			result.Debuff[6] =  int.Parse (parts[pos++]);
			result.Passive = int.Parse (parts[pos++]);
			result.PassiveRate = int.Parse (parts[pos++]);
			return result;
		}
    }
    /// <summary>
    /// Another copy of the 44-column stage layout, identical field for field to stage_storyData.
    /// </summary>
    public class stage_story_HDData{

        public int					ID;
		public int					Release;

		public string[]				BundleName = new string[2];

		public string[]				PrefabFile = new string[2];

		public int					ChapterID;
		public string				Name;
		public int					EnergyCost;
		public int[]				MonsterID = new int[5] {0,0,0,0,0 };
		public float				StageLV;
		public int[]				MonsterAI = new int[5] {0,0,0,0,0 };
		public int[]				MonsterLV = new int[5] {0,0,0,0,0 };
		public int					NextID;
		public int					WinScenarioID;
		public int[]				Immune = new int[8] {0,0,0,0,0,0,0,0 };
		public int[]				Debuff = new int[7] {0,0,0,0,0,0,0 };
		public int					Passive;
		public int					PassiveRate;
        /// <summary>
        /// Same read order as the other stage Load methods: cells 0 to 43, with the same exceptions
        /// on short rows or bad numbers.
        /// </summary>
        public static stage_story_HDData Load(string[] parts) {
			var pos = 0;
			var result = new stage_story_HDData
            {

			    ID =  int.Parse (parts[pos++]),
				Release =  int.Parse (parts[pos++])
			};
			result.BundleName[0] = parts[pos++];
			result.PrefabFile[0] = parts[pos++];
			result.BundleName[1] = parts[pos++];
			result.PrefabFile[1] = parts[pos++];
			result.ChapterID = int.Parse (parts[pos++]);
			result.Name = parts[pos++];
			result.EnergyCost = int.Parse (parts[pos++]);
			// Monster IDs come from cells 9 to 13, the block just after EnergyCost at cell 8.
			result.MonsterID[0] =  int.Parse (parts[pos++]);
			result.MonsterID[1] =  int.Parse (parts[pos++]);
			result.MonsterID[2] =  int.Parse (parts[pos++]);
			result.MonsterID[3] =  int.Parse (parts[pos++]);
			result.MonsterID[4] =  int.Parse (parts[pos++]);
			result.StageLV =  float.Parse (parts[pos++], System.Globalization.CultureInfo.InvariantCulture);
			result.MonsterAI[0] =  int.Parse (parts[pos++]);
			result.MonsterAI[1] =  int.Parse (parts[pos++]);
			result.MonsterAI[2] =  int.Parse (parts[pos++]);
			result.MonsterAI[3] =  int.Parse (parts[pos++]);
			result.MonsterAI[4] =  int.Parse (parts[pos++]);
			result.MonsterLV[0] =  int.Parse (parts[pos++]);
			result.MonsterLV[1] =  int.Parse (parts[pos++]);
			result.MonsterLV[2] =  int.Parse (parts[pos++]);
			result.MonsterLV[3] =  int.Parse (parts[pos++]);
			result.MonsterLV[4] =  int.Parse (parts[pos++]);
			result.NextID =  int.Parse (parts[pos++]);
			result.WinScenarioID =  int.Parse (parts[pos++]);
			result.Immune[0] =  int.Parse (parts[pos++]);
			result.Immune[1] =  int.Parse (parts[pos++]);
			result.Immune[2] =  int.Parse (parts[pos++]);
			result.Immune[3] =  int.Parse (parts[pos++]);
			result.Immune[4] =  int.Parse (parts[pos++]);
			result.Immune[5] =  int.Parse (parts[pos++]);
			result.Immune[6] =  int.Parse (parts[pos++]);
			result.Immune[7] =  int.Parse (parts[pos++]);
			result.Debuff[0] =  int.Parse (parts[pos++]);
			result.Debuff[1] =  int.Parse (parts[pos++]);
			result.Debuff[2] =  int.Parse (parts[pos++]);
			result.Debuff[3] =  int.Parse (parts[pos++]);
			result.Debuff[4] =  int.Parse (parts[pos++]);
			result.Debuff[5] =  int.Parse (parts[pos++]);
			result.Debuff[6] =  int.Parse (parts[pos++]);
			result.Passive = int.Parse (parts[pos++]);
			result.PassiveRate = int.Parse (parts[pos++]);
			return result;
		}
    }
    /// <summary>
    /// Fourth copy of the 44-column stage layout, sharing every field and array size with
    /// stage_storyData.
    /// </summary>
    public class stage_story_NMData{

        public int					ID;
		public int					Release;

		public string[]				BundleName = new string[2];

		public string[]				PrefabFile = new string[2];

		public int					ChapterID;
		public string				Name;
		public int					EnergyCost;
		public int[]				MonsterID = new int[5] {0,0,0,0,0 };
		public float				StageLV;
		public int[]				MonsterAI = new int[5] {0,0,0,0,0 };
		public int[]				MonsterLV = new int[5] {0,0,0,0,0 };
		public int					NextID;
		public int					WinScenarioID;
		public int[]				Immune = new int[8] {0,0,0,0,0,0,0,0 };
		public int[]				Debuff = new int[7] {0,0,0,0,0,0,0 };
		public int					Passive;
		public int					PassiveRate;
        /// <summary>
        /// Same cursor walk as the other stage readers. A new column must be added here at the same
        /// position as in the other three to keep the four layouts the same.
        /// </summary>
        public static stage_story_NMData Load(string[] parts) {
			var pos = 0;
			var result = new stage_story_NMData
            {

			    ID =  int.Parse (parts[pos++]),
				Release =  int.Parse (parts[pos++])
			};
			result.BundleName[0] = parts[pos++];
			result.PrefabFile[0] = parts[pos++];
			result.BundleName[1] = parts[pos++];
			result.PrefabFile[1] = parts[pos++];
			result.ChapterID = int.Parse (parts[pos++]);
			result.Name = parts[pos++];
			result.EnergyCost = int.Parse (parts[pos++]);
			result.MonsterID[0] =  int.Parse (parts[pos++]);
			result.MonsterID[1] =  int.Parse (parts[pos++]);
			result.MonsterID[2] =  int.Parse (parts[pos++]);
			result.MonsterID[3] =  int.Parse (parts[pos++]);
			result.MonsterID[4] =  int.Parse (parts[pos++]);
			result.StageLV =  float.Parse (parts[pos++], System.Globalization.CultureInfo.InvariantCulture);
			// MonsterAI takes cells 15 to 19, between StageLV and MonsterLV.
			result.MonsterAI[0] =  int.Parse (parts[pos++]);
			result.MonsterAI[1] =  int.Parse (parts[pos++]);
			result.MonsterAI[2] =  int.Parse (parts[pos++]);
			result.MonsterAI[3] =  int.Parse (parts[pos++]);
			result.MonsterAI[4] =  int.Parse (parts[pos++]);
			result.MonsterLV[0] =  int.Parse (parts[pos++]);
			result.MonsterLV[1] =  int.Parse (parts[pos++]);
			result.MonsterLV[2] =  int.Parse (parts[pos++]);
			result.MonsterLV[3] =  int.Parse (parts[pos++]);
			result.MonsterLV[4] =  int.Parse (parts[pos++]);
			result.NextID =  int.Parse (parts[pos++]);
			result.WinScenarioID =  int.Parse (parts[pos++]);
			result.Immune[0] =  int.Parse (parts[pos++]);
			result.Immune[1] =  int.Parse (parts[pos++]);
			result.Immune[2] =  int.Parse (parts[pos++]);
			result.Immune[3] =  int.Parse (parts[pos++]);
			result.Immune[4] =  int.Parse (parts[pos++]);
			result.Immune[5] =  int.Parse (parts[pos++]);
			result.Immune[6] =  int.Parse (parts[pos++]);
			result.Immune[7] =  int.Parse (parts[pos++]);
			result.Debuff[0] =  int.Parse (parts[pos++]);
			result.Debuff[1] =  int.Parse (parts[pos++]);
			result.Debuff[2] =  int.Parse (parts[pos++]);
			result.Debuff[3] =  int.Parse (parts[pos++]);
			result.Debuff[4] =  int.Parse (parts[pos++]);
			result.Debuff[5] =  int.Parse (parts[pos++]);
			result.Debuff[6] =  int.Parse (parts[pos++]);
			result.Passive = int.Parse (parts[pos++]);
			result.PassiveRate = int.Parse (parts[pos++]);
			return result;
		}
    }
    /// <summary>
    /// Holds one reward row. Field declaration order does not match column order: the RewardInfo
    /// arrays are declared before OptionCode but read after MoneyChance, so Load, not the field
    /// list, defines the layout.
    /// </summary>
    public class stage_story_rewardData{

        public int					ID;
		public int					RewardBoxNum;
		public int					DropLevel;
		public int					DropLevelMax;

		/// <summary>
		/// RewardInfoType, RewardInfoID and RewardInfoGrade are three parallel arrays of five,
		/// filled from five consecutive triples of cells. The typed arrays hold their type's
		/// default value until Load writes them.
		/// </summary>
		public RewardType[]			RewardInfoType = new RewardType[5];

		public int[]				RewardInfoID = new int[5] {0,0,0,0,0 };

		public ItemGradeType[]		RewardInfoGrade = new ItemGradeType[5];
		public int					OptionCode;
		public int					SetOption;
		public int					EquipChance;
		public int					RareChance;
		public int					PetChance;
		public int					EtcChance;
		public int					MoneyChance;
		public RewardType			ClearRewardType;
		public int					ClearRewardID;
		public ItemGradeType		ClearRewardGrade;
		public int					ClearRewardValue;
		public int					EquipCodeMin;
		public int					EquipCodeMax;
		public string				EquipParts;

		/// <summary>
		/// EquipGrade, RareGrade and PetGrade each take six cells, right after their matching min
		/// code, max code and text cell.
		/// </summary>
		public int[]				EquipGrade = new int[6] {0,0,0,0,0,0 };
		public int					RareCodeMin;
		public int					RareCodeMax;
		public string				RareParts;

		public int[]				RareGrade = new int[6] {0,0,0,0,0,0 };
		public int					PetCodeMin;
		public int					PetCodeMax;
		public string				PetAttribute;

		public int[]				PetGrade = new int[6] {0,0,0,0,0,0 };
		public int					MoneyID;
		public int					MoneyMin;
		public int					MoneyMax;

		/// <summary>
		/// RewardID, MinNum, MaxNum and RewardChance are parallel arrays filled from five groups of
		/// four consecutive cells, so slot i of each belongs to the same group.
		/// </summary>
		public int[]				RewardID = new int[5] {0,0,0,0,0 };

		public int[]				MinNum = new int[5] {0,0,0,0,0 };

		public int[]				MaxNum = new int[5] {0,0,0,0,0 };

		public int[]				RewardChance = new int[5] {0,0,0,0,0 };

		/// <summary>
		/// ClearTime holds four values, while ClearExp and ClearGold hold five each; each array
		/// length equals the number of cells Load reads for it.
		/// </summary>
		public int[]				ClearTime = new int[4] {0,0,0,0 };

		public int[]				ClearExp = new int[5] {0,0,0,0,0 };

		public int[]				ClearGold = new int[5] {0,0,0,0,0 };
		public int					Pstone;
        /// <summary>
        /// Reads 95 cells, indexes 0 to 94, ending with Pstone. A row with fewer cells throws
        /// IndexOutOfRangeException, and text where a number is expected throws FormatException, so
        /// callers get either a fully filled record or an exception.
        /// </summary>
        public static stage_story_rewardData Load(string[] parts) {
			var pos = 0;
			// The initializer reads the eleven leading numeric cells, 0 to 10, in the written
			// order from ID to MoneyChance.
			var result = new stage_story_rewardData
            {

			    ID =  int.Parse (parts[pos++]),
				RewardBoxNum = int.Parse (parts[pos++]),
				DropLevel = int.Parse (parts[pos++]),
				DropLevelMax = int.Parse (parts[pos++]),
				OptionCode = int.Parse (parts[pos++]),
				SetOption = int.Parse (parts[pos++]),
				EquipChance = int.Parse (parts[pos++]),
				RareChance = int.Parse (parts[pos++]),
				PetChance = int.Parse (parts[pos++]),
				EtcChance = int.Parse (parts[pos++]),
				MoneyChance = int.Parse (parts[pos++])
			};
			// Reward info entry i reads cells 11+3i, 12+3i and 13+3i as type, ID and grade; for
			// entry 2 that is cells 17, 18 and 19. Type and grade cells must hold numbers, because
			// they go through int.Parse before the cast.
			result.RewardInfoType[0] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[0] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[0] =  (ItemGradeType)int.Parse (parts[pos++]);
			result.RewardInfoType[1] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[1] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[1] =  (ItemGradeType)int.Parse (parts[pos++]);
			result.RewardInfoType[2] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[2] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[2] =  (ItemGradeType)int.Parse (parts[pos++]);
			result.RewardInfoType[3] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[3] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[3] =  (ItemGradeType)int.Parse (parts[pos++]);
			result.RewardInfoType[4] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[4] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[4] =  (ItemGradeType)int.Parse (parts[pos++]);
			// The clear reward takes cells 26 to 29: type, ID, grade and value.
			result.ClearRewardType =  (RewardType)int.Parse (parts[pos++]);
			result.ClearRewardID = int.Parse (parts[pos++]);
			result.ClearRewardGrade =  (ItemGradeType)int.Parse (parts[pos++]);
			result.ClearRewardValue = int.Parse (parts[pos++]);
			// The equip code range is at cells 30 and 31, then EquipParts at 32 as raw text, then
			// six grade cells from 33 to 38.
			result.EquipCodeMin = int.Parse (parts[pos++]);
			result.EquipCodeMax = int.Parse (parts[pos++]);
			result.EquipParts = parts[pos++];
			result.EquipGrade[0] =  int.Parse (parts[pos++]);
			result.EquipGrade[1] =  int.Parse (parts[pos++]);
			result.EquipGrade[2] =  int.Parse (parts[pos++]);
			result.EquipGrade[3] =  int.Parse (parts[pos++]);
			result.EquipGrade[4] =  int.Parse (parts[pos++]);
			result.EquipGrade[5] =  int.Parse (parts[pos++]);
			// The rare block mirrors the equip block at cells 39 to 47.
			result.RareCodeMin = int.Parse (parts[pos++]);
			result.RareCodeMax = int.Parse (parts[pos++]);
			result.RareParts = parts[pos++];
			result.RareGrade[0] =  int.Parse (parts[pos++]);
			result.RareGrade[1] =  int.Parse (parts[pos++]);
			result.RareGrade[2] =  int.Parse (parts[pos++]);
			result.RareGrade[3] =  int.Parse (parts[pos++]);
			result.RareGrade[4] =  int.Parse (parts[pos++]);
			result.RareGrade[5] =  int.Parse (parts[pos++]);
			// The pet block is at cells 48 to 56, with PetAttribute as raw text at 50.
			result.PetCodeMin = int.Parse (parts[pos++]);
			result.PetCodeMax = int.Parse (parts[pos++]);
			result.PetAttribute = parts[pos++];
			result.PetGrade[0] =  int.Parse (parts[pos++]);
			result.PetGrade[1] =  int.Parse (parts[pos++]);
			result.PetGrade[2] =  int.Parse (parts[pos++]);
			result.PetGrade[3] =  int.Parse (parts[pos++]);
			result.PetGrade[4] =  int.Parse (parts[pos++]);
			result.PetGrade[5] =  int.Parse (parts[pos++]);
			// Money ID and range at cells 57 to 59.
			result.MoneyID = int.Parse (parts[pos++]);
			result.MoneyMin = int.Parse (parts[pos++]);
			result.MoneyMax = int.Parse (parts[pos++]);
			// Reward group i reads cells 60+4i to 63+4i as ID, minimum, maximum and chance, so
			// group 4 ends at cell 79.
			result.RewardID[0] =  int.Parse (parts[pos++]);
			result.MinNum[0] =  int.Parse (parts[pos++]);
			result.MaxNum[0] =  int.Parse (parts[pos++]);
			result.RewardChance[0] =  int.Parse (parts[pos++]);
			result.RewardID[1] =  int.Parse (parts[pos++]);
			result.MinNum[1] =  int.Parse (parts[pos++]);
			result.MaxNum[1] =  int.Parse (parts[pos++]);
			result.RewardChance[1] =  int.Parse (parts[pos++]);
			result.RewardID[2] =  int.Parse (parts[pos++]);
			result.MinNum[2] =  int.Parse (parts[pos++]);
			result.MaxNum[2] =  int.Parse (parts[pos++]);
			result.RewardChance[2] =  int.Parse (parts[pos++]);
			result.RewardID[3] =  int.Parse (parts[pos++]);
			result.MinNum[3] =  int.Parse (parts[pos++]);
			result.MaxNum[3] =  int.Parse (parts[pos++]);
			result.RewardChance[3] =  int.Parse (parts[pos++]);
			result.RewardID[4] =  int.Parse (parts[pos++]);
			result.MinNum[4] =  int.Parse (parts[pos++]);
			result.MaxNum[4] =  int.Parse (parts[pos++]);
			result.RewardChance[4] =  int.Parse (parts[pos++]);
			// ClearTime takes cells 80 to 83, ClearExp 84 to 88 and ClearGold 89 to 93.
			result.ClearTime[0] =  int.Parse (parts[pos++]);
			result.ClearTime[1] =  int.Parse (parts[pos++]);
			result.ClearTime[2] =  int.Parse (parts[pos++]);
			result.ClearTime[3] =  int.Parse (parts[pos++]);
			result.ClearExp[0] =  int.Parse (parts[pos++]);
			result.ClearExp[1] =  int.Parse (parts[pos++]);
			result.ClearExp[2] =  int.Parse (parts[pos++]);
			result.ClearExp[3] =  int.Parse (parts[pos++]);
			result.ClearExp[4] =  int.Parse (parts[pos++]);
			result.ClearGold[0] =  int.Parse (parts[pos++]);
			result.ClearGold[1] =  int.Parse (parts[pos++]);
			result.ClearGold[2] =  int.Parse (parts[pos++]);
			result.ClearGold[3] =  int.Parse (parts[pos++]);
			result.ClearGold[4] =  int.Parse (parts[pos++]);
			// Pstone at cell 94 is the last read; any later cells are ignored.
			result.Pstone = int.Parse (parts[pos++]);
			return result;
		}
    }
    /// <summary>
    /// Same fields, array lengths and 95-column order as stage_story_rewardData, with no shared
    /// code between the two.
    /// </summary>
    public class stage_story_reward_EXData{

        public int					ID;
		public int					RewardBoxNum;
		public int					DropLevel;
		public int					DropLevelMax;

		public RewardType[]			RewardInfoType = new RewardType[5];

		public int[]				RewardInfoID = new int[5] {0,0,0,0,0 };

		public ItemGradeType[]		RewardInfoGrade = new ItemGradeType[5];
		public int					OptionCode;
		public int					SetOption;
		public int					EquipChance;
		public int					RareChance;
		public int					PetChance;
		public int					EtcChance;
		public int					MoneyChance;
		public RewardType			ClearRewardType;
		public int					ClearRewardID;
		public ItemGradeType		ClearRewardGrade;
		public int					ClearRewardValue;
		public int					EquipCodeMin;
		public int					EquipCodeMax;
		public string				EquipParts;

		public int[]				EquipGrade = new int[6] {0,0,0,0,0,0 };
		public int					RareCodeMin;
		public int					RareCodeMax;
		public string				RareParts;

		public int[]				RareGrade = new int[6] {0,0,0,0,0,0 };
		public int					PetCodeMin;
		public int					PetCodeMax;
		public string				PetAttribute;

		public int[]				PetGrade = new int[6] {0,0,0,0,0,0 };
		public int					MoneyID;
		public int					MoneyMin;
		public int					MoneyMax;

		public int[]				RewardID = new int[5] {0,0,0,0,0 };

		public int[]				MinNum = new int[5] {0,0,0,0,0 };

		public int[]				MaxNum = new int[5] {0,0,0,0,0 };

		public int[]				RewardChance = new int[5] {0,0,0,0,0 };

		public int[]				ClearTime = new int[4] {0,0,0,0 };

		public int[]				ClearExp = new int[5] {0,0,0,0,0 };

		public int[]				ClearGold = new int[5] {0,0,0,0,0 };
		public int					Pstone;
        /// <summary>
        /// Mirrors stage_story_rewardData.Load cell for cell, so any column change has to be made
        /// in both readers.
        /// </summary>
        public static stage_story_reward_EXData Load(string[] parts) {
			var pos = 0;
			var result = new stage_story_reward_EXData
            {

			    ID =  int.Parse (parts[pos++]),
				RewardBoxNum = int.Parse (parts[pos++]),
				DropLevel = int.Parse (parts[pos++]),
				DropLevelMax = int.Parse (parts[pos++]),
				OptionCode = int.Parse (parts[pos++]),
				SetOption = int.Parse (parts[pos++]),
				EquipChance = int.Parse (parts[pos++]),
				RareChance = int.Parse (parts[pos++]),
				PetChance = int.Parse (parts[pos++]),
				EtcChance = int.Parse (parts[pos++]),
				MoneyChance = int.Parse (parts[pos++])
			};
			// Same triple layout as the base reward reader: entry i is at cells 11+3i to 13+3i.
			result.RewardInfoType[0] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[0] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[0] =  (ItemGradeType)int.Parse (parts[pos++]);
			result.RewardInfoType[1] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[1] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[1] =  (ItemGradeType)int.Parse (parts[pos++]);
			result.RewardInfoType[2] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[2] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[2] =  (ItemGradeType)int.Parse (parts[pos++]);
			result.RewardInfoType[3] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[3] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[3] =  (ItemGradeType)int.Parse (parts[pos++]);
			result.RewardInfoType[4] =  (RewardType)int.Parse (parts[pos++]);
			result.RewardInfoID[4] =  int.Parse (parts[pos++]);
			result.RewardInfoGrade[4] =  (ItemGradeType)int.Parse (parts[pos++]);
			result.ClearRewardType =  (RewardType)int.Parse (parts[pos++]);
			result.ClearRewardID = int.Parse (parts[pos++]);
			result.ClearRewardGrade =  (ItemGradeType)int.Parse (parts[pos++]);
			result.ClearRewardValue = int.Parse (parts[pos++]);
			result.EquipCodeMin = int.Parse (parts[pos++]);
			result.EquipCodeMax = int.Parse (parts[pos++]);
			// EquipParts is stored as the raw cell text; no splitting or parsing happens here.
			result.EquipParts = parts[pos++];
			result.EquipGrade[0] =  int.Parse (parts[pos++]);
			result.EquipGrade[1] =  int.Parse (parts[pos++]);
			result.EquipGrade[2] =  int.Parse (parts[pos++]);
			result.EquipGrade[3] =  int.Parse (parts[pos++]);
			result.EquipGrade[4] =  int.Parse (parts[pos++]);
			result.EquipGrade[5] =  int.Parse (parts[pos++]);
			result.RareCodeMin = int.Parse (parts[pos++]);
			result.RareCodeMax = int.Parse (parts[pos++]);
			result.RareParts = parts[pos++];
			result.RareGrade[0] =  int.Parse (parts[pos++]);
			result.RareGrade[1] =  int.Parse (parts[pos++]);
			result.RareGrade[2] =  int.Parse (parts[pos++]);
			result.RareGrade[3] =  int.Parse (parts[pos++]);
			result.RareGrade[4] =  int.Parse (parts[pos++]);
			result.RareGrade[5] =  int.Parse (parts[pos++]);
			result.PetCodeMin = int.Parse (parts[pos++]);
			result.PetCodeMax = int.Parse (parts[pos++]);
			result.PetAttribute = parts[pos++];
			result.PetGrade[0] =  int.Parse (parts[pos++]);
			result.PetGrade[1] =  int.Parse (parts[pos++]);
			result.PetGrade[2] =  int.Parse (parts[pos++]);
			result.PetGrade[3] =  int.Parse (parts[pos++]);
			result.PetGrade[4] =  int.Parse (parts[pos++]);
			result.PetGrade[5] =  int.Parse (parts[pos++]);
			result.MoneyID = int.Parse (parts[pos++]);
			result.MoneyMin = int.Parse (parts[pos++]);
			result.MoneyMax = int.Parse (parts[pos++]);
			// Groups of four cells from 60 onward fill RewardID, MinNum, MaxNum and RewardChance
			// at the same slot.
			result.RewardID[0] =  int.Parse (parts[pos++]);
			result.MinNum[0] =  int.Parse (parts[pos++]);
			result.MaxNum[0] =  int.Parse (parts[pos++]);
			result.RewardChance[0] =  int.Parse (parts[pos++]);
			result.RewardID[1] =  int.Parse (parts[pos++]);
			result.MinNum[1] =  int.Parse (parts[pos++]);
			result.MaxNum[1] =  int.Parse (parts[pos++]);
			result.RewardChance[1] =  int.Parse (parts[pos++]);
			result.RewardID[2] =  int.Parse (parts[pos++]);
			result.MinNum[2] =  int.Parse (parts[pos++]);
			result.MaxNum[2] =  int.Parse (parts[pos++]);
			result.RewardChance[2] =  int.Parse (parts[pos++]);
			result.RewardID[3] =  int.Parse (parts[pos++]);
			result.MinNum[3] =  int.Parse (parts[pos++]);
			result.MaxNum[3] =  int.Parse (parts[pos++]);
			result.RewardChance[3] =  int.Parse (parts[pos++]);
			result.RewardID[4] =  int.Parse (parts[pos++]);
			result.MinNum[4] =  int.Parse (parts[pos++]);
			result.MaxNum[4] =  int.Parse (parts[pos++]);
			result.RewardChance[4] =  int.Parse (parts[pos++]);
			result.ClearTime[0] =  int.Parse (parts[pos++]);
			result.ClearTime[1] =  int.Parse (parts[pos++]);
			result.ClearTime[2] =  int.Parse (parts[pos++]);
			result.ClearTime[3] =  int.Parse (parts[pos++]);
			result.ClearExp[0] =  int.Parse (parts[pos++]);
			result.ClearExp[1] =  int.Parse (parts[pos++]);
			result.ClearExp[2] =  int.Parse (parts[pos++]);
			result.ClearExp[3] =  int.Parse (parts[pos++]);
			result.ClearExp[4] =  int.Parse (parts[pos++]);
			result.ClearGold[0] =  int.Parse (parts[pos++]);
			result.ClearGold[1] =  int.Parse (parts[pos++]);
			result.ClearGold[2] =  int.Parse (parts[pos++]);
			result.ClearGold[3] =  int.Parse (parts[pos++]);
			result.ClearGold[4] =  int.Parse (parts[pos++]);
			// Cell 94 closes the row. If it is missing, IndexOutOfRangeException is thrown after
			// every earlier field has been read into an object that is never returned.
			result.Pstone = int.Parse (parts[pos++]);
			return result;
		}
    }
}
