/*
 * Reports the tracking click event on a tap gesture when Is3D is set, or on OnClick otherwise, so
 * that only one of the two handlers reports for each object.
 */
using UnityEngine;

public class ClickSendMessage : MonoBehaviour
{
    [Tooltip("是否為3D點擊事件")]
    public bool Is3D;
    [Tooltip("發送的訊息")]
    public string RecordMessage = string.Empty;
    [Tooltip("發送Partytrack訊息")]
    public string[] RecordMessagePartytrack;

    void OnTap(TapGesture gesture)
    {
        if (!Is3D)
            return;

        TrackingSdkManager.Inst.TrackingUiClick(this.RecordMessagePartytrack);

    }

    void OnClick()
    {
        if (Is3D)
            return;

        TrackingSdkManager.Inst.TrackingUiClick(this.RecordMessagePartytrack);
    }
}
