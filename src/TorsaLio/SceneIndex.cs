/*
 * Scene identifiers numbered from kNone at 0, kept in declaration order.
 */
using UnityEngine;

using TorsaLio;

namespace TorsaLio
{
	public enum SceneIndex
	{
		kNone,
		kLogo,
		KLogin,
		kHeroSelect,

		kTown,
		kCheat,

		kInGame,
		kInventory,
		kSkill,
		kShop,
		kFashionMagicShop,
		kSmith,
		kSmithUpgrade,
		kSmithPromotion,
		kSmithCompose,
		kSmithSetOptionCarving,

		kStory,

		kStageInfo,

		kAbyssBreak,

		kChallengeMap,

		kArenaMain,
		kArena1vs1,
		kArena3vs3,

		kRaid,
		kRaidRoom,

		kSpiritIsland,
		kSpiritIslandStage,

		kWorldGate,
		kSkyAltar,

		kDungeon,
		kDungeonLobby,

		kPetAcademy,
		kPetUpgrade,
		kPetAbilityCarving,
		kPetPromote,

		kProlog,

		kEventMission,
		kAchievement,

		kFriend,

		kArenaPVP,

		kPetCombine,
		kSmithMix,

		kGuild,
		kGuildInventory,

		kItemCollection,

		kAlchemy,
		kAlchemyEquipChange,
		kAlchemyPartsChange,
		kAlchemySetOptionChange,

		kArcade,
		kArcadeRoom,

		kOrbCarving,

		kSmithTrans,

		/// <summary>
		/// kCount is 53 and kDemoSystemArcade 54, so a loop bounded by kCount never reaches
		/// kDemoSystemArcade; new scenes must go before kCount to stay counted.
		/// </summary>
		kCount,
		kDemoSystemArcade,
	}
}
