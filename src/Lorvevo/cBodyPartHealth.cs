/*
 * Passes damage from a body-part object to the nearest cHealth on itself or a parent, found in
 * Awake. When there is none, hits are dropped.
 */
using UnityEngine;

namespace Lorvevo
{

	public class cBodyPartHealth : MonoBehaviour
    {
		private cHealth health = null;

        private void Awake() {
			health = Toolz.FindParentOfType<cHealth>(transform);
        }
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

		public void DealDamage(HitInfo hitInfo) {
			if (health) {
				health.DealDamage(hitInfo);
			}
		}
	}
}
