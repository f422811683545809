namespace TorsaLio
{
	/// <summary>
	/// kCoolTime is zero, so a default SkillStep reads as cooling down rather than ready.
	/// </summary>
	public enum SkillStep
	{
		kCoolTime,          // 쿨타임중. 몇초 남음
		kReady,             // 사용 가능
		kCasting,           // 캐스팅
		kCastingComplete,   // 캐스팅 완료
		kCast,              // 발동
		kCastingBuf,        // 버프 캐스팅
	}

} // TorsaLio
