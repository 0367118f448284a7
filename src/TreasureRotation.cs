using UnityEngine;

public class TreasureRotation : MonoBehaviour
{
    /// <summary>
    /// Adds to the current angle, so repeated calls tilt further.
    /// </summary>
    public void SetTilt()
    {
        transform.eulerAngles += new Vector3(-60f, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // One degree per frame, so the speed follows the frame rate.
        transform.eulerAngles += new Vector3(0, 1f, 0f);
    }
}
