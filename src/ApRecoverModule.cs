/*
 * Tracks stamina (AP) regeneration against the time module's clock. SetLastAddApTime converts a
 * server timestamp to local time and starts a per-frame coroutine. The coroutine adds whole
 * recovery intervals to the player's AP and moves the anchor time forward by the same amount, so
 * partial progress carries over. The same anchor time feeds the countdown in remaining and the
 * full-recovery estimate. The recovery interval is read from ParameterData on every check, not
 * cached.
 */
using System;
using UnityEngine;
using System.Collections;

public class ApRecoverModule : TeldatiaModule, IApRecoverModule
{

    public ApRecoveryHandler apRecoveryHandler { get; set; }
    
    public int remaining { get; protected set; }
    
    private DateTime lastAddApTime;
    
    private Coroutine updateApRoutine;

    private DateTime nowTime
    {
        get { return TeldatiaModuleManager.timeModule.Now; }
    }

    /// <summary>
    /// Any running loop is stopped before a new one starts, so two loops can never both add AP
    /// against the same anchor.
    /// </summary>
    public void SetLastAddApTime(long serverTime)
    {
        if ((updateApRoutine != null))
        {
            StopCoroutine(updateApRoutine);
        }

        this.lastAddApTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(serverTime);
		this.updateApRoutine = StartCoroutine(UpdateAp());
    }

	public void StopAddAp()
    {
        if ((updateApRoutine != null))
        {
            StopCoroutine(updateApRoutine);
        }
    }

	//計算體力全回需要的時間
	public System.DateTime GetMaxApDateTime()
	{
		IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
		int currentAP = playerService.AP;
		int MaxP = playerService.ApMax;
        long ap_recover_sec = ParameterData.Find(ParameterEnum.AP_RECOVER_SEC);

        TimeSpan needTs = TimeSpan.FromSeconds((MaxP - currentAP) * ap_recover_sec);

		double totalFullDiffSeconds = TimeSpan.FromTicks(this.nowTime.Ticks - this.lastAddApTime.Ticks).TotalSeconds % ap_recover_sec;
		TimeSpan fullDiffTs = TimeSpan.FromSeconds(totalFullDiffSeconds);

		return this.nowTime + needTs - fullDiffTs;
	}

    /// <summary>
    /// Runs once per frame until stopped. The anchor advances only by whole intervals, so the
    /// leftover seconds count toward the next point.
    /// </summary>
    private IEnumerator UpdateAp()
    {
        while (true)
        {
            bool hasRecovery = false;

            long dt = this.nowTime.Ticks - this.lastAddApTime.Ticks;
            long ap_recover_sec = ParameterData.Find(ParameterEnum.AP_RECOVER_SEC);

            // A negative difference means the anchor lies ahead of the current time; nothing
            // changes and remaining keeps its old value.
            if (dt >= 0)
            {
                var elapsed = TimeSpan.FromTicks(dt).TotalSeconds;
                
                if (elapsed >= ap_recover_sec)
                {
                    IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
                    if (playerService.AP < playerService.ApMax)
                    {
                        // Example: elapsed 650 s with a 300 s interval gives count 2; AP rises by
                        // 2 and the anchor moves 600 s forward, leaving 50 s already earned toward
                        // the next point.
                        int count = (int)(elapsed / ap_recover_sec);
                        
                        TeldatiaModuleManager.dataModule.playerService.AP += count;

						this.lastAddApTime = this.lastAddApTime.AddSeconds(ap_recover_sec * count);

                        hasRecovery = true;
                    }
                }
                else
                {
                    // The countdown only updates while less than one interval has passed, so it is
                    // not refreshed on frames where AP is full and an interval has already
                    // elapsed.
                    this.remaining = (int)(ap_recover_sec - elapsed);
                }
            }

            // The handler fires only on frames where AP was actually added.
            if (hasRecovery && this.apRecoveryHandler != null)
            {
                this.apRecoveryHandler();
            }

            yield return null;
        }
    }

	private void OnDestroy()
	{
		StopAllCoroutines ();
	}

}
