/*
 * Slows or freezes an Animator for a set time and then restores the earlier speed. The owner must
 * call Update every frame for the timer to run down.
 */
using UnityEngine;

public class StopAnimator
{

    Animator ani;
    float stopTime;
    float oldSpeed;

    public StopAnimator(Animator ani)
    {
        this.ani = ani;
    }

    public void Stop(string value)
    {
        var args = value.Split(',');
        // The first value becomes the animator speed and the second the duration, both parsed with
        // invariant culture.
        float frame = float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture);

        oldSpeed = ani.speed;
        ani.speed = frame;

        stopTime = float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture);
    }

    public void Update()
    {
        if (stopTime > 0)
        {
            stopTime -= Time.deltaTime;
            if (stopTime <= 0)
            {
                RecoverStopAni();
            }
        }
    }


    /// <summary>
    /// 播放動畫停止時間 時間單位:1.0是一秒
    /// </summary>
    public void StopAniWithTime(float time)
    {
        if (time <= 0)
            return;

        // A zero speed is not saved, so freezing again while frozen still restores the speed from
        // before the first freeze.
        if (ani.speed != 0)
            oldSpeed = ani.speed;

        ani.speed = 0;
        stopTime = time;
    }


    /// <summary>
    /// 回復原本的動畫
    /// </summary>
    public void RecoverStopAni()
    {
        stopTime = 0;
        ani.speed = oldSpeed;
    }


}
