/// <summary>
/// 資料表地區(國家)
/// </summary>
public class CountryData
{
    /// <summary>
    /// Id
    /// </summary>
    public long id;

    /// <summary>
    /// 國家名稱
    /// </summary>
    public string name;

    /// <summary>
    /// 國家等級
    /// </summary>
    public int level;

    /// <summary>
    /// 所屬國家群組
    /// </summary>
    public KingdomData belong;

    /// <summary>
    /// 地點群組
    /// </summary>
    public int group;

    /// <summary>
    /// 地區顯示地點列表 20131209
    /// </summary>
    public NodeData[] nodeGroup;

    /// <summary>
    /// 地圖名稱
    /// </summary>
    public string map;

    /// <summary>
    /// 地圖asset ID 20131209
    /// </summary>
    public string mapAssetID;

    /// <summary>
    /// 天使之眼鎖定狀態
    /// 1：已鎖定 有開光圈
    /// 2：已鎖定 無開光圈
    /// </summary>
    public int angelEyeLockStatus;

    /// <summary>
    /// 星盤群星聚集群組列 20150129
    /// </summary>
    public StarGatherData[] starGatherGroup;
}
