using UnityEngine;

namespace TorsaLio
{
	/// <summary>
	/// With no access modifier this enum is internal, unlike the others here. kProcess is zero and
	/// the default.
	/// </summary>
	enum ScriptStep
	{
		kProcess,
		kWaitForSeconds,
		kWaitBehavior,
		kWaitDeath,
		kWaitTalk,				// 말풍선이 모두 끝나기를 기다림
		kWaitAliveEnemys,
		kWaitTutorial,
		kWaitFade,
		kWaitChangeScene,
		kWaitNet,
		kWaitFrame,				// 한 프레임 대기
		kWaitEmptyEnemys,		// 남아있는 적이 없어지기를 기다림
		kWaitHasEnemyHP,		//남아있는 몹이 하나라도 남아있을 경우 대기 (Kill Only Dummy and next)
		kWaitPartBreak,			//파츠 브레이크 모두 끝날때까지...
		kWaitStopScript,		//몬스터가 있는 스크립트 호출 돌입전
		kWaitReadyGame,			//인터라디션 스폰 모션이 끝날때까지. 가장 마지막에 스폰되는 몬스터로 체크한다.
		kWaitEnemyBehavior,		//소환된 몬스터의 행동이 끝날때까지.
	}

} // TorsaLio
