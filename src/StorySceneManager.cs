/*
 * Preloads every background a story segment names, then for each step draws one background and
 * plays its comma-separated scene effects. Preload collects the distinct usable bg ids from all
 * StoryData, waits on one asset work, and keeps the loaded textures by id. ShowScene resets every
 * effect object, puts the texture on a material shared by all layers in bgs, and starts one
 * coroutine per effect. Each coroutine calls AnimEnd when it finishes; when the running count
 * reaches zero the manager reports SceneEnd to StorySystem.Inst, which also waits for the
 * character side before showing text.
 */
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static StoryEnum;


/// <summary>
/// 故事場景管理。只用來管理場景。
/// </summary>
public class StorySceneManager : MonoBehaviour
{
    private const string MOVE_ANIM_NAME = "StorySceneGo";
    private const string SHAKE_ANIM_NAME = "StorySceneShock";
    /// <summary>
    /// Wait times in seconds for the effect coroutines, measured in scaled time: while
    /// StorySystem's fast mode sets timeScale to 4, the 4.0 s move ends after 1 real second. Move
    /// and Shake clear the animator controller when their wait ends, so each constant must cover
    /// its clip.
    /// </summary>
    private const float MOVE_ANIM_LENGTH = 4.0f; //位移/透明度
    private const float FLARE_ANIM_LENGTH = 1.35f; //閃光
    private const float SHAKE_ANIM_LENGTH = 1.08f; //震動
    private const float DARKEN_ANIM_LENGTH = 1.0f; //場景變暗
    private const float SPEED_LINE_ANIM_LENGTH = 0.0f; //飛線
    private const float WHITE_LIGHT_ANIM_LENGTH = 1.5f; //白光
    private const float CHANGE_EFFECT_ANIM_LENGTH = 1.32f; //場景切換

    /// <summary>
    /// Only Preload fills this, and SetBg looks textures up here, so Preload must complete before
    /// ShowScene.
    /// </summary>
    private Dictionary<string, Texture> bgTextures; //key為背景名稱，value則是背景圖檔 -> [ dicKey : (String)名稱/檔名, dicValue : (Texture)圖檔 ]

    [SerializeField]
    private UITexture[] bgs; //原本的場景（場景0）, 第一層透明的偏白的震動用場景（場景1）的數組

    [SerializeField]
    private Animator sceneAnimator; //場景動畫組建
    [SerializeField]
    private UISprite speedLine; //飛線
    [SerializeField]
    private GameObject whiteLight; //白光
    [SerializeField]
    private GameObject changeEffect; //場景切換

    [SerializeField]
    private RuntimeAnimatorController moveAnim; //位移/透明度的動畫控制器
    [SerializeField]
    private RuntimeAnimatorController shakeAnim; //震動/透明度的動畫控制器
    [SerializeField]
    private GameObject flareAnim; //閃光 ps.因為是由Animation組建做動畫，故只能隱/現來做到銀幕發光的效果

    /// <summary>
    /// Set to the number of effects before any of them starts, and lowered by one in AnimEnd.
    /// </summary>
    private int playingEffectCount; //正在執行的效果新增、刪除此Count
    private Material sceneMat; //場景的素材

    [SerializeField]
    private Shader sceneShder; //場景的著色器

    private Color normalColor = new Color32(128, 128, 128, 255); //正常狀態的場景顏色(Color32->128.128.128);

