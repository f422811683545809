/*
 * Integer item identifiers for currencies, energies, inventories and presets, each with a distinct
 * value.
 */
namespace TorsaLio
{
    public class SystemItem
    {
        public const int kCataly = 10000;
        public const int kGold = 10100;
        public const int kTrophy = 10110;
        public const int kDimension_Stone = 10120;
        public const int kDarkworldEnergy = 10210;
        public const int kRaidEnergy = 10220;
        public const int kArenaEnergy = 10230;
        public const int kSkytowerEnergy = 10240;
        public const int kSpiritIslandEnergy = 10250;
        public const int kDungeonEnergy = 10260;
        public const int kBattlefieldEnergy = 10270;

        public const int kItemInventory = 10310;
        public const int kUseItemInventory = 10320;
        public const int kServentInventory = 10330;

        /// <summary>
        /// The preset IDs 10401 and 10402 are consecutive, unlike the tens-spaced IDs above.
        /// </summary>
        public const int kEquipPreset = 10401;
        public const int kSkillPreset = 10402;
    }

}
