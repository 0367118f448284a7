/*
 * Each frame, turns the object about axis at rate degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 axis;
	public float rate;

	void Update () { transform.Rotate(axis * Time.deltaTime * rate); }
}
