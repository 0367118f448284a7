/*
 * Base cell component; the map calls Initialize(index), then reads GridType and NodeID for
 * pathfinding.
 */
using System;
using UnityEngine;

public abstract class MissionGridObjectAbstract : MonoBehaviour
{
	public int Index { get; protected set; }
	public int GridType { get; protected set; }
	public long NodeID { get; protected set; }
	
	public abstract void Initialize(int index);
}
