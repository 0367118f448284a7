/*
 * Picker window that lists guarders from a Friend or Guild page and hands the chosen one to the
 * caller's callback on confirm. Each page's list is fetched from the mine service once and cached
 * in a dictionary for the life of the window, so switching pages or reopening reuses it. Rows are
 * pooled: CreateGuarder grows the row list to the page's size, hides every row, then fills and
 * shows only as many as the page has. One static instance is kept; it is created on the first
 * OpenByResources and cleared on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class MineGuarderInfoWindow : FrontView
{
    /// <summary>
    /// The numeric values are sent to the service as the page id.
    /// </summary>
    private enum GuarderPage
    {
        Friend            = 0,
        Guild             = 1,
    }
    
    
    private static MineGuarderInfoWindow inst;

    private GuarderPage guarderPage;
    private Dictionary<GuarderPage, List<GuarderInfo>> guarderInfoDict;

    private GuarderInfo guarderInfo;
    
    [SerializeField]
    private UIPanel guarderInfoListPanel;
    
    [SerializeField]
    private UIGrid guarderInfoGrid;

    [SerializeField]
    private GameObject originItemPrefab;
    
    [SerializeField]
    private UIButton confirmButton;

    private System.Action<GuarderInfo> selectResFunc;

    private List<MineGuarderInfoObject> guarderInfoObjectList;
    

    private void Awake()
    {
        inst = this;
    }
    
    
    public static void OpenByResources(System.Action<GuarderInfo> _selectResFunc)
    {
        if (inst == null)
        {
            GetFrontView<MineGuarderInfoWindow>(
                (MineGuarderInfoWindow mineGuarderInfoWin) =>
                {
                    mineGuarderInfoWin.OpenByScene(_selectResFunc);
                });
            
            return;
        }
        
        inst.OpenByScene(_selectResFunc);
    }
    
    
    /// <summary>
    /// Each open replaces the stored callback with the new caller's. Init hides the grid, disables
    /// confirm and resets to the Friend page.
    /// </summary>
    private void OpenByScene(System.Action<GuarderInfo> _selectResFunc)
    {
        selectResFunc = _selectResFunc;
        Init();
        
        Open();
        
        StartCoroutine(StartShowGuarderPage());
    }
    
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        inst = null;
    }

    private void Init()
    {
        guarderInfoGrid.gameObject.SetActive(false);
        SetConfirmButton(false);
        guarderPage = GuarderPage.Friend;
    }
    
    
    private IEnumerator StartShowGuarderPage()
    {
        yield return StartCoroutine(GetGuarderInfoList());
        yield return StartCoroutine(CreateGuarder());
    }
    

    private IEnumerator GetGuarderInfoList()
    {
        if (guarderInfoDict == null)
        {
            guarderInfoDict = new Dictionary<GuarderPage, List<GuarderInfo>>();
        }
        
        // A page already in the cache, even one stored as empty or null, is not requested again.
        if (guarderInfoDict.ContainsKey(guarderPage))
        {
            yield break;
        }

        // The page is captured before the request, so the result is stored under the page asked
        // for even if the page changes while waiting.
        var requestedPage = guarderPage;
        yield return StartCoroutine(TeldatiaModuleManager.dataModule.mineService.GetGuarderInfoList(
            (int)requestedPage,
            guarderInfoList =>
            {
                guarderInfoDict[requestedPage] = guarderInfoList;
            }));
    }
    
    
    private IEnumerator CreateGuarder()
    {
        if (guarderInfoObjectList == null)
        {
            guarderInfoObjectList = new List<MineGuarderInfoObject>();
        }

        // A page with an empty list hides the rows from the page shown before and clears the
        // selection.
        if (!guarderInfoDict.ContainsKey(guarderPage) ||
            guarderInfoDict[guarderPage] == null ||
            guarderInfoDict[guarderPage].Count <= 0)
        {
            for (var i = 0; i < guarderInfoObjectList.Count; i++)
            {
                guarderInfoObjectList[i].Close();
            }
            guarderInfo = null;
            SetConfirmButton(false);
            yield break;
        }

        // The pool only grows, by one row per frame: with 3 rows and 5 guarders, 2 rows are
        // created over two frames. Surplus rows stay hidden.
        var addCount = (guarderInfoDict[guarderPage].Count - guarderInfoObjectList.Count);
        if (addCount > 0)
        {
            while (addCount > 0)
            {
                guarderInfoObjectList.Add(CreateUtils.CreateByPrefab<MineGuarderInfoObject>(originItemPrefab, guarderInfoGrid.transform, true));
                --addCount;
                yield return null;
            }
        }

        for (var i = 0; i < guarderInfoObjectList.Count; i++)
        {
            guarderInfoObjectList[i].Close();
        }
        
        guarderInfoGrid.gameObject.SetActive(true);
        // The list panel goes one depth above the window panel so rows draw on top.
        guarderInfoListPanel.depth = panel.depth + 1;
        for (var i = 0; i < guarderInfoDict[guarderPage].Count; i++)
        {
            guarderInfoObjectList[i].SetGuarderInfo(guarderInfoDict[guarderPage][i], OnSelect_Guarder);
            guarderInfoGrid.Reposition();
        }
    }
    
    
    /// <summary>
    /// Sets both whether the button can be clicked and its matching Normal or Disabled look.
    /// </summary>
    private void SetConfirmButton(bool isActive)
    {
        confirmButton.isEnabled = isActive;
        confirmButton.SetState(
            isActive ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, 
            true);
    }
    
    
    #region Button Event

    
    public void OnToggle_Friend()
    {
        guarderPage = GuarderPage.Friend;
        StartCoroutine(StartShowGuarderPage());
    }
    
    
    public void OnToggle_Guild()
    {
        guarderPage = GuarderPage.Guild;
        StartCoroutine(StartShowGuarderPage());
    }

    /// <summary>
    /// Toggling a row on makes it the selection and enables confirm; toggling it off clears the
    /// selection and disables confirm.
    /// </summary>
    private void OnSelect_Guarder(GuarderInfo _guarderInfo, bool isToggle)
    {
        guarderInfo = isToggle ? _guarderInfo : null;
        SetConfirmButton(isToggle);
    }

    /// <summary>
    /// Passes the current selection to the callback given at open.
    /// </summary>
    public void OnClick_ConfirmButton()
    {
        selectResFunc.Invoke(guarderInfo);
    }
    
    
    #endregion
}
