/*
 * A StageManager variant whose ShowBattleTip coroutine waits frame by frame until SetIsFriendTip
 * clears its flag.
 */
using System.Collections;
using UnityEngine;

public class FriendStageManager : StageManager
{
    bool isFriendTip = true;

    protected IEnumerator ShowBattleTip()
    {
        int tipIndex = dataModule.battleService.isTutorialTipMossion;
        while (isFriendTip)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    void SetIsFriendTip()
    {
        isFriendTip = false;
    }
}
