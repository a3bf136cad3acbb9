/*
 * Preload entry: original, capacity for a new stack, and idle instances to build.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	[Serializable]
	public class PoolPreloadData
	{
		public GameObject Original;
		public int Capacity;
		public int ObjectCount;

		public PoolPreloadData(GameObject obj)
		{
			Original = obj;
		}
	}
}
