using UnityEngine;

namespace Lorvevo
{
	/// <summary>
	/// A character's health. Each hit alerts its cAgentCognition toward the attacker, and the
	/// hit that empties it makes the character's Death run.
	/// </summary>
	public class cHealth : MonoBehaviour
	{
		[SerializeField] private float health = 100f;

		public bool IsAlive { get { return health > 0; } }

		public void DealDamage(HitInfo hitInfo) {
			// A dead character takes no more hits.
			if (!IsAlive) {
				return;
			}

			health -= hitInfo.damageValue;
			cAgentCognition cognition = GetComponent<cAgentCognition>();
			if (cognition) {
				// A hit carries no force.
				cognition.OnHealthDamage(hitInfo.damageValue, hitInfo.position, Vector3.zero, hitInfo.sender.gameObject, hitInfo.receiver.GetComponent<Collider>());
			}

			if (!IsAlive) {
				GetComponent<cCharCtrl>()?.Death();
			}
		}
	}
}
