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

		kEnd,
		kGimmick1,
		kMonologue,
		kCount,
	}
}
