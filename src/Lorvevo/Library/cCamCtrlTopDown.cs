/*
 * Moves a top-down camera after the object with the target tag, which is found once in Start. Held
 * keys orbit the camera's offset around the vertical axis. Each Update lerps the position from
 * where the camera ended the last frame, then turns the camera toward the target. LateUpdate
 * stores the final position, which the next frame lerps from.
 */
using UnityEngine;

namespace Lorvevo.Library
{
	public class cCamCtrlTopDown : MonoBehaviour
    {
		[SerializeField] bool positionFollow = true;
		[SerializeField] bool rotationFollow = true;
		[SerializeField] string targetTag = "Player";
		[SerializeField] float rotateSpeed = 5;
		[SerializeField] float offsetDistance = 6;
		[SerializeField] float offsetHeight = 8;
		[SerializeField] float smoothing = 5;
		[SerializeField] bool rotationInput = true;
		[SerializeField] KeyCode rotateCwKey = KeyCode.Alpha1;
		[SerializeField] KeyCode rotateCcwKey = KeyCode.Alpha2;



		GameObject cameraTarget;
		float rotate;
		Vector3 offset;
		Vector3 lastPosition;

	
		void Start()
        {
			cameraTarget = GameObject.FindGameObjectWithTag(targetTag);
			lastPosition = new Vector3(cameraTarget.transform.position.x, cameraTarget.transform.position.y + offsetHeight, cameraTarget.transform.position.z - offsetDistance);
			offset = new Vector3(0, offsetHeight, offsetDistance);
		}
		void Update()
        {
			// When both keys are held, the counter-clockwise key wins.
			if (rotationInput && Input.GetKey(rotateCcwKey)) {
				rotate = -1;
			}
			else if (rotationInput && Input.GetKey(rotateCwKey)) {
				rotate = 1;
			}
			else {
				rotate = 0;
			}

			if (positionFollow)
			{
				// The turn is rotateSpeed degrees per frame, not per second: 5 degrees each frame
				// while a key is held.
				offset = Quaternion.AngleAxis(rotate * rotateSpeed, Vector3.up) * offset;
				transform.position = cameraTarget.transform.position + offset;
				// With t = smoothing * deltaTime, 5 * 0.02 = 0.1, so the camera covers 10% of the
				// remaining gap each frame.
				transform.position = new Vector3(Mathf.Lerp(lastPosition.x, cameraTarget.transform.position.x + offset.x, smoothing * Time.deltaTime),
								   Mathf.Lerp(lastPosition.y, cameraTarget.transform.position.y + offset.y, smoothing * Time.deltaTime),
								   Mathf.Lerp(lastPosition.z, cameraTarget.transform.position.z + offset.z, smoothing * Time.deltaTime));
			}
			else
			{
				transform.position = lastPosition;
			}

			if (rotationFollow)
			{
				transform.LookAt(cameraTarget.transform.position);
			}
		}

		private void LateUpdate()
		{
			// Stored after Update, so the next frame's lerp starts from this frame's result.
			lastPosition = transform.position;
		}
	}
}
