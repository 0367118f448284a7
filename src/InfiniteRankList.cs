using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Packet;

/// <summary>
/// The endless battle's honour list (child view "InfiniteRankdView"): the ranking passed when the
/// view opens, one ChartsGlobalPlayerInfoObject row per player. The rows load their leaders'
/// icons through SetRankIcon, which loads each icon once for the whole list.
/// </summary>
public class InfiniteRankList : View
{
    [Tooltip("排名列表")]
    public TeldatiaWrapContent rankScroll;
    [Tooltip("排名列表項目")]
    public GameObject rankItemPrefab;
    [Tooltip("無資料提示")]
    public GameObject emptyTip;
    [Tooltip("顯示列數")]
    public int showCount = 6;

    private readonly Dictionary<string, Texture2D> iconCache = new Dictionary<string, Texture2D>();

    protected override IEnumerator OnStart(object param)
    {
        List<ChartsPlayerInfo> rankList = param as List<ChartsPlayerInfo> ?? new List<ChartsPlayerInfo>();

        if (emptyTip != null)
        {
            emptyTip.SetActive(rankList.Count == 0);
        }
        if (rankScroll != null)
        {
            rankScroll.gameObject.SetActive(rankList.Count > 0);
            if (rankList.Count > 0)
            {
                rankScroll.SetScrollList(rankItemPrefab, rankList, showCount, null);
                foreach (TeldatiaWrapItem item in rankScroll.GetItemList())
                {
                    ChartsGlobalPlayerInfoObject row = item as ChartsGlobalPlayerInfoObject;
                    if (row != null)
                    {
                        row.InfiniteRank = this;
                    }
                }
            }
        }

        LoadingAnimation.Close();
        yield break;
    }

    /// <summary>
    /// Shows the icon on the texture, loading it the first time it is asked for.
    /// </summary>
    public void SetRankIcon(string iconName, UITexture texture)
    {
        if (texture == null || string.IsNullOrEmpty(iconName))
        {
            return;
        }

        Texture2D cached;
        if (iconCache.TryGetValue(iconName, out cached) && cached != null)
        {
            ShowIcon(texture, cached);
            return;
        }

        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(iconName, (Texture2D tex) =>
        {
            iconCache[iconName] = tex;
            ShowIcon(texture, tex);
        }));
    }

    private static void ShowIcon(UITexture texture, Texture2D tex)
    {
        texture.mainTexture = tex;
        texture.uvRect = new Rect(Vector2.zero, Vector2.one);
    }
}
