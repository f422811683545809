using UnityEngine;

namespace TorsaLio
{
	public enum StageClearLevel
	{
		/// <summary>
		/// S is zero and NONE is 5, so here a lower value means a better grade.
		/// </summary>
		STATE_CLEAR_LEVEL_S = 0,
		STATE_CLEAR_LEVEL_A = 1,
		STATE_CLEAR_LEVEL_B = 2,
		STATE_CLEAR_LEVEL_C = 3,
		STATE_CLEAR_LEVEL_D = 4,
		STATE_CLEAR_LEVEL_NONE = 5,
	}

	public enum StageClearMode
	{

		/// <summary>
		/// 다음 스테이지 돌입 불가
		/// </summary>
		Again_Stage = 0,

		/// <summary>
		/// 다음 스테이지 기록 안함
		/// </summary>
		Ok_Stage = 1,

		/// <summary>
		/// 다음 스테이지 돌입
		/// </summary>
		Next_Stage = 2,

	} // StageClearMode


	/// <summary>
	/// 스테이지 클리어 등급
	/// </summary>
	public enum StageClearState
	{
		/// <summary>
		/// Here the grades rise from kClear_D (2) to kClear_S (6), the reverse of StageClearLevel.
		/// Convert between the two by mapping, not by value.
		/// </summary>
		kLock,

		kOpen,
		kClear_D,
		kClear_C,
		kClear_B,
		kClear_A,
		kClear_S,

		kReward,
	}


} // TorsaLio
