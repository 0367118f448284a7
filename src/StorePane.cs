/*
 * Adds two things to StorePaneBase: a title chosen by store type and a countdown to the next goods
 * refresh. Init blanks the countdown before the base initialization, and SetUI writes the title
 * before running the base UI coroutine. For refreshing stores, both SetRefreshUI and Update
 * recompute the countdown from the inherited refreshTime.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StorePane : StorePaneBase
{
    #region Variables

    [SerializeField]
    private UILabel titleText = null;
    [SerializeField]
    private UILabel refreshTimeText = null;

    #endregion

    #region Init

    protected override IEnumerator SetUI()
    {
        SetTitleText();

        yield return StartCoroutine(base.SetUI());
    }

    protected override void Init()
    {
        refreshTimeText.text = string.Empty;

        base.Init();
    }

    private void SetTitleText()
    {
        // Six store types map to the titles VIP_STORE_0_NAME through VIP_STORE_5_NAME; any other
        // type shows an empty title.
        switch (store.type)
        {
            case (int)Store.Type.ChallengeArena:
                titleText.text = TeldatiaModuleManager.dataModule.GetGameText("VIP_STORE_0_NAME");
                break;
            case (int)Store.Type.ChallengeTower:
                titleText.text = TeldatiaModuleManager.dataModule.GetGameText("VIP_STORE_1_NAME");
                break;
            case (int)Store.Type.Guild:
                titleText.text = TeldatiaModuleManager.dataModule.GetGameText("VIP_STORE_2_NAME");
                break;
            case (int)Store.Type.Dimension:
                titleText.text = TeldatiaModuleManager.dataModule.GetGameText("VIP_STORE_3_NAME");
                break;
            case (int)Store.Type.Adventureteam:
                titleText.text = TeldatiaModuleManager.dataModule.GetGameText("VIP_STORE_4_NAME");
                break;
            case (int)Store.Type.WaveInvasion:
                titleText.text = TeldatiaModuleManager.dataModule.GetGameText("VIP_STORE_5_NAME");
                break;
            default:
                titleText.text = string.Empty;
                break;
        }
    }
    #endregion

    protected override void SetRefreshUI()
    {
        if (store.IsRefreshStore())
        {
            SetRefreshTimer();
        }

        base.SetRefreshUI();
    }

    private void SetRefreshTimer()
    {
        if (store == null)
        {
            return;
        }

        // refreshTime and refreshUI come from the base class; remaining drops to zero or below
        // once the time is reached.
        var remaining = refreshTime.Subtract(TeldatiaModuleManager.timeModule.Now);
        if (remaining.Ticks > 0)
        {
            refreshTimeText.text = store.GetRefreshTimeText(remaining.Duration());
        }
        else
        {
            // Checking refreshUI first makes OnRefreshTimeup fire once per expiry, because
            // refreshUI stays hidden until something reactivates it.
            if (refreshUI.activeSelf)
            {
                refreshUI.SetActive(false);
                OnRefreshTimeup();
            }
        }
    }

    protected override void Update()
    {
        if (store.IsRefreshStore())
        {
            // Recomputed every frame so the countdown ticks and expiry is noticed without waiting
            // for SetRefreshUI.
            SetRefreshTimer();
        }

        base.Update();
    }
}
