/*
 * Fills a mine tile from a Packet.Mine. SetMine first resets every widget in Init, then sets name,
 * countdown, type icon, reward and up to two guarder leaders, and only then activates the object.
 * Update re-checks the countdown every frame against server time and calls OnTimeUp once
 * finishTime is reached. Subclasses supply the name through GetMineName and may extend Init,
 * SetMine and OnTimeUp.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 此元件負責處理實際寶藏坑馬賽克的物件。
/// </summary>
public class MineBaseObject : TeldatiaWrapItem
{
    /// <summary>
    /// 寶藏坑資料。
    /// </summary>
    protected Packet.Mine mine;

    /// <summary>
    /// 寶藏坑名稱。
    /// </summary>
    [SerializeField]
    private UILabel mineNameText;

    /// <summary>
    /// 挖寶倒數時間。
    /// </summary>
    [SerializeField]
    private GameObject mineTime;

    /// <summary>
    /// 挖寶倒數時間文字。
    /// </summary>
    [SerializeField]
    private UILabel mineTimeText;
    
    /// <summary>
    /// 寶藏坑類型圖示。
    /// </summary>
    [SerializeField]
    private UISprite mineIcon;

    /// <summary>
    /// 寶藏坑獎勵。
    /// </summary>
    [SerializeField]
    private GameObject reward;

    /// <summary>
    /// 獎勵圖示。
    /// </summary>
    [SerializeField]
    private UISprite rewardIcon;

    /// <summary>
    /// 獎勵數量。
    /// </summary>
    [SerializeField]
    private UILabel rewardAmountText;

    /// <summary>
    /// 寶藏坑守護者隊長。
    /// </summary>
    [SerializeField]
    protected MineGuarderLeaderObject[] guarderLeaders;

    /// <summary>
    /// 記錄倒數是否結束。
    /// </summary>
    private bool isTimeUp;

    /// <summary>
    /// Data from the wrap item path is ignored here. Tiles are filled through SetMine.
    /// </summary>
    protected override void SetItem(object _data)
    {
    }

    /// <summary>
    /// 設定寶藏坑。
    /// </summary>
    /// <param name="_mine">寶藏坑資料。</param>
    protected virtual void SetMine(Packet.Mine _mine)
    {
        // Init runs first, so widgets left over from a previously shown mine are hidden before
        // each step decides what to show.
        Init(_mine);
        SetMineName();
        SetMineTime();
        SetMineType();
        SetMineReward();
        SetGuarderLeader();

        // Activation comes last, after every widget is set.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 初始化開始前的畫面。
    /// </summary>
    /// <param name="_mine"></param>
    protected virtual void Init(Packet.Mine _mine)
    {
        mine = _mine;
        // Reset so a reused tile can count down and time out again.
        isTimeUp = false;
        mineNameText.text = string.Empty;
        mineTime.SetActive(false);
        mineIcon.enabled = false;
        reward.SetActive(false);

        foreach (MineGuarderLeaderObject item in guarderLeaders)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 設定寶藏坑名稱。
    /// </summary>
    private void SetMineName()
    {
        mineNameText.text = GetMineName();
    }

    /// <summary>
    /// 取得寶藏坑名稱。
    /// </summary>
    /// <returns></returns>
    protected virtual string GetMineName()
    {
        return string.Empty;
    }

    /// <summary>
    /// 設定寶藏坑倒數計時。
    /// </summary>
    private void SetMineTime()
    {
        if (mine == null)
        {
            return;
        }

        // A finishTime of 0 or less shows no countdown, and mineTime stays hidden from Init.
        if (mine.finishTime <= 0)
        {
            return;
        }

        // The comparison is done in server time, while UpdateMineTime converts finishTime to local
        // time for display.
        long serverTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
        if (mine.finishTime <= serverTime)
        {
            // An already expired mine goes straight to OnTimeUp and the timer is never shown.
            OnTimeUp();
            return;
        }

        mineTime.SetActive(true);
        UpdateMineTime();
    }

    /// <summary>
    /// 設定寶藏坑類型圖示。
    /// </summary>
    private void SetMineType()
    {
        if (mine == null)
        {
            return;
        }

        // 水晶寶藏坑。
        if (mine.type == 6)
        {
            mineIcon.enabled = true;
            mineIcon.spriteName = "TreasurePitBg_002";
        }
        // 晶鑰寶藏坑。
        else if (mine.type == 7)
        {
            mineIcon.enabled = true;
            mineIcon.spriteName = "TreasurePitBg_001";
        }
        else
        {
            TeldatiaDebug.LogWarning("MineBaseObject.SetMineType()：未知的寶藏坑類型 mine.type = " + mine.type);
        }
    }

    /// <summary>
    /// 設定寶藏坑獎勵。
    /// </summary>
    private void SetMineReward()
    {
        if (mine == null)
        {
            return;
        }

        // 水晶寶藏坑。
        if (mine.type == 6)
        {
            reward.SetActive(true);
            // The reward sprite comes from the bag service's money item for type 6 and its ecoin
            // item for type 7. Both show mine.output as the amount.
            rewardIcon.spriteName = TeldatiaModuleManager.dataModule.bagService.itemMoney.detail.spriteName;
            rewardAmountText.text = mine.output.ToString();
        }
        // 晶鑰寶藏坑。
        else if (mine.type == 7)
        {
            reward.SetActive(true);
            rewardIcon.spriteName = TeldatiaModuleManager.dataModule.bagService.itemEcoin.detail.spriteName;
            rewardAmountText.text = mine.output.ToString();
        }
        else
        {
            TeldatiaDebug.LogWarning("MineBaseObject.SetMineType()：未知的寶藏坑類型 mine.type = " + mine.type);
        }
    }

    /// <summary>
    /// 設定守護者隊長。
    /// </summary>
    private void SetGuarderLeader()
    {
        if (mine == null)
        {
            return;
        }

        // Locate 0 and locate 1 fill guarderLeaders[0] and [1], so the array needs at least two
        // entries. A missing locate leaves that leader hidden from Init. With duplicate locates,
        // the first guarder wins.
        for (int i = 0; i <= 1; i++)
        {
            Packet.Guarder guarderTemp = mine.guarders.FirstOrDefault(x => x.locate == i);
            if (guarderTemp == null)
            {
                continue;
            }

            guarderLeaders[i].SetGuarderLeader(guarderTemp);
        }
    }

    private void Update()
    {
        UpdateTime();
    }

    /// <summary>
    /// 檢查倒數計時時間是否已到達0。
    /// </summary>
    private void UpdateTime()
    {
        if (mine == null)
        {
            return;
        }

        // Hidden means there is no countdown or it has already ended, so the more costly time
        // conversion is skipped.
        if (!mineTime.activeSelf)
        {
            return;
        }

        if (isTimeUp)
        {
            return;
        }

        if (mine.finishTime <= 0)
        {
            return;
        }

        long serverTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
        if (mine.finishTime <= serverTime)
        {
            OnTimeUp();
            return;
        }

        UpdateMineTime();
    }

    /// <summary>
    /// 設定寶藏坑倒數計時。
    /// </summary>
    private void UpdateMineTime()
    {
        // Formats the remaining time as HH:MM:SS from the Hours, Minutes and Seconds parts.
        // ts.Days is not shown, so 1 day, 2 h, 3 min and 4 s displays as 02:03:04.
        TimeSpan ts = TeldatiaModuleManager.timeModule.ConvertToLocalTime(mine.finishTime).Subtract(TeldatiaModuleManager.timeModule.Now);
        mineTimeText.text = string.Format("{0}:{1}:{2}", ts.Hours.ToString().PadLeft(2, '0'), ts.Minutes.ToString().PadLeft(2, '0'), ts.Seconds.ToString().PadLeft(2, '0'));
    }

    /// <summary>
    /// 當倒數結束時呼叫此函式。
    /// </summary>
    protected virtual void OnTimeUp()
    {
        // Setting this flag stops UpdateTime. An override that skips base leaves the flag false
        // and the timer visible.
        isTimeUp = true;
        mineTime.gameObject.SetActive(false);
    }
}
