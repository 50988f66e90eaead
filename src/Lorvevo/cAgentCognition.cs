using UnityEngine;

namespace Lorvevo {
	[System.Serializable]
	public class EnemyDetection : ColliderQuery {
		[Header("Seeing")]
		public LayerMask obstacleLayers = 0;
		[Range(0, 180)] public float visionAngle = 120f;
		/// <summary>
		/// Nothing in this class reads this value.
		/// </summary>
		public float ignoreHiddenDist = 1.0f;

		[Header("Hearing")]
		[SerializeField] private bool canHear = true;
		[SerializeField, Range(0, 1)] private float hearingThreshold = 0.5f;
		[Header("")]
		[SerializeField] private float coolDown = 10f;

		private Vector3 topTestPoint = Vector3.zero;
		private Vector3 topDistVec = Vector3.zero;
		private Vector3 btmTestPoint = Vector3.zero;
		private Vector3 btmDistVec = Vector3.zero;
		private Vector3 centerTestPoint = Vector3.zero;
		private Vector3 centerDistVec = Vector3.zero;
		private float remainingCooldown;
		private float lastCooldownTime;
		private RaycastHit hit;
		public CharExposedInfo Enemy { get; private set; }
		public Vector3 LastEnemyPosition { get; private set; } = Vector3.zero;
		public bool EnemyVisible { get; private set; }
		public bool IsAlerted { get { return remainingCooldown > 0; } }
		public GameObject AimTarget { get; private set; }
		public float Distance => Vector3.Distance(self.transform.position, LastEnemyPosition);

		public override bool IsValid(Collider col) {
			if (col == null) {
				return false;
			}

			//skip when is not enabled
			if (!IsEnabled) {
				return false;
			}

			//if it's not a good enemy we ignore them
			CharExposedInfo charExposedInfo = col.GetComponentInParent<CharExposedInfo>();
			if (!charExposedInfo || !charExposedInfo.IsAlive) {
				return false;
			}

			//skip is the collider's gameobject is the same as ours
			if (charExposedInfo.gameObject == self) {
				return false;
			}

			//calculate if this enemy is visible or not based on where it stands and where our eyes point at
			centerTestPoint = col.bounds.center;
			centerDistVec = centerTestPoint - eye.Position;
			float centerDist = centerDistVec.magnitude;

			topTestPoint.x = centerTestPoint.x;
			// The top and bottom test points sit 0.05 inside the collider bounds. For a collider 2
			// tall centred at y=1 they are y=1.95 and y=0.05, so the rays aim at the body itself
			// and not at the floor it stands on.
			topTestPoint.y = centerTestPoint.y + col.bounds.extents.y - 0.05f;
			topTestPoint.z = centerTestPoint.z;
			topDistVec = topTestPoint - eye.Position;
			float topDist = topDistVec.magnitude;

			btmTestPoint.x = centerTestPoint.x;
			btmTestPoint.y = centerTestPoint.y - col.bounds.extents.y + 0.05f;
			btmTestPoint.z = centerTestPoint.z;
			btmDistVec = btmTestPoint - eye.Position;
			float btmDist = btmDistVec.magnitude;

			// Hearing comes before the cover and cone checks. A loud enemy alerts the agent and then
			// goes through the same checks, so it becomes Enemy only when it is also seen.
			if (canHear && charExposedInfo.GetAudibility(self.transform) >= hearingThreshold) {
				Alert(charExposedInfo.transform.position);
			}

			//check if the enemy is hidden behind another collider
			bool isHiddenBehindCover = false;
			// An enemy counts as hidden only when all three rays (top, center, bottom) hit an
			// obstacle before reaching it. A single clear ray is enough to keep it visible.
			if (Physics.Raycast(eye.Position, topDistVec, out hit, eye.visionRange, obstacleLayers)) {
				if (hit.distance <= topDist) {
					if (Physics.Raycast(eye.Position, centerDistVec, out hit, eye.visionRange, obstacleLayers)) {
						if (hit.distance <= centerDist) {
							if (Physics.Raycast(eye.Position, btmDistVec, out hit, eye.visionRange, obstacleLayers)) {
								if (hit.distance <= btmDist) {
									isHiddenBehindCover = true;
								}
							}
						}
					}
				}
			}
			if (isHiddenBehindCover) {
				return false;
			}

			//finally check the angle our enemy is located with regard to where we look at
			if (eye.AngleTo(btmDistVec) >= visionAngle) {
				return false;
			}

			return true;
		}

		public override void Process(System.Collections.Generic.List<GameObject> list) {
			// The cooldown ticks before this frame's targets are applied. Seeing an enemy resets
			// it to coolDown, so it only runs down while no enemy is visible.
			UpdateCooldown();
			if (list.Count > 0) {
				VisibleTarget(list);
			} else {
				NoVisibleTargets();
			}
		}

		public void OnHealthDamage(float amount, Vector3 position, Vector3 force, GameObject attacker, Collider hitCollider) {
			// Taking damage alerts the agent toward the attacker. A null attacker throws here.
			Alert(attacker.transform.position);
		}

		public void DrawDebug() {
			Debug.DrawRay(eye.Position, centerDistVec, EnemyVisible ? Color.red : Color.gray);
			Debug.DrawRay(eye.Position, topDistVec, EnemyVisible ? Color.red : Color.gray);
			Debug.DrawRay(eye.Position, btmTestPoint - eye.Position, EnemyVisible ? Color.red : Color.gray);
		}

