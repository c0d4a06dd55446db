using UnityEngine;

namespace Sydelio.Common
{
	/// <summary>
	/// Put on every object a pool makes; it knows the container the object returns to.
	/// </summary>
	public class PoolBehaviour : MonoBehaviour
	{
		internal PoolContainer Container;

		public void Despawn()
		{
			if (Container != null)
				Container.Despawn(this);
		}

		private void OnDestroy()
		{
			if (Container != null)
				Container.Forget(this);
		}
	}
}
