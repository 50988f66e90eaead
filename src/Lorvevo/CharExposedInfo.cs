/*
 * Exposes a character's state to other code: whether it is alive, where its skeleton bones are,
 * and how loud it sounds. Awake must run first, because it finds the animator, the audio sources
 * and the health component, and sizes the shared sample buffer. GetLoudness and GetAudibility both
 * read each source through GetLoudnessOf, reusing that one buffer. GetAudibility also scales each
 * source by its volume and its distance falloff.
 */
using UnityEngine;

namespace Lorvevo
{
	public class CharExposedInfo : MonoBehaviour
    {
        [Header("General")]
		[SerializeField] private Animator animator = null;
		private cHealth health = null;

		[Header("Noise")]
		[SerializeField] private AudioSource[] audioSources = null;
		/// <summary>
		/// GetLoudnessOf divides by this count, and Awake sizes the buffer from it, so the two stay
		/// equal.
		/// </summary>
		[SerializeField] private int sampleCount = 1024;
		private float[] audioSamples;


		private void Awake() {
			if (!animator) { animator = GetComponent<Animator>(); }

			// Children are searched only when the inspector list is null or empty.
			QueryAudioSources();
			audioSamples = new float[sampleCount];

			health = GetComponent<cHealth>();
		}
		void Start()
		{
			
		}

		// Update is called once per frame
		void Update()
		{
			
		}

		/// <summary>
		/// Needs a cHealth on the same GameObject, found in Awake.
		/// </summary>
		public bool IsAlive { get { return health.IsAlive; } }

		public GameObject GetBone(HumanBodyBones bone) {
			if (animator) {
				// GetBoneTransform returns null for bones that are not mapped, such as an optional
				// chest bone, and then this returns null too.
				return animator.GetBoneTransform(bone)?.gameObject;
			}
			return null;
		}



		public float GetLoudness() {
			float maxLoudness = 0;
			for (int i = 0; i < audioSources.Length; ++i) {
				// The result is the loudest single source, not a sum, and it is 0 when nothing is
				// playing.
				maxLoudness = Mathf.Max(maxLoudness, GetLoudnessOf(audioSources[i], audioSamples));
			}

			return maxLoudness;
		}

		public float GetAudibility(Transform listener) {
			float dist = Vector3.Distance(transform.position, listener.position);

			float maxAudibility = 0;
			for (int i = 0; i < audioSources.Length; ++i) {
				AudioSource audioSource = audioSources[i];
				float loudness = GetLoudnessOf(audioSource, audioSamples);

				if (audioSource.rolloffMode == AudioRolloffMode.Logarithmic) {
					// Example: volume 1, minDistance 1 and dist 5 divide by 4, giving a factor of
					// 0.25. Up to dist 2, the divisor stays at minDistance.
					loudness *= audioSource.volume / Mathf.Max(audioSource.minDistance, dist - audioSource.minDistance);
				}
				else {
					// The factor falls linearly from 1 at minDistance to 0 at maxDistance. For
					// example, min 1, max 11 and dist 6 give 0.5.
					loudness *= audioSource.volume * (1f - Mathf.Clamp01((dist - audioSource.minDistance) / (audioSource.maxDistance - audioSource.minDistance)));
				}

				maxAudibility = Mathf.Max(maxAudibility, loudness);
			}

			return maxAudibility;
		}

		private float GetLoudnessOf(AudioSource audioSource, float[] samples) {
			float accum = 0;
			if (audioSource.isPlaying) {
				if (audioSource.clip.loadType != AudioClipLoadType.DecompressOnLoad) {
					Debug.Log("Unity Manual:Audio sample data can only be retrieved if the Load Type is set to Decompress on Load in the audio importer!");
				}

				audioSource.clip.GetData(samples, audioSource.timeSamples);
				foreach (var s in samples) {
					accum += Mathf.Abs(s);
				}
				// Mean absolute amplitude: 1024 samples whose absolute values sum to 256 give
				// 0.25.
				accum /= sampleCount;
			}

			return accum;
		}

		private void QueryAudioSources() {
			if (audioSources == null || audioSources.Length == 0) {
				audioSources = GetComponentsInChildren<AudioSource>();
			}
		}
	}
}
