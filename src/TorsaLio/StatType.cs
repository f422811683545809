namespace TorsaLio
{
	/// <summary>
	/// Values are implicit from kNone = 0, so inserting a member shifts every later stat. The
	/// resist, AddDamage and DecreaseDamage runs each list their conditions in the same order as
	/// UnusualCondition, from kBurn to kCaptive.
	/// </summary>
	public enum StatType
	{
		kNone,

		kAttack,
		kSpell,
		kAttackDefense,
		kSpellDefense,

		kMoveSpeed,

		kAttackPenetration,
		kSpellPenetration,

		kCriticalDamage,
		kCriticalDefense,
		kCriticalRate,

		kAdamancy,
		kMaxDamageRate,

		//# 스텟타입 추가시 아래의 각 함수들에 정의 할 것
		//# 0) TorsaLio.StatData.CreateStatInfo
		//# 1) TorsaLio.StatData.CopyToFinal
		//# 2) BaseHeroStatUI.FinalStatUpdate
		//# 2) BaseStatUI.RefreshStat

		kHpMax,
		kHpRegen,

		kMpMax,
		kMpRegen,

		//상태 이상 저항
		kBurnResist,
		kSilenceResist,
		kPoisonResist,
		kBleedingResist,
		kStunResist,
		kFrostbiteResist,	// 동상 - 이동속도와 공격속도가 느려지고 방어도가 증가
		kSlowResist,		// 둔화 - 이동속도 공격속도 방어도가 감소
		kFearResist,		//심신미약 - 스킬 난사
		kCaptiveResist,

		kAttackPercent,
		kSpellPercent,

		kAttackDefensePercent,
		kSpellDefensePercent,

		kDamagePercent,

		kKnockbackResist,
		kKnockdownResist,
		kUpperResist,
		kAirhitResist,
		kNormalKnockdownResist,
		kNormalUpperResist,
		kBehitResist,

		kCoolingTimeReduce,			//쿨타임 감소.

		kDamageDecreasePercent,		// 받는 데미지 증가/감소

		kAttackDamagePercent,		// 일반 공격 데미지 증가 ,감소, 기간제
		kAttackDamageDecreasePercent,

		kSpellDamagePercent,		// 스킬 공격 데미지 증가, 감소, 기간제
		kSpellDamageDecreasePercent,

		kUpsetCondition,
		kUpsetConditionClear,
		kAllUpsetConditionClear,

		kSuperarmor,
		kUntouchable,

		// 특정 상태이상일 때 받는 데미지 증가/감소
		kBurnAddDamage,
		kSilenceAddDamage,
		kPoisoningAddDamage,
		kBleedingAddDamage,
		kFaintingAddDamage,
		kFreezeAddDamage,
		kSlowAddDamage,
		kFearAddDamage,
		kCaptiveAddDamage,

		// 특정 상태이상 일 때 받는 데미지 증가/감소
		kBurnDecreaseDamage,
		kSilenceDecreaseDamage,
		kPoisoningDecreaseDamage,
		kBleedingDecreaseDamage,
		kFaintingDecreaseDamage,
		kFreezeDecreaseDamage,
		kSlowDecreaseDamage,
		kFearDecreaseDamage,
		kCaptiveDecreaseDamage,

		kEnergyShield,
		kEnergyShieldRate,

		kDamageReflection,

		kMoveSpeedRate,

		kAllResist,
		kCoolingTimeReduceRate,

		kCooltimeLength,
		kCooltimeSpeed,

		kHpMaxRate,
		kHpRegenRate,
		kHPRegenHit,

		kMpMaxRate,
		kMpRegenRate,
		kMPRegenHit,

		// 스킬 옵션 시스템 정의
		kSkillAttackDamage,
		kSkillSpellDamage,
		kSkillRange,
		kSkillRangeRate,
		kSkillMpUse,
		kSkillMpUseRate,

		kSpRegen,
		kSpRegenRate,

		//# 스텟타입 추가시 아래의 각 함수들에 정의 할 것
		//# 0) TorsaLio.StatData.CreateStatInfo
		//# 1) TorsaLio.StatData.CopyToFinal
		//# 2) BaseHeroStatUI.FinalStatUpdate
		//# 2) BaseStatUI.RefreshStat

		kHpRegenPerMaxHp,
		kHpRegenPerCurrentHp,
		kHpRegenPerSkillAttack,
		kHpRegenPerMaxHpPerSec,
		kHpRegenPerCurrentHpPerSec,
		kHpRegenHitDamage,

		kMpRegenPerMaxMp,
		kMpRegenPerCurrentMp,
		kMpRegenPerSkillAttack,
		kMpRegenPerMaxMpPerSec,
		kMpRegenPerCurrentMpPerSec,
		kMpRegenHitDamage,

		kHpRegenMonsterDamage,

		kSummonMonster,

		kSkillUse,

		kBalance,

		kPower,
		kPowerPercent,
		kDefense,
		kDefensePercent,

		kArenaDamagePercent,    // 아레나 대미지 증가
		kArenaDamageDecreasePercent,    // 아레나 대미지 감소

		/// <summary>
		/// kEnd closes the regular stats. The members after it still get values above kEnd, and
		/// Count is one past kMpMaxBonus.
		/// </summary>
		kEnd,
		kHpAdded,
		kHpAddedBonus,
		kHpMaxBonus,
		kMoveSpeedBonus,
		kMpAdded,
		kMpAddedBonus,
		kMpMaxBonus,
		Count,
	}
} //namespace TorsaLio
