using UnityEngine;

public class AutoDestroy : MonoBehaviour
{

    /// <summary>
    /// Seconds until the object destroys itself. A value of 0 or less destroys it on the first
    /// Update.
    /// </summary>
    public float time = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
