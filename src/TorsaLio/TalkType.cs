/*
 * Talk actions with explicit values 0 to 3; kCount is 4.
 */
using UnityEngine;

namespace TorsaLio
{
	public enum TalkType
	{
		kTalk = 0,                      // 말하기
		kOpen = 1,                      // 등장
		kClose = 2,                     // 퇴장
		kClick = 3,                     // 클릭하면
		kCount,
	}
}
