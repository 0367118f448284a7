using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Packet;
using UnityEngine;

/// <summary>
/// 戰鬥的數值。
/// </summary>
public class BattleParam : MonoBehaviour {
    /// <summary>
    /// Last awakened instance; read through Inst by the battle code.
    /// </summary>
    public static BattleParam Inst { get; private set; }

    private void Awake()
    {
        BattleParam.Inst = this;
    }



    /// <summary>
    /// 動畫結束時，主角的攝影機要停留多久。
    /// </summary>
    [HideInInspector]
    public float cameraDelaySeconds = 1.5f;
    /// <summary>
    /// 三人出現時，主角最先出現時停留多久。
    /// 
    /// 在教學中，控制主角的小戰不會停這麼久，這個數值會被伊耶教學取代。
    /// </summary>
    [HideInInspector]
    public float heroSeconds = 2f;

    /// <summary>
    /// 開局後攝影機緩動經過幾秒。
    /// </summary>
    [HideInInspector]
    public float FirstCameraTime = 2f;

    /// <summary>
    /// 第一道軌道完成並播放編隊動畫後，畫面緩動回原始大小的時間。
    /// </summary>
    [HideInInspector]
    public float SecondCameraTime = 2f;

    /// <summary>
    /// 角色起始攝影機停留時間，適用於小戰教學，普通戰小戰會立刻飛走不會停留時間。
    /// </summary>
    [HideInInspector]
    public float CharStartCameraTime = 2.5f;

    /// <summary>
    /// 戰鬥結束時可以先等待幾秒，才出現勝利的畫面。
    /// </summary>
    [HideInInspector]
    public float WaitVictoryTime = 3f;

    //改畫面演出後
    /// <summary>
    /// 怪物死亡時，會去執行播放慢速這道函數。
    /// 
    /// 先做暫停畫面此時間。
    /// </summary>
    [HideInInspector]
    public float DeadStopTime = 2f;
    /// <summary>
    /// 怪物死亡時，會去執行播放慢速這道函數。
    /// 
    /// 暫停畫面後，用慢速播放怪物死亡的特效，再恢復時間經過的時間。
    /// </summary>
    [HideInInspector]
    public float DeadShowActionTime = 3f;
    /// <summary>
    /// 怪物死亡時，會去執行播放慢速這道函數。
    /// 
    /// 這邊是慢速的倍率。
    /// </summary>
    [HideInInspector]
    public float DeadSlowScale = 0.1f;

    /// <summary>
    /// 魔王死亡時，會去執行播放慢速這道函數。
    /// 
    /// 先做暫停畫面此時間。
    /// </summary>
    [HideInInspector]
    public float DeadMonsterStopTime = 1f;
    /// <summary>
    /// 魔王死亡時，會去執行播放慢速這道函數。
    /// 
    /// 暫停畫面後，用慢速播放怪物死亡的特效，再恢復時間經過的時間。
    /// </summary>
    [HideInInspector]
    public float DeadMonsterShowActionTime = 1.15f;
    /// <summary>
    /// 魔王死亡時，會去執行播放慢速這道函數。
    /// 
    /// 這邊是慢速的倍率。
    /// </summary>
    [HideInInspector]
    public float DeadMonsterSlowScale = 0.1f;

    //魔王
    /// <summary>
    /// 小怪變成魔王時會將攝影機移到魔王的位置上，這是移動到這個位置花的時間。
    /// 
    /// 魔王出現時，在旁邊提示或者FeverTime的Prompt提示。
    /// </summary>
    [HideInInspector]
    public float startCamTweenTime = 1f;

    //小怪變魔王演出用
    /// <summary>
    /// 魔王演出中，畫面變黑後，魔王變形前，等待變黑動畫撥放多久。
    /// </summary>
    [HideInInspector]
    public float bossSceneMaskFadeOutTime = 1f;
    /// <summary>
    /// 魔王演出中，魔王已變形，畫面變亮動畫撥放花的時間。
    /// </summary>
    [HideInInspector]
    public float bossSceneMaskFadeInTime = 1f;
    /// <summary>
    /// 魔王演出中，反紅回去時，也拉回攝影機的X位置。這是拉回去的距離。
    /// </summary>
    [HideInInspector]
    public float bossSceneMoveDist = 20f;
    /// <summary>
    /// 魔王演出中，回拉攝影機的X位置花多少時間。
    /// 
    /// 魔王演出理具有兩個拉，一個是魔王出現時拉，一個是魔王死亡時拉，兩個都會調到這數值。
    /// </summary>
    [HideInInspector]
    public float bossSceneMoveTime = 1f;
    /// <summary>
    /// 魔王演出中，魔王死亡時慢速播放這死亡動畫與緩動掉落圖。
    /// 
    /// 雖然很慢但是時間不夠長，會強制慢速時間經過「結束掉落時間」，請改下面掉落時間。
    /// </summary>
    [HideInInspector]
    public float bossDeadShowTimeScale = 0.35f;
    /// <summary>
    /// 魔王演出中，背包的掉落圖或者魔王結算資料一開始先隱藏，並執行緩動動畫，這是緩動動畫時間。
    /// </summary>
    [HideInInspector]
    public float bossDropsTime = 0.5f;
    /// <summary>
    /// 魔王出現時間，在順便走下一個演出。
    /// </summary>
    [HideInInspector]
    public float bossTweenMoveTime = 1f;

    /// <summary>
    /// 菁英怪出現時間，在順便走下一個演出。
    /// </summary>
    [HideInInspector]
    public float eliteTweenMoveTime = 1f;


    
}
