/// <summary>
/// Buff资料表。2015-09-01更新。
/// </summary>
public class BuffData
{
	/// <summary>
	/// Buff的表格ID。
	/// </summary>
	public long id;

    /// <summary>
    /// Buff的名稱。
    /// </summary>
    public string name;

	/// <summary>
	/// 戰鬥時，圖標的路徑。
	/// </summary>
	public string battleUI;

	/// <summary>
	/// Buff的說明，就是顯示出來的文字陳述資訊。
	/// </summary>
	public string description;

    /// <summary>
    /// Buff的類別。
    /// Debuff（是負面的）或是 Buff（正面的）。
    /// </summary>
    public int classType;

    /// <summary>
	/// Buff的根結節位置。
    /// 此屬性指出要將特效擺到角色的哪個位置上，將 Unity的GameObject清單 和 系統的BodyPostion.cs內容配對。
    /// </summary>
    public int buffRoot;

    /// <summary>
	/// Buff的大小。
    /// 正常是 1.0f 或 0
    /// </summary>
    public int buffSize;

	/// <summary>
	/// Buff特效的ID。
	/// </summary>
	public string assetId;

    /// <summary>
	/// Buff的高權重。
	/// 決定Buff是重疊還是共存同一個根結節（即同一個buffRoot值）。
    /// 目前暫時都不做重疊，因此填進來的都是空字串或 0.0f
    /// 
    /// 例子：
    /// *本身沒有權重，表B和目標物存在的權重相同，並且表B是覆蓋狀態。即重疊（覆蓋）。
    /// *本身有權重，表B的權重大於或等於目標物存在的權重。即重疊（覆蓋）。
    /// *本身有權重，表B的權重小於目標物存在的權重。即不會覆蓋。
    /// *本身沒有權重，但是表B是共存狀態。即不會覆蓋。
    /// *（沒有）本身沒有權重，但是和目標物存在的權重不一樣。即不會覆蓋。
	/// </summary>
    public int highWeight;

	/// <summary>
	/// Buff的低權重。
	/// 目前暫時都不做重疊，因此填進來的都是空字串或 0.0f
	/// </summary>
    public int lowWeight;

	/// <summary>
	/// Buff的類型，有分重疊型或共存型。
	/// 此屬性決定Buff他的特效相同 和 不同 之情形下，是共存呢？還是重疊覆蓋呢？
	/// 目前暫時都不做重疊，因此填進來的都是空字串或 0
	/// </summary>
    public int buffType;

    /// <summary>
	/// Buff的性質，有分無（無特殊），抗離（和9，無X，有身體結節的XX，會發出相關效果）兩大類型。
    /// 999為X。
    /// *如果選擇是抗離類，必填（001等）Buff ID。
    /// *如果選擇是無屬性類，則填空字串進來即可。
    /// 此屬性決定是否可以讓Buff不被移除（如果是抗離類，即使到死掉的時候，依然會強制執行一次特效，發出效果和觸發情境）
	/// </summary>
    public int buffProperty;

	/// <summary>
	/// Buff（或Debuff）作用的時間，單位是秒數（整數）。
	/// 也是設定Buff的時間長短。
	/// 
	/// 【攻、速調性】 持續 10秒		或	持續 10秒內發動 1次攻擊
	/// </summary>
	public int continuity;

    /// <summary>
	/// 系統要做14.0~14.9個蒙版。14.0秒時，Invoking...，在14.9秒(或15.0秒)時，Trigger
    /// 給美術那邊做戰鬥UI，會需要00.0~00.1和00.1的意思是Buff本身作用整個時間的1%
	/// 
    /// 對應Unity的InvokeRepeating的時間，從0.0f秒啟動，然後在剛好是程式在時間的某個點 恰巧輪詢到（0.0f+$0.0fN，N為變動數字）時，才開始起跳去抓時間。
    /// </summary>
    public float time;

	/// <summary>
	/// Buff傷害間隔時間(舊版的傷害發生時間值)。
	/// 
	/// 毒（隨著時間持續刪減血量，一般刪到剩下1滴血，必須要吃回血藥才能徹底解掉毒）。
	/// 灼燒（隨著時間持續刪減血量，一般刪到剩下1滴血，比較輕微的逐漸刪減血量，必須要吃回血藥才能徹底解掉灼傷）。
	/// 孢子（隨著時間持續刪減血量，無條件限制，最多刪到是0滴血，可以無條件解鎖）。
	/// </summary>
    public float interval;