    private Color darkenColor = new Color32(90, 90, 90, 255); //變暗狀態的場景顏色(Color32->90.90.90);
    #region public function<public>
    /// <summary>
    /// 預載場景
    /// </summary>
    /// <param name="storyDataList">所有本段劇情會用到的資料</param>
    /// <returns>IEnumerator</returns>
    public IEnumerator Preload(StoryData[] storyDataList)
    {
        // Init runs first so no effect object from an earlier segment stays visible; the
        // dictionary is rebuilt on every call.
        Init();
        bgTextures = new Dictionary<string, Texture>();
        IAssetModule assetModule = TeldatiaModuleManager.assetModule;
        AssetWork work = assetModule.CreateWork();
        // Entries whose bg is null, empty or "-1" (see IsFieldNull) are skipped, and Distinct
        // requests each texture once even when many steps reuse it.
        IEnumerable<string>  assetIds = storyDataList.Where(x => !StorySystem.IsFieldNull(x.bg)).Select(x => x.bg);
        IEnumerable<string> ids = assetIds.Distinct();
        foreach (var id in ids)
        {
            work.Add(id);
        }
        // The wait runs on TeldatiaThread's coroutine host, and textures are read out only after
        // it completes.
        yield return TeldatiaThread.inst.StartCoroutine(work.Wait());
        foreach (string id in work.list)
        {
            bgTextures.Add(id, work.Load<Texture>(id));
        }
        StorySystem.Log("StorySceneManager.Preload()：預載場景結束！共有「" + bgTextures.Count + "」張背景圖！");
    }
    /// <summary>
    /// 顯示本幕的場景
    /// </summary>
    /// <param name="storyData">場景的資料</param>
    public void ShowScene(StoryData storyData)
    {
        // Init restores color, position and rotation and hides every effect object, so a Darken or
        // WhiteAlpha from the previous step does not carry over.
        Init();
        SetBg(storyData);
        PlayAnim(storyData);
    }
    #endregion
    #region private function<private>
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        playingEffectCount = 0;
        bgs[0].color = normalColor;
        bgs[0].transform.localPosition = bgs[0].transform.eulerAngles = Vector3.zero;        
        speedLine.gameObject.SetActive(false);
        whiteLight.SetActive(false);
        changeEffect.SetActive(false);

        flareAnim.SetActive(false);

