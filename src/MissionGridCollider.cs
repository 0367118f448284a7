/*
 * Forwards a tap on this collider to target as an OnGridClick message.
 */
using UnityEngine;

public class MissionGridCollider : MonoBehaviour
{
	[SerializeField]
	GameObject target = null;

	void OnTap(TapGesture e)
	{
		target.SendMessage("OnGridClick");
	}
}
