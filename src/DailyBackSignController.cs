using System;
using UnityEngine;

/// <summary>
/// The back-sign (make-up sign-in) pane of the daily reward window: shows what a back-sign costs
/// (BackSignCostData held by its UISaveData) and runs backSignClickEvent when the player confirms.
/// </summary>
[RequireComponent(typeof(UISaveData))]
public class DailyBackSignController : UIGetSaveData
{
    [Tooltip("花費數量")] public UILabel costAmountText;
    [Tooltip("花費道具圖示")] public UITexture costItemIcon;

    /// <summary>
    /// Set by DailyRewardWindow.ShowBackSignWindow each time the pane opens.
    /// </summary>
    public Action backSignClickEvent;

    public override void UpdateData()
    {
        // Without a stored cost, the cost of the next back-sign is shown.
        BackSignCostData data = GetData<BackSignCostData>();
        if (data == null && DailyRewardManager.Instance != null)
        {
            data = DailyRewardManager.Instance.GetNextBackSignCost();
        }
        if (data == null)
        {
            ClearData();
            return;
        }
        GUIModule.SetupText(costAmountText, data.amount.ToString());
        if (costItemIcon != null && data.costItem != null)
        {
            GUIModule.SetTexture(costItemIcon, data.costItem.spriteName);
        }
    }

    public override void ClearData()
    {
        GUIModule.SetupText(costAmountText, string.Empty);
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnBackSignClick()
    {
        gameObject.SetActive(false);
        Action clickEvent = backSignClickEvent;
        backSignClickEvent = null;
        if (clickEvent != null)
        {
            clickEvent();
        }
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnCancelClick()
    {
        backSignClickEvent = null;
        gameObject.SetActive(false);
    }
}
