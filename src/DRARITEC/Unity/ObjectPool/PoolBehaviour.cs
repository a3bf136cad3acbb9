/*
 * Base for components on pooled objects: the owning PoolObject drives Initialize, Activate and
 * Deactivate, and each toggles enabled around its hook, enabling before OnActivate and disabling
 * after OnDeactivate, so both hooks run while the component is enabled.
 */
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	public abstract class PoolBehaviour : MonoBehaviour
	{
		public PoolObject PoolObject { get; private set; }

		internal void Initialize(PoolObject poolObject)
		{
			PoolObject = poolObject;
			enabled = false;
			OnInitialize();
		}

		internal void Activate()
		{
			enabled = true;
			OnActivate();
		}

		internal void Deactivate()
		{
			OnDeactivate();
			enabled = false;
		}

		protected abstract void OnInitialize();
		protected abstract void OnActivate();
		protected abstract void OnDeactivate();
	}
}
