/*
 * Shows a partner's three bonding groups in a scrolling window, and runs a caller-supplied
 * callback once when the close button is pressed, before closing.
 */
using System;
using UnityEngine;

public class PartnerBondingInfoWindow : FrontView
{
    #region Params

    private Packet.Partner partner;

    // 關閉按鈕
    [SerializeField]
    private UIButton closeButton; 

    // 羈絆設置
    [SerializeField]
    private SinglePartnerBondingInfoUI bondingInfo_1;

    [SerializeField]
    private SinglePartnerBondingInfoUI bondingInfo_2;

    [SerializeField]
    private SinglePartnerBondingInfoUI bondingInfo_3;

    [SerializeField]
    private UIScrollView scrollView;

    private Action closeFunc;

    #endregion

    // 開啟羈絆顯示面板
    public void OpenPartnerBondingInfoWindow(Packet.Partner partner_, Action closeFunc_)
    {
        bondingInfo_1.UpdateBondingInfo(partner_, partner_.detail.bondingGroup1);
        bondingInfo_2.UpdateBondingInfo(partner_, partner_.detail.bondingGroup2);
        bondingInfo_3.UpdateBondingInfo(partner_, partner_.detail.bondingGroup3);
        closeFunc = closeFunc_;
        // 打開視窗
        Open();

        // One depth above the window's panel so the scroll content draws over it; the clip offset
        // and position reset so each opening starts at the top.
        scrollView.panel.depth = panel.depth + 1;
        scrollView.panel.clipOffset = Vector2.zero;
        scrollView.transform.localPosition = Vector3.zero;

        // Set replaces earlier handlers, so reopening does not stack the close handler.
        EventDelegate.Set(closeButton.onClick, OnCloseButtonClickedToDo);
    }

    // 按下關閉按鈕
    void OnCloseButtonClickedToDo()
    {
        if(closeFunc != null)
        {
            closeFunc();
            // Cleared so the callback runs only once per opening.
            closeFunc = null;
        }

        OnClose();
    }
}
