using UnityEngine;

namespace Lorvevo {
	public struct HitInfo {
		public Transform sender;
		public Transform receiver;
		public float damageValue;
		public Vector3 position;
		public Vector3 normal;
		public float distance;

	}
	public class Toolz
	{
		/// <summary>
		/// Walks up at most 100 levels, starting with self, and stops past the root with the
		/// default.
		/// </summary>
		public static T FindParentOfType<T>(Transform self) {
			for (int i = 0; i < 100 && self != null; ++i) {
				T obj = self.GetComponent<T>();
				if (obj != null) {
					return obj;
				}

				self = self.parent;
			}
			return default(T);
		}
	}
}
