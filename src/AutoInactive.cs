using UnityEngine;

public class AutoInactive : MonoBehaviour
{

    /// <summary>
    /// Time is reloaded on every enable, so a pooled object can be shown and hidden again and
    /// again.
    /// </summary>
    public float duration = 0; // s.
    private float time;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        time = duration;
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
