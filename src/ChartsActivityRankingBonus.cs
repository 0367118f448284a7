/*
 * Inspector-wired panel for the charts ranking reward list. ShowView opens the loading animation,
 * and OnClose returns to the global player info view. OnEnable calls SetupPlayerPosition only when
 * a position marker is assigned and isListReady is set. OnSelfClick scrolls the list by the
 * vertical distance between this panel and the marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Packet;

public class ChartsActivityRankingBonus : MonoBehaviour {
    [Tooltip("玩家目前排名標示")]
    public GameObject PlayerPosition;
    [Tooltip("排名上下限")]
    public UILabel[] rankUpDown;
    [Tooltip("排名排序用的Grid")]
    public UIGrid rankListGrid;
    [Tooltip("排名列表Prefab")]
    public GameObject rankPrefab;
    private List<GameObject> rankList = new List<GameObject>();
    [Tooltip("拖曳列表用元件")]
    public UIScrollView scrollView;
    [Tooltip("玩家目前排名按鈕")]
    public UIButton SelfButton;

    private bool isListReady = false;
    private int playerRank;
    private List<ChartsRankReward> rankRewardList;

    private DataModule dataModuleCache;

    /// <summary>
    /// Reads the data module lazily on first access and caches it.
    /// </summary>
    private DataModule dataModule {
        get {
            if (dataModuleCache == null) {
                dataModuleCache = TeldatiaModuleManager.dataModule;
            }
            return dataModuleCache;
        }
    }

    /// <summary>
    /// 顯示Popup
    /// </summary>
    public void ShowView(List<ChartsRankReward> _rankRewardList,int contribution) {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
    }

    /// <summary>
    /// 離開
    /// </summary>
    public void OnClose() {
        ChartsSystem.ChangeToGlobalPlayerInfoView();
    }

    /// <summary>
    /// 顯示自己的排名
    /// </summary>
    public void OnEnable() {
        if (PlayerPosition != null) {
            if (isListReady) {
                SetupPlayerPosition();
            }
        }
    }

    private void SetupPlayerPosition() {
    }

    private int FindRankingIndex(int nowRanking) {
        return 0;
    }

    /// <summary>
    /// Waits one second before closing the loading animation.
    /// </summary>
    private IEnumerator DelayCloseLoading() {
        yield return new WaitForSeconds(1f);
        LoadingAnimation.Close();
    }

    public void OnSelfClick() {
        if (PlayerPosition != null) {
            // Stops any running spring so it does not pull the list away from the requested
            // position.
            scrollView.DisableSpring();
            scrollView.MoveAbsolute(new Vector3(0f, gameObject.transform.position.y - PlayerPosition.transform.position.y,0f));
        }
    }
}
