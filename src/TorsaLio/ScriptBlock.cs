/*
 * An offset pair that New and Free recycle through ObjectPool<ScriptBlock>'s static queue.
 */
using UnityEngine;

namespace TorsaLio
{
	public class ScriptBlock : ObjectPool<ScriptBlock>
	{
		public int _offset;
		public int _end_offset;
	}
}
