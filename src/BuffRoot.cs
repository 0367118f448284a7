/*
 * Component that tags an attachment point on an actor as head, center or foot.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;

public class BuffRoot : MonoBehaviour
{
	public Parts parts = Parts.head;

	//parts
	public enum Parts
	{
		head = 0,
		center,
		foot
	}
}
