/*
 * Marks a cover point. Awake ensures the object has a SphereCollider, and Start shrinks it and
 * snaps the object onto the nearest navigation mesh point. isValid records whether snapping
 * succeeded and sets the gizmo colour, yellow or red.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Lorvevo
{
	public class cCover : MonoBehaviour
	{
		[SerializeField] private Vector2 dimentions = new Vector2(1, 1);

		[SerializeField] private SphereCollider coverCollider = null;
		[SerializeField] private bool isShort = false;
		[Header("Debug")]
		[SerializeField] private bool drawGizmo = false;

		private bool isValid = true;
		/// <summary>
		/// The largest distance NavMesh.SamplePosition may search from the current position.
		/// </summary>
		private float samplingTolerance = 0.5f;
		private void Awake() {
			if (coverCollider == null) {
				coverCollider = GetComponent<SphereCollider>();
			}
			if (coverCollider == null) {
				coverCollider = gameObject.AddComponent<SphereCollider>();
			}
		}
		void Start()
		{
			if (coverCollider) {
				// A tiny, solid sphere at the pivot, whatever size or offset was set in the
				// editor.
				coverCollider.radius = 0.1f;
				coverCollider.center = Vector3.zero;
				coverCollider.isTrigger = false;
			}

			TryToAdjustPosition();
		}

		// Update is called once per frame
		void Update()
		{

		}

		private void OnDrawGizmos() {
			if (!drawGizmo) { return; }
			if (isValid) {
				Gizmos.color = new Color(1,1,0,0.5f);
			}
			else {
				Gizmos.color = new Color(1, 0, 0, 0.5f);
			}


			Gizmos.DrawWireSphere(transform.position, 0.1f);

			Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
			float height = isShort ? 1 : 2;
			// The box is 1 tall for short cover and 2 otherwise. It is centred half its height up,
			// so its base sits on the pivot.
			Gizmos.DrawCube(0.5f * height * Vector3.up, new Vector3(dimentions.x, height, dimentions.y));
		}


		public void TryToAdjustPosition() {
			if (NavMesh.SamplePosition(transform.position, out NavMeshHit info, samplingTolerance, NavMesh.AllAreas)) {
				isValid = true;
				transform.position = info.position;
			}
			else {
				// The position is left unchanged when no mesh point lies within the tolerance.
				isValid = false;
			}
		}
	}
}
