/*
 * Moves this object along a shrinking spiral onto dest over totalTime seconds. Start parents the
 * object to dest and measures its starting angle and distance from dest. Each Update turns the
 * remaining time into an angle and a radius proportional to that angle, so the radius reaches zero
 * as the time runs out.
 */
using UnityEngine;

public class SpiralCurve : MonoBehaviour
{
    public Transform dest;
    public float totalTime = 0.300f;
    float elapsedTime = 0.0f;

    #region Addition
    float dR = 0.0f;
    float stepRatio = 1f;
    int direction = 1;
    #endregion

    const float r = 0.0f;

    // Use this for initialization
    void Start()
    {
        transform.parent = dest; //暫時綁在腳底

        #region Addition
        // Integer Range(0, 10) returns 0 to 9, so each spin direction has an even chance.
        direction = UnityEngine.Random.Range(0, 10) < 5 ? 1 : -1;

        float dx = this.transform.position.x - dest.transform.position.x;
        float dz = this.transform.position.y - dest.transform.position.y;

        float alpha = Mathf.Atan2(dz, dx);
        float length = Mathf.Sqrt(dx * dx + dz * dz);

        // A zero angle would make stepRatio divide by zero, so it is replaced by a full turn.
        if (alpha == 0)
        {
            alpha = 2 * Mathf.PI;
        }

        // dR is the starting angle spread over totalTime, in degrees per second. For example,
        // alpha π/2, length 2 and totalTime 0.3 give dR 300 and stepRatio about 1.27, so at teta
        // 0.15 the angle is π/4 and the radius is 1.
        dR = alpha * 180 / (totalTime * Mathf.PI);
        stepRatio = length / alpha;
        #endregion

    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        float teta = totalTime - elapsedTime;
        // Once the time is used up, the object is no longer moved.
        if (teta <= 0)
            return;
        float tdr = teta * dR * Mathf.PI / 180f;
        float r0 = r + stepRatio * tdr;
        float posX = r0 * Mathf.Cos(tdr);
        float posZ = r0 * Mathf.Sin(tdr) * direction;
        transform.position = new Vector3(dest.position.x + posX, dest.position.y, dest.position.z + posZ);
    }

    void Start2()
    {
        transform.parent = dest; //暫時綁在腳底
        dR = 360 / totalTime;

        direction = UnityEngine.Random.Range(0, 10) < 5 ? 1 : -1;
    }

    void Update2()
    {
        elapsedTime += Time.deltaTime;
        float teta = totalTime - elapsedTime;
        float tdr = teta * dR * Mathf.PI / 180f;
        float r0 = r + stepRatio * tdr;
        float posX = r0 * Mathf.Cos(tdr);
        float posZ = r0 * Mathf.Sin(tdr) * direction;
        transform.position = new Vector3(dest.position.x + posX, dest.position.y, dest.position.z + posZ);
    }
}