	/// <summary>
	/// 賦予Buff的冷卻CD時間（舊版本的觸發間隔時間）。
	/// 
	/// 例如：強制翻滾。如果是-1就只會被觸發1次，如果是大於-1的任何值，依照表格CD時間。
	/// </summary>
    public int triggerCD;

    /// <summary>
	/// 激昂BUff：提升自己的物攻	或	白銀像：減少自己的物攻		相較於跳出攻擊力的數值。
    /// 跳字的時候才會跳出來，跳完就不會了，跳不跳是看這個數值。
    /// 注意：攻、速、暴可以直接跳字，但是剩下的不能。因為有0.1f的問題，要有人幫他們四捨五入（不要有小數點）。
    /// 
    /// 跳字信心是顏色分類。 如果是大於加成/暴擊等等屬性，就顯示黃色字。 如果是（大於0.0f本身數值）代表狀況好。
    /// 如果是小於加成/暴擊等等屬性，就顯示紅色字。 如果是（小於0.0f本身數值）代表狀況不好。
    /// 0代表一般狀態，0以下顯示紅色感嘆號代表增益跟減益。
    /// </summary>
    public int buffPhysicalAtk;

    /// <summary>
    /// 魔攻
    /// </summary>
    public int buffMagicAtk;

    /// <summary>
    /// 物防
    /// </summary>
    public int buffPhysicalDef;

    /// <summary>
    /// 魔防
    /// </summary>
    public int buffMagicDef;

    /// <summary>
	/// 暴擊
    /// </summary>
    public int buffCri;

    /// <summary>
	/// 速度
    /// </summary>
	public float buffAtkSpeed;

    /// <summary>
	/// 命中
    /// </summary>
    public int buffHit;

    /// <summary>
	/// 閃躲（增加自己躲閃的數值）
    /// </summary>
    public int buffDodge;

    /// <summary>
	/// 血量
    /// </summary>
    public int buffHp;

    /// <summary>
	/// 怒氣
    /// </summary>
    public int buffSp;

    /// <summary>
	/// 速度
    /// </summary>
	public float buffMoveSpeed;

    /// <summary>
	/// 抗暈
    /// 
    /// 抗暈的數值：
    /// 50↓ 不能
    /// 50~100 可以，OK，他自己會做倒數
    /// 100↑ 不會暈倒，他自己會做倒數。
    /// </summary>
    public int buffResistant;

	/// <summary>
	/// 【HP】 每攻擊一次累加數值，一次回1/-1。
    /// </summary>
    public int hpChange;

	/// <summary>
	/// 【SP】 每攻擊一次累加數值，一次回1/-1。
    /// </summary>
    public int spChange;

	/// <summary>
	/// 自動吸血 - 機率（默默的隨機吸血）
	/// </summary>
	public float bloodSucking;

	/// <summary>
	/// 受傷反彈
	/// </summary>
	public int reboundInjuryType;

	/// <summary>
	/// 受傷反彈 - 機率
	/// </summary>
	public float reboundInjury;

	/// <summary>
	/// 反傷制衡
	/// </summary>
	public int mitigateDamageType;

	/// <summary>
	/// 減輕傷害 - 機率
	/// </summary>
	public float mitigateDamage;

	/// <summary>
	/// 強制位移
	/// </summary>
	public int repel;

	/// <summary>
	/// 強制位移 - 機率
	/// </summary>
	public float repelExtraDistance;

	/// <summary>
	/// 強制行動
	/// </summary>
	public int forcedAction;

	/// <summary>
	/// 觸發Buff機率
	/// </summary>
	public float triggerBuffPr;

    /// <summary>
	/// Buff ID - 高權重 - 同Debuff ID值的專長或光環或相關Buff，和（自己是負面的狀態）下的Debuff、Buff，會強制取消的Buff編號。
	///			     填001~999001，0表示沒有相關取消的Buff編號。
	///			     999為X。
    /// </summary>
    public BuffData buffId;
}
