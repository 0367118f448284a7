/*
 * Scene-wide tuning settings reached through the static Instance, which Awake sets and OnDestroy
 * clears. MoveSync reads TimeSyncError as the bound of the random offset it adds when
 * extrapolating positions.
 */
using UnityEngine;
public class GlobalSetting : MonoBehaviour {
	public static GlobalSetting Instance;

	public float InterpolationDuration;
	public bool IsPositionExtrapolated=false;
	public bool IsExtrapolation=false;
	public bool IsInterpolation;
	
	public Vector3 TopLeft;
	public Vector3 BottomRight;
	
	public float MinSpeed;
	public float MaxSpeed;
	
	[HideInInspector]
	public float LatencyVariance;
	[HideInInspector]
	public float Latency;
	
	public float RandomFactor;
	
	public bool HideServerMover = false;
	
	/// <summary>
	/// At 0, the random offset in MoveSync is always zero.
	/// </summary>
	public float TimeSyncError = 0;
	
	void Awake()
	{
		Instance = this;
	}
	void OnDestroy()
	{
		Instance=null;
	}
}
