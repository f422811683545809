/*
 * Declares the twenty identifiers, 8501 through 8520, that tag the remote calls of this
 * Nettention.Proud protocol, plus an array gathering them all in one place.
 */
using Nettention.Proud; 
namespace FieldC2C 
{ 
	class Common
	{ 
		/// <summary>
		/// Values are distinct and run consecutively from 8501, so a new call given the next free
		/// number stays unique within this class.
		/// </summary>
		public const RmiID HeroMove = (RmiID)8501; 
		public const RmiID HeroSkill = (RmiID)8502; 
		public const RmiID HeroDamageFromMonster = (RmiID)8503; 
		public const RmiID HeroDie = (RmiID)8504; 
		public const RmiID HeroRevive = (RmiID)8505; 
		public const RmiID MonsterMove = (RmiID)8506; 
		public const RmiID MonsterSkill = (RmiID)8507; 
		public const RmiID MonsterDamage = (RmiID)8508; 
		public const RmiID MonsterDie = (RmiID)8509; 
		public const RmiID CustomAnalyze = (RmiID)8510; 
		public const RmiID SimpleChatting = (RmiID)8511; 
		public const RmiID HeroDamageFromPlayer = (RmiID)8512; 
		public const RmiID MonsterPartBreak = (RmiID)8513; 
		public const RmiID SendHitOption = (RmiID)8514; 
		public const RmiID MonsterHitOptionFromHero = (RmiID)8515; 
		public const RmiID HeroHitOptionFromMonster = (RmiID)8516; 
		public const RmiID MonsterAttackTarget = (RmiID)8517; 
		public const RmiID UnreliableDataMessage = (RmiID)8518; 
		public const RmiID ReliableDataMessage = (RmiID)8519; 
		public const RmiID ReliableDataSuperPeerMessage = (RmiID)8520; 
		/// <summary>
		/// Lists each of the twenty constants exactly once, in ascending numeric order. A constant
		/// added above is missing here until it is listed too.
		/// </summary>
		public static RmiID[] RmiIDList = 
		{ 
			HeroMove, 
			HeroSkill, 
			HeroDamageFromMonster, 
			HeroDie, 
			HeroRevive, 
			MonsterMove, 
			MonsterSkill, 
			MonsterDamage, 
			MonsterDie, 
			CustomAnalyze, 
			SimpleChatting, 
			HeroDamageFromPlayer, 
			MonsterPartBreak, 
			SendHitOption, 
			MonsterHitOptionFromHero, 
			HeroHitOptionFromMonster, 
			MonsterAttackTarget, 
			UnreliableDataMessage, 
			ReliableDataMessage, 
			ReliableDataSuperPeerMessage, 
		}; 
	} 
} 
