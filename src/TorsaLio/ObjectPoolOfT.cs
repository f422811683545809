/*
 * Recycles instances per closed type T through a static queue shared by all callers of that type.
 * New dequeues a freed instance or constructs a new one when the queue is empty. Free enqueues an
 * instance for reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace TorsaLio
{
	public class ObjectPool<T> where T : new()
	{
		private const int kDefaultPoolSize = 100;
		private static Queue<T> _pool;
		public static T New()
		{
			if (_pool == null)
			{
				_pool = new Queue<T>(kDefaultPoolSize);
			}
			if (_pool.Count <= 0)
			{
				return new T();
			}

			return _pool.Dequeue();

		}

		public static void Free(T obj)
		{
			_pool.Enqueue(obj);
		}



	}
}