        sceneAnimator.runtimeAnimatorController = null;
    }
    /// <summary>
    /// 設置場景
    /// </summary>
    /// <param name="storyData"></param>
    private void SetBg(StoryData storyData)
    {
        // A missing or unpreloaded bg leaves whatever texture the shared material already holds;
        // the effects still play.
        if (storyData.bg == null || !bgTextures.ContainsKey(storyData.bg))
        {
            TeldatiaDebug.LogWarning("StorySceneManager.SetBg()：程式並未預載Texture「" + storyData.bg + "」！");
            return;
        }

        // The material is made once and given to every layer, so the single SetTexture below
        // changes the base scene and the overlay together.
        if (sceneMat == null) //第一次設置場景時
        {
            sceneMat = new Material(sceneShder);
            foreach (var bg in bgs)
            {
                bg.material = sceneMat;
            }
        }

        sceneMat.SetTexture("_MainTex", bgTextures[storyData.bg]);
    }
    /// <summary>
    /// 播放場景的動畫
    /// </summary>
    /// <param name="storyData">場景的資料</param>
    private void PlayAnim(StoryData storyData)
    {
        // A null or empty sceneEffect gives no list, so the End branch below reports SceneEnd at
        // once.
        string[] blgEffectList = string.IsNullOrEmpty(storyData.sceneEffect) ? null : storyData.sceneEffect.Split(',');
        if (blgEffectList == null)
        {
            End();
            return;
        }

        // The count is set before any coroutine starts because Idle, WhiteAlpha and BlackAlpha
        // call AnimEnd synchronously inside StartCoroutine; counting up per effect would let the
        // first instant effect drop it to zero. Example: "Idle,Shake" sets 2, Idle leaves 1, and
        // Shake's finish leaves 0 and fires End.
        playingEffectCount = blgEffectList.Length;
        
        foreach (string effect in blgEffectList)
        {
            // Each item must match a SceneStatus name; Enum.Parse throws on any other text, and
            // enum values not handled below reach the NotSupportedException.
            SceneStatus sceneEffect = (SceneStatus)System.Enum.Parse(typeof(SceneStatus), effect);
            switch (sceneEffect)
            {
                case SceneStatus.Idle:
                    StartCoroutine(PlayIdle());
                    break;
                case SceneStatus.Move:
                    StartCoroutine(PlayMove());
                    break;
                case SceneStatus.Flare:
                    StartCoroutine(PlayFlare());
                    break;
                case SceneStatus.Shake:
                    StartCoroutine(PlayShake());
                    break;
                case SceneStatus.Brighten:
                    StartCoroutine(PlayBrighten());
                    break;
                case SceneStatus.Darken:
                    StartCoroutine(PlayDarken());
                    break;
                case SceneStatus.WhiteAlpha:
                    StartCoroutine(PlayWhiteAlpha());
                    break;
                case SceneStatus.BlackAlpha:
                    StartCoroutine(PlayBlackAlpha());
                    break;
                case SceneStatus.WhiteSpeedLine:
                    StartCoroutine(PlayWhiteSpeedLine());
                    break;
                case SceneStatus.BlackSpeedLine:
                    StartCoroutine(PlayBlackSpeedLine());
                    break;
                case SceneStatus.ChangeEffect:
                    StartCoroutine(PlayChangeEffect());
                    break;
                default:
                    throw new System.NotSupportedException("尚未定義 status 類型：" + effect);
            }
        }
    }
    /// <summary>
    /// 播放idle的動畫效果：要啥動畫效果都沒有
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayIdle()
    {
        AnimEnd();
        yield return null;
    }
    /// <summary>
    /// 播放move的動畫效果：背景位移/透明度
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayMove()
    {
        // Move and Shake drive the one sceneAnimator: each installs its controller, plays its
        // state by name, and clears the controller after its fixed wait.
        sceneAnimator.runtimeAnimatorController = moveAnim;
        sceneAnimator.Play(MOVE_ANIM_NAME);
        yield return new WaitForSeconds(MOVE_ANIM_LENGTH);
        sceneAnimator.runtimeAnimatorController = null;
        AnimEnd();
    }
    /// <summary>
    /// 播放flare的動畫效果：閃光
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayFlare()
    {
        flareAnim.SetActive(true);
        yield return new WaitForSeconds(FLARE_ANIM_LENGTH);
        flareAnim.SetActive(false);
        AnimEnd();
    }
    /// <summary>
    /// 播放shake的動畫效果：震動/透明度
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayShake()
    {
        sceneAnimator.runtimeAnimatorController = shakeAnim;
        sceneAnimator.Play(SHAKE_ANIM_NAME);
        yield return new WaitForSeconds(SHAKE_ANIM_LENGTH);
        sceneAnimator.runtimeAnimatorController = null;
        AnimEnd();
    }
    /// <summary>
    /// 播放brighten的動畫效果：白光
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayBrighten()
    {
        whiteLight.SetActive(true);
        yield return new WaitForSeconds(WHITE_LIGHT_ANIM_LENGTH);
        whiteLight.SetActive(false);
        AnimEnd();
    }
    /// <summary>
    /// 播放darken的動畫效果：場景變暗
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayDarken()
    {
        // HOTween moves bgs[0].color from its current value to darkenColor; the coroutine waits
        // the same length, so AnimEnd fires when the tween's time is up. Only bgs[0] is tinted.
        HOTween.To(bgs[0], DARKEN_ANIM_LENGTH, new TweenParms()
                                .Prop("color", darkenColor)
                                .Ease(EaseType.EaseInQuad));
        yield return new WaitForSeconds(DARKEN_ANIM_LENGTH);
        AnimEnd();
    }
    /// <summary>
    /// 播放效果：轉為純白
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayWhiteAlpha()
    {
        // Both color effects apply at once with no tween and finish in the same frame they start.
        bgs[0].color = Color.white;
        AnimEnd();
        yield return null;
    }
    /// <summary>
    /// 播放效果：轉為純黑
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayBlackAlpha()
    {
        bgs[0].color = darkenColor;
        AnimEnd();
        yield return null;
    }
    /// <summary>
    /// 播放效果：白場景的閃光
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayWhiteSpeedLine()
    {
        // The speed line stays shown after AnimEnd; only the next Init hides it.
        speedLine.gameObject.SetActive(true);
        speedLine.color = Color.white;
        yield return new WaitForSeconds(SPEED_LINE_ANIM_LENGTH);
        AnimEnd();
    }
    /// <summary>
    /// 播放效果：黑場景的閃光
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayBlackSpeedLine()
    {
        speedLine.gameObject.SetActive(true);
        speedLine.color = Color.black;
        yield return new WaitForSeconds(SPEED_LINE_ANIM_LENGTH);
        AnimEnd();
    }
    /// <summary>
    /// 播放效果：場景切換
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayChangeEffect()
    {
        changeEffect.SetActive(true);
        yield return new WaitForSeconds(CHANGE_EFFECT_ANIM_LENGTH);
        changeEffect.SetActive(false);
        AnimEnd();
    }
    /// <summary>
    /// 當有動畫效果播放結束時，扣除正在執行的動畫效果數
    /// </summary>
    private void AnimEnd()
    {
        playingEffectCount--;
        if (playingEffectCount <= 0)
        {
            End();
        }
    }
    /// <summary>
    /// 結束
    /// </summary>
    private void End()
    {
        // SetStatus on StorySystem.Inst runs the next state synchronously, so the text step may
        // begin inside this call when the characters have already finished.
        StorySystem.Inst.SetStatus(StorySystem.StoryStatus.SceneEnd);
    }    
    #endregion
}
