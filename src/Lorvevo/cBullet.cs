using UnityEngine;
using Lorvevo.Library;//my namespace tools

namespace Lorvevo
{
	[RequireComponent(typeof(Rigidbody))]
	public class cBullet : MonoBehaviour
	{
		public LayerMask hitLayer = 0;
		[Range(0, 1000)][SerializeField] private float speed = 20;
		[Range(0, 0.25f)]
		[Tooltip("Speed varition helps preventing next High-speed bullet to be rendered exactly where  previous bullet was and make the illusion of standing bullets in a low-FPS environment. \n (like when Camera Shutter Speed Synchronized with Helicopter Blade Freq.) \nHowever can cause bullets of high frequency fire trail hit each other.!")]
		[SerializeField] private float speedVariotion = 0.05f;
		[Tooltip("The length of trail is by default equal to the distance bullet travels each frame.\n You can modify this length by use of this multiplier.")]
		[Range(0, 1000)][SerializeField] private float trailLength = 1;
		[SerializeField] private string damageMessage = "DealDamage";

		[SerializeField] private bool debug = false;
		/// <summary>
		/// this is added to help bullets hit targets that are near the bullet without actually being hit by the bullet.
		/// for example when the bullet is absolutely parallel to the target surface and still it hasn't hit the surface it should hit, so
		/// </summary>
		private float hitInAdvance  = 0.25f;


		//==============

		private Transform  shooter	 = null;
		private float      damageValue;
		private float      currentSpeed;
		private bool       isPooled      = false;

		private Rigidbody  rigidBody     = null;
		private Vector3    startPosition = Vector3.zero;
		private Vector3    lastPosition  = Vector3.zero;

		private LineRenderer lineRenderer = null;
		private void OnEnable() {
			startPosition = transform.position;
			lastPosition = transform.position;
			// Each enable picks a speed within ±speedVariotion of the configured speed, so a pooled
			// bullet never drifts from one reuse to the next.
			currentSpeed = speed + Random.Range(speed * -speedVariotion, speed * speedVariotion);
			rigidBody = GetComponent<Rigidbody>();
			if (rigidBody) {
				rigidBody.velocity = currentSpeed * transform.forward;
			}

			lineRenderer = GetComponent<LineRenderer>();
			if (lineRenderer) {
				lineRenderer.SetPosition(0, transform.position);
				lineRenderer.SetPosition(1, transform.position);
			}
		}


		private void Update() {
			if (lineRenderer) {
				lineRenderer.SetPosition(0, transform.position);
				lineRenderer.SetPosition(1, transform.position - transform.forward * currentSpeed * Time.deltaTime * trailLength);
			}

			RaycastHit hit;
			Vector3 fromPos = lastPosition;
			// The sweep runs from last frame's position to hitInAdvance past the current one, so
			// fast bullets never tunnel between frames and surfaces just ahead still register.
			Vector3 toPos = transform.position + transform.forward * hitInAdvance;

			bool result = Physics.Linecast(fromPos, toPos, out hit, hitLayer);

			if (debug) {
				if (result) {
					Debug.Break();
					Debug.Log("Bullet hits:" + hit.collider.name);
				}
				Debug.DrawLine(fromPos, toPos, Color.red);
			}

			if (result) {
				if (!hit.collider) { return; }

				if (shooter != null) {
					// Hits on the shooter's own hierarchy deal no damage, but the bullet is still
					// removed below.
					if (!hit.collider.transform.IsChildOf(shooter)) {
						HitInfo hitInfo = new HitInfo();
						hitInfo.sender = shooter;
						hitInfo.receiver = hit.collider.transform;
						hitInfo.damageValue = damageValue;
						hitInfo.position = hit.point;
						hitInfo.normal = hit.normal;
						hitInfo.distance = hit.distance;
						hit.collider.gameObject.SendMessage(damageMessage, hitInfo, SendMessageOptions.DontRequireReceiver);
					}
				}
				else {
					Debug.Log("Bullet Not Initialize! (Shooter and Damage Data must be set by the gun)");
				}

				if (isPooled) {
					gameObject.SetActive(false);
				}
				else {
					Destroy(gameObject);
				}
			}

			// Not reached after a hit because the bullet is removed or disabled first.
			lastPosition = transform.position;
		}




		/// <summary>
		/// Must be called by the gun after spawning. Until then a hit deals no damage and only
		/// logs.
		/// </summary>
		public void Init(Transform _shooter, float _damage, bool _isPooled) {

			shooter   = _shooter;
			damageValue = _damage;
			isPooled  = _isPooled;
		}
	}
}
