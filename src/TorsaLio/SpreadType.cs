using UnityEngine;
using UnityEngine.Serialization;


using TorsaLio;

#pragma warning disable 0649

namespace TorsaLio
{
	// Projectile || Flat || Target 스킬에서 이펙트의 이동 경로나 퍼짐 모양 자체를 결정하는 타입 정의
	public enum SpreadType
	{
		/// <summary>
		/// kNone is zero. The Player and Rect groups both run Forward, Back, Push, Pull, so
		/// kPlayerForward is 1 and kRectForward is 5, four apart.
		/// </summary>
		kNone,

		kPlayerForward,
		kPlayerBack,
		kPlayerPush,
		kPlayerPull,

		kRectForward,
		kRectBack,
		kRectPush,
		kRectPull,
	}

} // TorsaLio
