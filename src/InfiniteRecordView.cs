using System.Collections;
using UnityEngine;
using Packet;

/// <summary>
/// The endless battle's own record (child view "MyRecordSystem", opened once GetSelfRecord has
/// answered): the week's best run as the server keeps it, and the ranks around the player's in the
/// honour list's rows.
/// </summary>
public class InfiniteRecordView : InfiniteRankList
{
    [Tooltip("排名")]
    public UILabel rankText;
    [Tooltip("積分")]
    public UILabel rankPointText;
    [Tooltip("回合數")]
    public UILabel roundText;
    [Tooltip("花費時間")]
    public UILabel costTimeText;

    protected override IEnumerator OnStart(object param)
    {
        InfinitePlayerInfo record = dataModule.infiniteService.HistoryRecordInfo;
        if (record != null)
        {
            GUIModule.SetupText(rankText, record.rank.ToString());
            GUIModule.SetupText(rankPointText, record.rankPoint.ToString());
            GUIModule.SetupText(roundText, record.maxRound.ToString());
            GUIModule.SetupText(costTimeText, record.costTime.ToString());
        }
        return base.OnStart(dataModule.infiniteService.SelfRankList);
    }
}
