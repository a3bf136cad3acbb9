/*
 * Tracks a lock that stays held while any key object holds it. Keys are weak references, so a
 * collected key stops counting once Cleanup runs, which Lock and Unlock both do first. Changed
 * fires true on the first lock and false when the last key unlocks, and the instance converts to
 * bool as IsLocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic
{
	public class MultiLock
	{
		// ReSharper disable once EventNeverSubscribedTo.Global
		public event Action<bool> Changed;
		/// <summary>
		/// Dead weak references still count here until the next Cleanup, so this can stay true
		/// after every key has been collected.
		/// </summary>
		public bool IsLocked { get { return _keys.Count > 0; } }

		public static bool operator true(MultiLock l) {
			return l.IsLocked;
		}

		public static bool operator false(MultiLock l) {
			return !l.IsLocked;
		}
		
		public void Cleanup()
		{
			_keys.RemoveAll(x => x == null || !x.IsAlive);
		}
		
		public bool IsLockedBy(object key)
		{
			if (key == null)
				return false;
			
			foreach (var m in _keys.Where(m => m != null && m.IsAlive && m.Target == key)) {
				return true;
			}
			return false;
		}

		// returns true on first lock
		public bool Lock(object key) {
			
			if (key == null)
				throw new ArgumentNullException("key");

			var wasLocked = IsLocked;
			
			Cleanup();

			// Keys compare by reference, so locking twice with the same object adds one entry and
			// one Unlock frees it.
			if (_keys.All(x => x.Target != key)) {
				_keys.Add(new WeakReference(key));
			}

			if (!wasLocked && IsLocked)
			{
				if (Changed != null) 
					Changed(true);
				return true;
			}

			return false;
		}

		public static implicit operator bool (MultiLock d) {
			return d.IsLocked;
		}

		/// <summary>
		/// Both operators change and return the same instance, so l += key locks l itself.
		/// </summary>
		public static MultiLock operator +(MultiLock l, object o) {
			l.Lock(o);
			return l;
		}

		public static MultiLock operator -(MultiLock l, object o) {
			l.Unlock(o);
			return l;
		}

		/// <summary>
		/// A true unlock argument calls Unlock, and false calls Lock; the result is that call's
		/// result.
		/// </summary>
		public bool Toggle(bool unlock, object owner)
		{
			return unlock
				? Unlock(owner) 
				: Lock(owner);
		}

		// Unlock returns true if lock is open
		public bool Unlock(object key) {

			if (key == null)
				throw new ArgumentNullException("key");
			
			var iAmHere = IsLocked;
			
			Cleanup();
			
			_keys.RemoveAll(x => x != null && x.Target == key);

			if (iAmHere && !IsLocked) {
				if (Changed != null)
					Changed(false);
				return true;
			}

			return false;
		}
		
		readonly List<WeakReference> _keys = new List<WeakReference>();
	}
}
