/// <summary>
/// 充值目錄資料
/// </summary>
public class CashGoodsData
{
    /// <summary>
    /// 商品ID
    /// </summary>
    public long goods_id;
    /// <summary>
    /// 計費使用ID
    /// </summary>
    public string buy_id;
    /// <summary>
    /// 區域ID
    /// </summary>
    public long server_id;
    /// <summary>
    /// 商品icon圖檔
    /// </summary>
    public string goods_icon_atlas;
    /// <summary>
    /// Sprite name inside the atlas named by goods_icon_atlas. Both are needed to show the icon.
    /// </summary>
    public string goods_icon_sprite;
    /// <summary>
    /// 是否標籤
    /// </summary>
    public int goods_tag;
    /// <summary>
    /// 類型分類
    /// </summary>
    public int goods_type;
    /// <summary>
    /// 販售價格
    /// </summary>
    public int goods_sell_price;
    /// <summary>
    /// 販售數量
    /// </summary>
    public int goods_amount;
    /// <summary>
    /// 贈送數量
    /// </summary>
    public int goods_bonus_amount;
    /// <summary>
    /// 方案特殊數值一
    /// </summary>
    public int goods_another_value;
    /// <summary>
    /// 商品代號
    /// </summary>
    public string goods_title;
    /// <summary>
    /// 商品介紹句一
    /// </summary>
    public string goods_sell_text1;
    /// <summary>
    /// 商品介紹句二
    /// </summary>
    public string goods_sell_text2;
    /// <summary>
    /// 支援平台
    /// 1 Android
    /// 2 iOS
    /// 3 ALL
    /// </summary>
    public int goods_os_type;
    /// <summary>
    /// 開放購買開始時間
    /// </summary>
    public string goods_start_time;
    /// <summary>
    /// 開放購買結束時間
    /// </summary>
    public string goods_end_time;
    /// <summary>
    /// 販售狀態
    /// -1 尚未發表
    ///  0 已發表可購買
    ///  1 下架不可購買
    /// </summary>
    public int goods_status;
}
