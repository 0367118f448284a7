/*
 * Card for one of the player's own mines in the guard list; the scroll list passes it a Mine
 * through SetItem. On top of the base view it shows a selector for each empty guard side, a start
 * button before mining begins and a finish button once time is up. Selecting a guard, starting and
 * finishing each run a mine service request as a coroutine. On success the card is re-rendered:
 * from the refreshed mine after the first two, and with null after finishing.
 */
using System.Collections;
using System.Linq;
using Packet;
using UnityEngine;

public class MineGuardObject : MineBaseObject
{
    [SerializeField]
    private GameObject[] guarderSelectors;

    [SerializeField]
    private UILabel guarderSelectorOpenLvText;

    [SerializeField]
    private GameObject startButton;

    [SerializeField]
    private GameObject finishButton;
    
    
    protected override void SetItem(object _data)
    {
        // The list may pass a null item, which renders the card in its no-mine state.
        SetMine((Mine)_data);
    }

    
    protected override void SetMine(Mine _mine)
    {
        base.SetMine(_mine);

        SetLeftGuarderSelector();
        SetRightGuarderSelector();
        SetStartButton();
    }
    
    
    protected override void Init(Mine _mine)
    {
        base.Init(_mine);
        
        foreach (var selector in guarderSelectors)
        {
            selector.gameObject.SetActive(false);
        }
        
        startButton.SetActive(false);
        finishButton.SetActive(false);
    }


    /// <summary>
    /// A side gets a selector only when no guarder has that side's locate value. The selector array
    /// is indexed by MINE_MODIFY_GUARDER_LOCATE, a different enum from the one matched against
    /// guarder.locate.
    /// </summary>
    private void SetLeftGuarderSelector()
    {
        if (mine == null)
        {
            return;
        }
        
        var leftGuarder = mine.guarders.FirstOrDefault(x => x.locate == (int)Constants.MINE_GUARDER_LOCATE.Left);
        if (leftGuarder != null)
        {
            return;
        }
        
        guarderSelectors[(int)Constants.MINE_MODIFY_GUARDER_LOCATE.Left].SetActive(true);
    }
    
    
    private void SetRightGuarderSelector()
    {
        if (mine == null)
        {
            return;
        }
        
        var rightGuarder = mine.guarders.FirstOrDefault(x => x.locate == (int)Constants.MINE_GUARDER_LOCATE.Right);
        if (rightGuarder != null)
        {
            return;
        }
        
        guarderSelectorOpenLvText.text = string.Format("等級{0}後開啟", "「尚未設定」");
        guarderSelectors[(int)Constants.MINE_MODIFY_GUARDER_LOCATE.Right].SetActive(true);
    }
    
    
    /// <summary>
    /// A finishTime above zero means mining has a finish time set, so the start button shows only
    /// for a mine without one.
    /// </summary>
    private void SetStartButton()
    {
        if (mine == null)
        {
            return;
        }
        
        if (mine.finishTime > 0)
        {
            return;
        }
        
        startButton.SetActive(true);
    }
    
    
    protected override string GetMineName()
    {
        if (mine == null)
        {
            return "尚未發現寶藏坑";
        }

        var ownerName = TeldatiaModuleManager.dataModule.playerService.Nickname;
        // The serial is zero-padded to three digits, e.g. 7 becomes "007".
        return string.Format("「{0}」的寶藏坑{1}", ownerName, mine.mineSerial.ToString().PadLeft(3, '0'));
    }
    
    
    /// <summary>
    /// After the base hides the timer, the finish button appears so the reward can be collected.
    /// </summary>
    protected override void OnTimeUp()
    {
        base.OnTimeUp();
        finishButton.SetActive(true);
    }
    
    
    #region Button Event
    
    
    public void OnClick_LeftGuarderSelector()
    {
        MineGuarderInfoWindow.OpenByResources(OnSelect_LeftGuarder);
    }
    
    
    public void OnClick_RightGuarderSelector()
    {
        MineGuarderInfoWindow.OpenByResources(OnSelect_RightGuarder);
    }
    
    
    private void OnSelect_LeftGuarder(GuarderInfo _guarderInfo)
    {
        StartCoroutine(StartSelectGuarder((int)Constants.MINE_GUARDER_LOCATE.Left, _guarderInfo));
    }
    
    
    private void OnSelect_RightGuarder(GuarderInfo _guarderInfo)
    {
        StartCoroutine(StartSelectGuarder((int)Constants.MINE_GUARDER_LOCATE.Right, _guarderInfo));
    }
    
    
    /// <summary>
    /// Sends the chosen guarder's id for this mine and slot. The card is rebuilt only when
    /// GetResponse reports success, using the mine the service now holds for the same id.
    /// </summary>
    private IEnumerator StartSelectGuarder(int _locate, GuarderInfo _guarderInfo)
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        yield return StartCoroutine(mineService.SelectGuarder(mine.mineId, _locate, _guarderInfo.id));

        if (!mineService.GetResponse())
        {
            yield break;
        }
        
        SetMine(mineService.GetMine(mine.mineId));
    }
    
    
    public void OnClick_StartButton()
    {
        StartCoroutine(StartMining());
    }
    

    private IEnumerator StartMining()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        yield return StartCoroutine(mineService.StartMining(mine.mineId));

        if (!mineService.GetResponse())
        {
            yield break;
        }
        
        SetMine(mineService.GetMine(mine.mineId));
    }
    
    
    public void OnClick_LeftGuarder()
    {
        MineSystem.ChangePageToGuardTeamPane(mine, (int)Constants.MINE_GUARDER_LOCATE.Left);
    }
    
    
    public void OnClick_RightGuarder()
    {
        MineSystem.ChangePageToGuardTeamPane(mine, (int)Constants.MINE_GUARDER_LOCATE.Right);
    }
    
    
    public void OnClick_FinishButton()
    {
        StartCoroutine(GetMineReward());
    }
    
    
    private IEnumerator GetMineReward()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        // The reward window opens from the callback handed to the service; after a successful
        // response the card is reset with null.
        yield return StartCoroutine(mineService.GetMineReward(mine.mineId, acquisition =>
        {
            RewardWindow.OpenByResources(acquisition, null);
        }));

        if (!mineService.GetResponse())
        {
            yield break;
        }

        SetMine(null);
    }


    #endregion
}
