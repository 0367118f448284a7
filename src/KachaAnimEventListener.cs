using UnityEngine;

/// <summary>
/// Receives Animator events on the church animation objects and passes them to the KachaAnim
/// instance held by KachaSystem.
/// </summary>
public class KachaAnimEventListener : MonoBehaviour
{
    /// <summary>
    /// 在 Key frame 時間點顯示蛋
    /// </summary>
    void OnShowEgg()
    {
        KachaSystem.Inst.GetKachaAnim().OnShowEgg();
    }

    /// <summary>
    /// 在 Key frame 時間點播放蛋殼震動特效音效
    /// </summary>
    void OnPlayEggSound()
    {
        KachaSystem.Inst.GetKachaAnim().OnPlayEggSound();
    }

    /// <summary>
    /// 動畫 1 結束
    /// </summary>
    void OnAnim2Finish()
    {
        KachaSystem.Inst.GetKachaAnim().OnAnim2Finish();
        TeldatiaDebug.Log("OnAnim2Finish");
    }

    /// <summary>
    /// 在 Key frame 時間點呼叫抽中角色或道具結果特效預置物件
    /// </summary>
    void OnGetResultEffect()
    {
        KachaSystem.Inst.GetKachaAnim().OnGetResultEffect();
    }

    /// <summary>
    /// 當角色或道具結果特效預置物件建立後，將角色或道具面板顯示於畫面上
    /// </summary>
    void OnShowUI()
    {
        KachaSystem.Inst.GetKachaAnim().OnShowUI();
        TeldatiaDebug.Log("OnShowUI");
    }

    /// <summary>
    /// 召喚倒數過程特效、角色從地圖下方噴出的 ParticleSystem
    /// </summary>
    void OnSummonFromAB(string assetId)
    {
        // Runs on this listener, so disabling this object stops the effect load.
        StartCoroutine(KachaSystem.Inst.GetKachaAnim().OnSummonFromAB(assetId));
    }
}
