/*
 * Tip entry that switches to its system's view when clicked; a static flag shared by all entries
 * blocks any further click for half a second.
 */
using UnityEngine;
using System.Collections;

public class SystemTipClick : MonoBehaviour
{
    [Tooltip("系統ID")]
    public SystemIdEnum systemId;
    [Tooltip("貢獻獎勵有全服可領，新活動跟全服獎勵只可設定一個")]
    public GameObject chartsRewardMsg;
    [Tooltip("貢獻獎勵有新活動訊息，新活動跟全服獎勵只可設定一個")]
    public GameObject chartsNewMsg;
    [Tooltip("是否為該系統的第二組判斷式")] //燈塔訊息裡，單系統判斷兩種提示特例，防止同時出現兩個//
    public bool IsSecondSystem = false;
    public static bool isClicked = false;

    public void OnClick()
    {
        if (isClicked)
            return;
		isClicked = true;
		TeldatiaModuleManager.guiModule.ChangeViewBySystemId (systemId);
		// The release runs through TeldatiaThread rather than this component.
		TeldatiaThread.Start (releaseClickedState ());
    }
	
	IEnumerator releaseClickedState () {
		yield return new WaitForSeconds(0.5f);
		isClicked = false;
	}

}
