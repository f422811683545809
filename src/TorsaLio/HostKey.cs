/*
 * Named integer keys from 0 to 5, with kNone (-1) meaning no key and a separate kCount constant.
 */
using UnityEngine;

namespace TorsaLio
{
	public class HostKey
	{
		public const int kNone = -1;

		public const int kBase = 0;
		public const int kCondition = 1;
		public const int kStatTimer = 2, kStatState = 3;
		public const int kFinalTimer = 4, kFinalState = 5;

		public const int kCount = 7;
	}
}
