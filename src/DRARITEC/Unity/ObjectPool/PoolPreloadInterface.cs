/*
 * MonoBehaviour exposing its serialized PreloadData list, unchanged, as the preload data source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	public class PoolPreloadInterface : MonoBehaviour, IPreloadDataSource
	{
		public List<PoolPreloadData> PreloadData;
		public IEnumerable<PoolPreloadData> PoolPreloadData { get { return PreloadData; } }
	}
}
