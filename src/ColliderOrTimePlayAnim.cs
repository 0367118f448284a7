/*
 * Plays one Animator state when a living hero enters the trigger or when a countdown started on
 * enable runs out, whichever comes first. The playing flag lets it play only once per enable, and
 * OnEnable rearms both the flag and the timer.
 */
using UnityEngine;

using Assets.Scripts.Battle.Controller.ActorPackage;

public class ColliderOrTimePlayAnim : MonoBehaviour
{
    [Tooltip("動畫物件")]
    public Animator animObj;

    [Tooltip("時間到")]
    public float time;
    private float currentTime = 0;

    [Tooltip("要播放的動畫名稱")]
    public string animStateName;

    private bool playing = false;


    // Update is called once per frame
    void Update()
    {
        // If time is zero or below, the countdown never starts, so only the trigger can play the
        // state.
        if (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
            if (currentTime <= 0)
            {
                PlayAnim();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Hero he = other.transform.parent.GetComponent<Hero>();
        if (he != null && !he.IsDie())
        {
            PlayAnim();
        }
    }

    void PlayAnim()
    {
        if (animObj == null)
            return;

        if (playing)
            return;

        playing = true;
        animObj.Play(animStateName);
    }


    void OnEnable()
    {
        currentTime = time;
        playing = false;
    }


}