		private void SelectEnemy(System.Collections.Generic.List<GameObject> list) {
			// Only list[0] is used. The list holds objects that passed IsValid, so the first
			// living visible enemy wins, whatever its distance.
			Enemy = list[0]?.GetComponentInParent<CharExposedInfo>();//we only select the first valid enemy we can see, for now
		}

		private void SelectAimTarget() {
			AimTarget = Enemy?.GetBone(HumanBodyBones.Chest);
		}

		private void VisibleTarget(System.Collections.Generic.List<GameObject> list) {
			EnemyVisible = true;
			SelectEnemy(list);
			SelectAimTarget();
			// Enemy is read without a null check: list[0] passed IsValid, so it or a parent carries a
			// CharExposedInfo.
			LastEnemyPosition = Enemy.transform.position;
			remainingCooldown = coolDown;
		}

		private void NoVisibleTargets() {
			EnemyVisible = false;
			Enemy = null;
			AimTarget = null;
		}

		private void Alert(Vector3 alertPos) {
			// An alert clears the current target, so after a sound or a hit the agent knows a
			// position but has no Enemy to aim at.
			NoVisibleTargets();
			LastEnemyPosition = alertPos;
			remainingCooldown = coolDown;
		}

		private void UpdateCooldown() {
			// Detection runs once every updateInterval, so the time since the last run is taken off.
			if (!EnemyVisible) {
				remainingCooldown = Mathf.Max(remainingCooldown - (Time.time - lastCooldownTime), 0.0f);
			}
			lastCooldownTime = Time.time;
		}
	}

	[System.Serializable]
	public class CoverDetection : ColliderQuery {
		/// <summary>
		/// Accepts only colliders that carry a cCover on the same object; a cCover on a parent does
		/// not count.
		/// </summary>
		public override bool IsValid(Collider col) {
			if (col == null) {
				return false;
			}

			if (col.GetComponent<cCover>() == null) {
				return false;
			}

			return true;
		}
		public override void Process(System.Collections.Generic.List<GameObject> list) {
		}
	}

	public class cAgentCognition : MonoBehaviour {


		[SerializeField] private float updateInterval = 0.1f;
		[SerializeField] private Eye eye = null;

		[SerializeField] public EnemyDetection enemyDetection = new EnemyDetection();
		[SerializeField] private CoverDetection coverDetection = new CoverDetection();
		public Vector3 Dest => testDest.position;
		[Header("Other")]
		[SerializeField] private Transform testDest = null;
		[Header("")]
		[SerializeField] private bool debug = false;

		private float lastTime;

		private void UpdateAbilities() {
		}

		public void OnHealthDamage(float amount, Vector3 position, Vector3 force, GameObject attacker, Collider hitCollider) {
			enemyDetection.OnHealthDamage(amount, position, force, attacker, hitCollider);
		}

		/// <summary>
		/// Unity's overloaded bool test on Enemy also treats a destroyed component as missing.
		/// </summary>
		public GameObject Target { get { return enemyDetection.Enemy ? enemyDetection.Enemy.gameObject : null; } }
		public bool TargetVisible { get { return enemyDetection.EnemyVisible; } }
		public Vector3 LastTargetPosition { get { return enemyDetection.LastEnemyPosition; } }
		public float Distance { get { return enemyDetection.Distance; } }

		public bool IsAlerted { get { return enemyDetection.IsAlerted; } }
		public GameObject AimTarget { get { return enemyDetection.AimTarget; } }
		public bool CanTargetSeeMe {
			get {
				if (TargetVisible) {
					CharExposedInfo targetCharInfo = Target.GetComponent<CharExposedInfo>();
					if (targetCharInfo != null) {
						if (eye != null) {
							Transform head = targetCharInfo.GetBone(HumanBodyBones.Head).transform;
							// The angle in degrees between the target's head forward vector and the
							// direction from its head to this agent's eye, with 150 as the cutoff.
							if (Vector3.Angle(head.forward, eye.Position - head.position) < 150) { return true; }
						}
					}
				}

				return false;
			}
		}

		private void Awake() {
			enemyDetection.Initialize(gameObject, eye);
			coverDetection.Initialize(gameObject, eye);
		}

		// Use this for initialization
		private void Start() {

		}

		// Update is called once per frame
		private void Update() {
			// Detection runs at most once every updateInterval seconds; 0.1 gives about 10 checks
			// per second whatever the frame rate. Debug drawing below still runs every frame.
			if (Time.time - lastTime > updateInterval) {
				lastTime = Time.time;
				enemyDetection.Update();
				coverDetection.Update();
				UpdateCoverScores();
				UpdateAbilities();
			}


			if (debug) {
				enemyDetection.DrawDebug();
			}
		}

		public void OnDestroy() {

		}

		void UpdateCoverScores() {
			if (!coverDetection.IsEnabled) {
				return;
			}

			float minScore = 0;
			cCover minCover = null;

			foreach (var obj in coverDetection.objList) {
				var cover = obj.GetComponent<cCover>();
				if (cover == null) { continue; }

			}

			if (minCover != null) {
				Debug.Log($"Best cover is {minCover.name} with score of {minScore}");
			}
		}


	}
}
