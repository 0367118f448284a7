/*
 * Keeps a plain copy of a transform's name and local position, rotation and scale as separate
 * floats, filled either one field at a time or from a Transform.
 */
using UnityEngine;

public class SimpleGameObject  {
	public string prefabName;
	public string name;
	public float px;
	public float py;
	public float pz;
	public float rx;
	public float ry;
	public float rz;
	public float rw;
	public float sx;
	public float sy;
	public float sz;

	public SimpleGameObject()
	{}

	public SimpleGameObject (Transform t)
	{
		name = t.name;
		px = t.localPosition.x;
		py = t.localPosition.y;
		pz = t.localPosition.z;
		// Rotation is stored as the raw quaternion components x, y, z and w, not as Euler angles.
		rx = t.localRotation.x;
		ry = t.localRotation.y;
		rz = t.localRotation.z;
		rw = t.localRotation.w;
		sx = t.localScale.x;
		sy = t.localScale.y;
		sz = t.localScale.z;
	}
}
