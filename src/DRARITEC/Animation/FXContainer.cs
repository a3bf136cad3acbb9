/*
 * Holds a named list of FX entries on a GameObject and plays them as pooled instances. Play finds
 * an entry by name and stops any instance already playing under that name. It then pops a new
 * instance from PoolManagerSingleton under a mount transform, passes mount points to an
 * IMountableFX component if one is present, and records the instance in _playingFxs. Stop and
 * OnDestroy end instances through PlayingFX, which stops the PrefabFX, deactivates the object and
 * pushes it back to the pool. At most one instance per entry name is tracked at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Unity.ObjectPool;
using UnityEngine;

namespace DRARITEC.Animation
{
	public class FXContainer: MonoBehaviour
	{
		public IEnumerable<FXContainerEntry> ContainerEntries
		{
			get { return _containerEntries; }
		}

		public void OnDestroy()
		{
			foreach (var playingFxPair in _playingFxs)
			{
				playingFxPair.Value.Stop();
			}
			_playingFxs.Clear();
		}

		public void AddNewEntry()
		{
			_containerEntries.Add(new FXContainerEntry());
		}

		public void RemoveEntry(FXContainerEntry entry)
		{
			if (_containerEntries.Contains(entry))
			{
				_containerEntries.Remove(entry);
			}
		}

		public void Play(string entryName, IEnumerable<GameObject> mountPoints)
		{
			// FirstOrDefault means that when entry names are duplicated, only the first matching
			// entry is ever played.
			var fxEntry = _containerEntries.FirstOrDefault(ci => ci.EntryName == entryName);

			if (fxEntry == null)
			{
				Debug.LogError($"Either couldn't find FXEntry for \"{entryName}\" or something is missing inside it.");
				return;
			}

			if (fxEntry.PrefabFX == null)
			{
				Debug.LogError("Missing prefab on " + fxEntry.EntryName);
				return;
			}

			// An empty sequence aborts here, before anything is popped from the pool.
			if (mountPoints.Count() == 0)
			{
				Debug.LogError("Missing mount point on " + fxEntry.EntryName);
				return;
			}

			PlayingFX playingFX;

			// Replaying an entry restarts it: the earlier instance is stopped and returned before
			// the new one is popped, which also keeps the Add below from meeting a duplicate key.
			if (_playingFxs.TryGetValue(entryName, out playingFX))
			{
				playingFX.Stop();
				_playingFxs.Remove(entryName);
			}

			// The pooled instance is parented to the first mount point even if that point is null
			// and skipped below.
			var poolObject = PoolManagerSingleton.Pop(fxEntry.PrefabFX.gameObject, Vector3.zero, mountPoints.First().transform, true);
			var fx = poolObject.Instance.GetComponent(typeof(IMountableFX)) as IMountableFX;

			if (fx != null)
			{
				int i = 0;

				// Only non-null points use up an index, so for points [A, null, B], A gets index
				// 0, B gets index 1, and the null is logged.
				foreach (var point in mountPoints)
				{
					if (point != null)
					{
						fx.SetMountPoint(i++, point.transform);
					}
					else
					{
						Debug.LogError("Null mount point for '" + fxEntry.EntryName + "'");
					}
				}

				// Too few valid points only logs an error; the instance still plays, and the
				// remaining slots keep whatever they held.
				if (i < fx.MountPointsCount)
				{
					Debug.LogError("Not enougth mount points for '" + fxEntry.EntryName + "'");
				}
			}

			playingFX = new PlayingFX(poolObject);
			// Play returns the same PlayingFX, so that object is what gets stored.
			_playingFxs.Add(entryName, playingFX.Play());
		}

		/// <summary>
		/// Uses the entry's DefaultMount both as the parent and as mount point 0.
		/// </summary>
		public void Play(string entryName)
		{
			var fxEntry = _containerEntries.FirstOrDefault(ci => ci.EntryName == entryName);

			if (fxEntry == null)
			{
				Debug.LogError($"Either couldn't find FXEntry for \"{entryName}\" or something is missing inside it.");
				return;
			}

			if (fxEntry.PrefabFX == null)
			{
				Debug.LogError("Missing prefab on " + fxEntry.EntryName);
				return;
			}

			if (fxEntry.DefaultMount == null)
			{
				Debug.LogError("Missing even default mount point on " + fxEntry.EntryName);
				return;
			}

			PlayingFX playingFX;

			if (_playingFxs.TryGetValue(entryName, out playingFX))
			{
				playingFX.Stop();
				_playingFxs.Remove(entryName);
			}

			var poolObject = PoolManagerSingleton.Pop(fxEntry.PrefabFX.gameObject, Vector3.zero, fxEntry.DefaultMount.transform, true);
			var fx = poolObject.Instance.GetComponent(typeof(IMountableFX)) as IMountableFX;

			if (fx != null)
			{
				int i = 0;
				fx.SetMountPoint(i++, fxEntry.DefaultMount.transform);
			}

			playingFX = new PlayingFX(poolObject);
			_playingFxs.Add(entryName, playingFX.Play());
		}

		public void Stop(string entryName)
		{
			PlayingFX playingFX;

			if (_playingFxs.TryGetValue(entryName, out playingFX))
			{
				playingFX.Stop();
				_playingFxs.Remove(entryName);
			}
		}

		/// <summary>
		/// Reads the count from the prefab's own IMountableFX component rather than from a live
		/// instance. It falls back to 1 when the entry, the prefab or the component is missing,
		/// which matches the single default mount used by Play(string).
		/// </summary>
		public int GetMountPointsCount(string entryName)
		{
			var fxEntry = _containerEntries.FirstOrDefault(ci => ci.EntryName == entryName);

			if (fxEntry != null)
			{
				var fx = GetMountableFX(fxEntry);
				if (fx != null)
					return fx.MountPointsCount;
			}
			return 1;
		}

		private static IMountableFX GetMountableFX(FXContainerEntry entry)
		{
			if (entry.PrefabFX == null)
				return null;

			// Only the first IMountableFX component on the prefab is used.
			var components = entry.PrefabFX.gameObject.GetComponents(typeof(IMountableFX));

			if (components != null && components.Length > 0)
				return components[0] as IMountableFX;

			return null;
		}

		/// <summary>
		/// A new component starts with one placeholder entry.
		/// </summary>
		[SerializeField]
		private List<FXContainerEntry> _containerEntries = new List<FXContainerEntry>
		{
			new FXContainerEntry
			{
				EntryName = "New Entry",
			},
		};

		/// <summary>
		/// Not serialized: tracks only instances started at runtime, keyed by entry name.
		/// </summary>
		private IDictionary<string, PlayingFX> _playingFxs = new Dictionary<string, PlayingFX>();
	}

	/// <summary>
	/// Wraps one popped pool object; Stop acts only once Play has found a PrefabFX on the instance.
	/// </summary>
	internal class PlayingFX
	{
		private readonly PoolObject _poolObject;
		private DRARITEC.Unity.PrefabFX _prefabFx;

		public PlayingFX(PoolObject poolObject)
		{
			_poolObject = poolObject;
		}

		public PlayingFX Play()
		{
			if (_poolObject.Instance != null)
			{
				_prefabFx = _poolObject.Instance.GetComponent<DRARITEC.Unity.PrefabFX>();
				_prefabFx.Play(null);
			}

			return this;
		}

		public void Stop()
		{
			if (_prefabFx != null)
			{
				_prefabFx.Stop(true);
				_poolObject.Instance.SetActive(false);
				PoolManagerSingleton.Push(_poolObject, true);
			}
		}
	}
}
