/*
 * Popup listing star-gather rewards for the mission service's last country. OpenByResources reuses
 * the instance registered in Awake or gets one from FrontView. OpenByScene then stores the lists
 * and the close callback, records the country id and star count, opens the view and builds the
 * rows. Row i pairs statusDataList[i] with tableDataList[i], so the two lists must be the same
 * length and in the same order. OnReceiveClick claims a reward, replaces the status list with the
 * returned one and rebinds the rows. OnClose runs the callback given at open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class StarGatherWindow : FrontView
{
    private static StarGatherWindow inst;

    [Tooltip("視窗標條")]
    [SerializeField]private UILabel windowTitle;
    [SerializeField]
    [Tooltip("ScrollView")]
    private UIScrollView scrollView;

    [Tooltip("grid")]
    [SerializeField] 
    private UIGrid grid;

    [SerializeField]
    [Tooltip("列表物件")]
    private GameObject listItem;

    private long nowCountryId;
    private int nowStarCount;
    
    private List<StarGatherData> tableDataList = new List<StarGatherData>();
    private List<Packet.StarGather> statusDataList = new List<Packet.StarGather>();

    private Action onCloseAction = null;

    private void Awake()
    {
        // The most recently awakened window becomes the shared instance.
        inst = this;
    }

    public static void OpenByResources(List<Packet.StarGather> _statusDataList , List<StarGatherData> _tableDataList , Action onClose)
    {
        if (inst == null)
        {
            FrontView.GetFrontView<StarGatherWindow>(starGatherWindow => starGatherWindow.OpenByScene(_statusDataList, _tableDataList , onClose));
        }
        else
        {
            inst.OpenByScene(_statusDataList, _tableDataList , onClose);
        }
    }

    private void OpenByScene(List<Packet.StarGather> _statusDataList , List<StarGatherData> _tableDataList , Action onClose)
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        
        statusDataList = _statusDataList;
        tableDataList = _tableDataList;
        onCloseAction = onClose;
        
        nowCountryId = TeldatiaModuleManager.dataModule.missionService.LastCountryID;
        // The star count is recorded once at open and used by OnReceiveClick's reach check.
        nowStarCount = TeldatiaModuleManager.dataModule.missionService.GetStartGatherCount(nowCountryId);
        
        Open();
        // The scroll panel sits one depth above the window panel so the list draws on top of it.
        scrollView.panel.depth = panel.depth + 1;
        StartCoroutine(Initialize());
    }

    private IEnumerator Initialize()
    {
        windowTitle.text = string.Format(
            TeldatiaModuleManager.dataModule.GetGameText("STAR_GATHER_WINDOW_TITLE") , 
            TeldatiaModuleManager.dataModule.missionService.GetCountryData(nowCountryId).name);
        
        CreateRewardList();
        
        LoadingAnimation.Close();
        
        yield return null;
    }

    private void CreateRewardList()
    {
        // Lists of different lengths cannot be paired, so the grid is left as it is.
        if (tableDataList.Count != statusDataList.Count)
        {
            return;
        }
        
        if (grid == null || listItem == null)
        {
            return;
        }
        
        var nowCount = grid.gameObject.transform.childCount;
    
        if (nowCount > tableDataList.Count)
        {
            // Extra rows are destroyed from the end, keeping the first rows for rebinding.
            for (var i = nowCount; i > tableDataList.Count; i--)
            {
                Transform more = grid.gameObject.transform.GetChild(i - 1);
                NGUITools.Destroy(more.gameObject);
            }
        }
        else if(tableDataList.Count > nowCount)
        {                
            for (var i = nowCount; i < tableDataList.Count; i++)
            {
                GameObject add = NGUITools.AddChild(grid.gameObject , listItem);
                add.name = add.name.Replace("(Clone)" , i.ToString());
                add.SetActive(true);
            }
        }

        if (tableDataList.Count != grid.gameObject.transform.childCount)
        {
            Debug.LogError("UpdateTypeItem Count Error....");
        }
        
        restStarGatherListItem();
    }
    
    private void restStarGatherListItem()
    {
        // Scroll target is the first unclaimed (state 0) row; -1 means every row is claimed.
        var scrollToIndex = -1;
        for (var i = 0; i < tableDataList.Count; i++)
        {
            Transform child = grid.gameObject.transform.GetChild(i);
            var saveData = child.GetComponent<StarGatherListItem>();

            if (saveData == null)
            {
                saveData = child.gameObject.AddComponent<StarGatherListItem>();
            }
            
            saveData.SetData(statusDataList[i] , tableDataList[i]);

            if (statusDataList[i].state == 0)
            {
                // Only the first unclaimed index is kept.
                scrollToIndex = scrollToIndex == -1 ? i : scrollToIndex;
            }
        }

        grid.Reposition();
        scrollView.ResetPosition();
        
        if (scrollToIndex != -1)
        {
            // For rows 0 to 2 the default position after ResetPosition is kept.
            if (scrollToIndex > 2)
            {
                // Stops any spring so it does not pull the content back from the position set
                // below.
                scrollView.DisableSpring();
        
                // Clip offset and transform move by the same amount in opposite directions,
                // (scrollToIndex - 1) * 120. Index 5 gives -480 and 480, which scrolls the content
                // while the clip area stays in place on screen.
                scrollView.panel.clipOffset = new Vector2(0f , (-(scrollToIndex - 1) * 120));
                scrollView.transform.localPosition = new Vector3(0f ,(scrollToIndex - 1) * 120, 0f);
            }
        }
    }

    public void OnReceiveClick(int Index)
    {
        if (Index == -1)
        {
            return;
        }
        
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        // Index is matched against startCount, not a list position.
        var tmpdata = statusDataList.FirstOrDefault(x => x.startCount == Index);
        if (tmpdata != null)
        {
            // Requests a claim only for an unclaimed reward that the star count recorded at open
            // reaches. Every other path just closes the loading animation.
            if (tmpdata.state == 0 && nowStarCount >= tmpdata.startCount)
            {
                TeldatiaModuleManager.dataModule.missionService.GetStartGatherReward(nowCountryId , Index 
                , (reward , newStatusList) =>
                {
                    RewardWindow.OpenByResources(reward , null);
                    
                    // The returned list replaces the old one and rows are rebound in place; the
                    // grid is not resized.
                    statusDataList = newStatusList;
                    restStarGatherListItem();
                    LoadingAnimation.Close();
                });
            }
            else
            {
                LoadingAnimation.Close();
            }
        }
        else
        {
            LoadingAnimation.Close();
        }
    }

    public override void OnClose()
    {
        // The close callback runs before the base close. StarGatherButton passes ResetUI here.
        onCloseAction.Invoke();
        
        base.OnClose();
    }
}
