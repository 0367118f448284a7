using UnityEngine;

/// <summary>
/// Turns the camera to face the target. Meant to be used with the level select demo scene.
/// </summary>

[AddComponentMenu("NGUI/Examples/Look At Target")]
public class LookAtTarget : MonoBehaviour
{
	public int level;
	public Transform target;
	public float speed = 8f;

	Transform mTrans;

	void Start() { mTrans = transform; }

	void LateUpdate ()
	{
		if (target != null)
		{
			Vector3 dir = target.position - mTrans.position;
			float mag = dir.magnitude;

			// Skips near-zero distances, where LookRotation has no usable direction.
			if (mag > 0.001f)
			{
				// Look in the new direction
				Quaternion rot = Quaternion.LookRotation(dir);

				// Spherically interpolate from the current rotation to the destination
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, rot, Mathf.Clamp01(speed * Time.deltaTime));
			}
		}
	}
}
