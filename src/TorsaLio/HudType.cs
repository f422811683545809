/*
 * HUD element kinds numbered from kHealNum at 0, with aliases that share values of earlier
 * members.
 */
namespace TorsaLio
{
	public enum HudType
	{
		kHealNum,
		kAttackDamage,
		kAttackCritical,
		kSpellDamage,
		kSpellCritical,
		kGage,
		kWaveInfo,
		kGoRight,
		kGoLeft,
		kBossGage,
		kCutScene,
		kCombo,
		kLevelUp,
		kRadiation,
		kNoticeMessage,
		kID,
		kAggroMark,
		kSpeechBalloon,

		kExclamationMark,

		kBubbleNormal,
		kBubbleShout,
		kBubbleWhisper,
		kBubbleDouchbag,
		kBubbleBigShout,

		kEmoExclamation,
		kEmoBigExclaim,
		kEmoQuestion,
		kEmoChaos,
		kEmoSilence,
		kEmoTears,
		kEmoAngry,
		kEmoColdsweat,
		kEmoAnnoying,
		kEmoHeart,
		kEmoEnjoy,

		kBattleRound,
		kScritpNotice,

		kGimmickBomb,
		kGimmickExtermination,
		kGimmickEyes,
		kGimmickLightningRod,
		kGimmickRecovery,
		kGimmickShield,

		kHeroMark,

		/// <summary>
		/// kEnd is 44 and kCount 45, which equals the number of values before kCount, kEnd
		/// included.
		/// </summary>
		kEnd,
		kCount,

		/// <summary>
		/// The aliases reuse 37 and 23, so they add no slot, and ToString on those values may print
		/// either name.
		/// </summary>
		kGimmick1 = kGimmickBomb,		// 기믹 HUD 의 첫 종류 (InGameHud.PlayGimmick 의 kind 1)
		kMonologue = kBubbleBigShout,	// 말풍선의 마지막 종류 (InGameHud.DeleteHud 가 지우는 범위의 끝)
	}
}
