/*
 * Shakes the object it is attached to. Each frame it moves the object to its starting position
 * plus a fresh random offset, and once the set time has passed it puts the object back. Shake
 * picks a preset from the inspector arrays, the vector overload of ShakeTheCamera uses per-axis
 * ranges, and the other overload uses the fixed Degree range on the chosen axes.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float[] shake_Time;
    public float[] shake_Power;
    public Vector3[] shake_max;
    public Vector3[] shake_min;

    private Vector3 vectorMax;
    private Vector3 vectorMin;
    private float Shake_Time = 0.3f;
    private float Shake_Power = 1;
    private float Degree_Max = 0.4f;
    private float Degree_Min = -0.3f;

    private Axis axis = Axis.X;

    [System.Flags]
    public enum Axis
    {
        /// <summary>
        /// Bit values 1, 4 and 8; Vector is compared by equality before any bit test, so its own
        /// bits never matter.
        /// </summary>
        X = 1 << 0,
        Y = 1 << 2,
        Z = 1 << 3,

        Vector = 999
    }

    private GameObject CameraObject;
    public bool bShake { get; private set; }

    private Vector3 default_position;
    private float Now_Timer;
    
	void Start () 
    {
        bShake = false;
        // Until Start has set this, the ShakeTheCamera calls store parameters but start no shake.
        CameraObject = gameObject;
	}
	
	void Update () 
    {
        if( bShake )
        {
            Now_Timer += Time.deltaTime;
            // Offsets are drawn fresh from the original position each frame rather than added up;
            // with power 2, a flagged axis moves by a value in [-0.6, 0.8].
            if( Now_Timer < Shake_Time )
            {
                Vector3 pos = new Vector3(default_position.x, default_position.y, default_position.z);
                if (axis == Axis.Vector)
                {
                    pos.x += Random.Range(vectorMin.x * Shake_Power, vectorMax.x * Shake_Power);
                    pos.y += Random.Range(vectorMin.y * Shake_Power, vectorMax.y * Shake_Power);
                    pos.z += Random.Range(vectorMin.z * Shake_Power, vectorMax.z * Shake_Power);
                }
                else
                {
                    if (((int)axis & (int)Axis.X) > 0)
                    {
                        pos.x += Random.Range(Degree_Min * Shake_Power, Degree_Max * Shake_Power);
                    }
                    if (((int)axis & (int)Axis.Y) > 0)
                    {
                        pos.y += Random.Range(Degree_Min * Shake_Power, Degree_Max * Shake_Power);
                    }
                    if (((int)axis & (int)Axis.Z) > 0)
                    {
                        pos.z += Random.Range(Degree_Min * Shake_Power, Degree_Max * Shake_Power);
                    }
                }

                CameraObject.transform.position = pos;
            }
            else
            {
                CameraObject.transform.position = default_position;
                bShake = false;
            }        
        }
	}

    public void Shake(int index)
    {
        // Indexes past shake_Time are ignored; the power, max and min arrays need at least as many
        // entries.
        if (index >= shake_Time.Length)
        {
            return;
        }

        ShakeTheCamera(shake_Power[index], shake_Time[index], shake_max[index], shake_min[index]);
    }

    public void ShakeTheCamera(float power, float shake_Time, Vector3 vMax, Vector3 vMin)
    {
        Shake_Power = power;
        Shake_Time = shake_Time;
        vectorMax = vMax;
        vectorMin = vMin;
        axis = Axis.Vector;

        // Parameters change even during a running shake, but the start position and timer are set
        // only when a new shake begins, so the camera still returns to where the first shake
        // started.
        if( CameraObject != null && bShake==false )
        {
            bShake = true;
            default_position = CameraObject.transform.position;
            Now_Timer = 0;
        }
    }

    /// <summary>
    /// Keeps the duration from the last vector shake (0.3 at first) and sets the axis only when a
    /// new shake starts.
    /// </summary>
    public void ShakeTheCamera(float power = 1, Axis axis = Axis.Z)
    {
        Shake_Power = power;

        if (CameraObject != null && bShake == false)
        {
            bShake = true;
            this.axis = axis;
            default_position = CameraObject.transform.position;
            Now_Timer = 0;
        }
    }

    public void StopShakingTheCamera()
    {
        // Clears the flag without restoring the position, so the camera stays at the last offset
        // Update gave it.
        bShake = false;
        Shake_Power = 1;
    }
}
