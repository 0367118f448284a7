/*
 * Each frame, makes the attached Light flicker using two sine waves offset by the object's
 * position.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
	void Update()
	{
		float intensity = Mathf.Sin(transform.position.x + 15.58213f * Time.time) + Mathf.Sin(transform.position.y + 6.4624f * Time.time);
		// The sum of the two sines lies in [-2,2]; scaling and offsetting maps it to [0,1], which
		// gives a light intensity from 1.5 to 1.85.
		intensity *= 0.25f;
		intensity += 0.5f;
		GetComponent<Light>().intensity = 1.5f + 0.35f * intensity;
	}
}
