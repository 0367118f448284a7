/*
 * Shows one partner on the battle report: portrait, stars, level digits, gained-experience digits
 * and an experience bar that animates level by level. SetupPartnerData records the level and
 * experience at that moment and keeps the Partner reference. WaitAddExp later animates from the
 * recorded level to whatever lv and exp that Partner then holds, playing a sound and a level-up
 * effect on each full bar. IsAddExpFinished becomes true when that animation ends, or when an
 * empty slot is set up, so callers can poll it.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleReportIcon : MonoBehaviour {
    const string effectName = "HeroLevelUpEffect";
    [Tooltip("勾選為好友頭像")]
    public bool IsFriend;
    [Tooltip("頭像")]
    public UITexture Icon;
    [Tooltip("星等")]
    public GameObject[] Stars;
    [Tooltip("等級")]
    public GameObject[] Level;
    [Tooltip("增加經驗值")]
    public GameObject[] ExpAdd;
    [Tooltip("經驗值條")]
    public UISprite ExpBar;
    [Tooltip("升級特效Root點")]
    public Transform effectRoot;
    [Tooltip("反光特效")]
    public GameObject Light;

    [Tooltip("寫有好友的文字")]
    public GameObject FriendName;
    [Tooltip("好友增加的？")]
    public GameObject FriendAdd;

    /// <summary>
    /// Kept by reference; WaitAddExp reads its lv and exp at the time it runs.
    /// </summary>
    private Partner thisPartner;
    /// <summary>
    /// Level shown at setup; WaitAddExp raises it one step per animated level.
    /// </summary>
    private int defaultLv;
    private int defaultExp;


    /// <summary>
    /// Level-up effect instance, loaded once and then reused.
    /// </summary>
    GameObject effect;

	private void OnStart() {
        defaultLv = 0;
        defaultExp = 0;
        IsAddExpFinished = false;
	}

    /// <summary>
    /// 設定夥伴資料
    /// </summary>
    /// <param name="setPartner">設定夥伴資料</param>
    public void SetupPartnerData(Partner setPartner) {
        // A null partner clears the slot and marks it finished, since there is nothing to animate.
        if (setPartner == null) {
            //隱藏
            this.defaultLv = 0;
            this.defaultExp = 0;
            IsAddExpFinished = true;

            if (Icon != null) {
                Icon.gameObject.SetActive(false);
            }
            if (ExpBar != null) {
                ExpBar.fillAmount = 0;
            }
            SetupLevelValue(this.defaultLv);

            if (Stars != null) {
                for (int i = 0; i < Stars.Length; i++) {
                    Stars[i].SetActive(false);
                }
            }
            thisPartner = null;
            if (FriendName != null) {
                FriendName.SetActive(false);
            }
            if (FriendAdd != null) {
                FriendAdd.SetActive(false);
            }
        } else {
            //先記住原本資料
            this.defaultLv = setPartner.lv;
            this.defaultExp = setPartner.exp;
            IsAddExpFinished = false;
            this.thisPartner = setPartner;

            if (Icon != null) {
                GUIModule.SetTexture(Icon, thisPartner.detail.icon);
            }
            if (ExpBar != null) {
                // The bar starts at the fraction of the current level, e.g. exp 30 of maxExp 120
                // gives 0.25.
                ExpBar.fillAmount = setPartner.exp / (float)setPartner.maxExp;          
            }
            SetupLevelValue(this.defaultLv);

            if (Stars != null) {
                for (int i = 0; i < Stars.Length; i++) {
                    // Example: starRank 3 shows Stars[0] to Stars[2] and hides the rest.
                    Stars[i].SetActive(i < setPartner.starRank);
                }
            }

            if (FriendName != null) {
                FriendName.SetActive(true);
            }
            if (FriendAdd != null) {
                FriendAdd.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 顯示經驗值
    /// </summary>
    /// <param name="addValue"></param>
    public void SetupExpValue(int addValue) {
        if (ExpAdd != null) {
            // Digits are right-aligned: the last digit goes into the last slot and earlier slots
            // get blanks. Example: 45 in four slots gives blank, blank, 4, 5; 12345 in four slots
            // shows only 2345.
            char[] levelChars = addValue.ToString().ToCharArray();
            int addLength = ExpAdd.Length;
            int valueIndex = levelChars.Length - 1;
            
            for (int i = addLength - 1; i >= 0; i--) {
                if (valueIndex >= 0) {
                    ChangeNumber changeNumber = ExpAdd[i].GetComponent<ChangeNumber>();
                    if (changeNumber == null) {
                        // ChangeNumber is added on first use and reused afterwards.
                        changeNumber = ExpAdd[i].AddComponent<ChangeNumber>();
                    }
                    changeNumber.SetValueToObjs(levelChars[valueIndex]);
                }
                else {
                    ChangeNumber changeNumber = ExpAdd[i].GetComponent<ChangeNumber>();
                    if (changeNumber == null) {
                        changeNumber = ExpAdd[i].AddComponent<ChangeNumber>();
                    }
                    changeNumber.SetValueToObjs(' ');
                }
                valueIndex--;
            }
        }
    }

    /// <summary>
    /// 顯示等級
    /// </summary>
    /// <param name="levelValue"></param>
    public void SetupLevelValue(int levelValue) {
        if (Level != null) {
            // Digits are left-aligned: 7 in two slots gives 7 then a blank, and 123 in two slots
            // shows only 12.
            char[] levelChars = levelValue.ToString().ToCharArray();
            int hasLength = Level.Length;
            int valueIndex = 0;
            for (int i = 0; i < hasLength; i++) {
                if (valueIndex < levelChars.Length) {
                    ChangeNumber changeNumber = Level[i].GetComponent<ChangeNumber>();
                    if (changeNumber == null) {
                        changeNumber = Level[i].AddComponent<ChangeNumber>();
                    }
                    changeNumber.SetValueToObjs(levelChars[valueIndex]);
                }
                else {
                    ChangeNumber changeNumber = Level[i].GetComponent<ChangeNumber>();
                    if (changeNumber == null) {
                        changeNumber = Level[i].AddComponent<ChangeNumber>();
                    }
                    changeNumber.SetValueToObjs(' ');
                }
                valueIndex++;
            }
        }
    }

    /// <summary>
    /// 自動跑 不用外部啟動
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowAddExp() {
        // Yields until WaitAddExp completes. It needs an earlier SetupPartnerData call with a
        // non-null partner, because WaitAddExp reads that partner's lv.
        yield return StartCoroutine(WaitAddExp());
    }

    /// <summary>
    /// 等待加入Exp完成
    /// </summary>
    /// <returns></returns>
    public IEnumerator WaitAddExp() {
        
        //跑掉等經驗條
        while (this.defaultLv != thisPartner.lv) {

            //到極限
            yield return StartCoroutine(AddExpShow(this.ExpBar, this.ExpBar.fillAmount, 1, true));
            // Each pass fills the bar to 1 with the effect, waits 0.1 seconds, shows the next
            // level and empties the bar. A recorded lv 5 and a partner lv 7 give two passes.
            yield return new WaitForSeconds(0.1f);
            
       
            //等級加
            this.defaultLv++;
            SetupLevelValue(this.defaultLv);

            this.ExpBar.fillAmount = 0;


            // Each level gained marks the partner's id for sync in the partner service.
            TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(thisPartner.id);
        }

        //這邊是目前的最多
        if (this.defaultLv == thisPartner.lv) {
            //得到等級所需的經驗
            float newFillAmount = (float)thisPartner.exp / thisPartner.maxExp;
            // Loop exit means the levels match, so this final fill always runs. It goes up to exp
            // / maxExp without the effect, from 0 after a level-up or from the setup fraction
            // otherwise.
            yield return StartCoroutine(AddExpShow(this.ExpBar, this.ExpBar.fillAmount, newFillAmount, false));
            IsAddExpFinished = true;
            
        }
    }

    private IEnumerator AddExpShow(UISprite sliderObj, float from, float to, bool isLight = false) {
        // Equal endpoints set the bar directly and skip the effect, even when isLight is true.
        if (from == to)
            sliderObj.fillAmount = to;
        else {
           

            float nowTime = 0;
            // Interpolates over about one second of frame time, and Mathf.Lerp clamps t to 1 so
            // the last frame lands on the target. Example: 0.4 to 1 reads 0.7 after half a second.
            while (nowTime < 1) {
                nowTime += Time.deltaTime;
                sliderObj.fillAmount = Mathf.Lerp(from, to, nowTime);
                yield return new WaitForEndOfFrame();
            }

            //是否顯示特效
            if (isLight)
            {
                // This branch runs only after an animated fill, and it leaves Light switched on.
                TeldatiaModuleManager.audioMoule.PlaySE("se_success_s");
                yield return StartCoroutine(this.PlayHeroLevelUpEffect());
                this.Light.SetActive(true);

            }
        }
    }

    /// <summary>
    /// 播放升級特效，並且設定音效
    /// </summary>
    private IEnumerator PlayHeroLevelUpEffect()
    {
        // First use loads the effect asset and creates it under effectRoot; later uses reactivate
        // the cached instance.
        if (effect == null)
        {
            AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
            work.Add(effectName);
            yield return StartCoroutine(work.Wait());
            GameObject effectObj = work.Load<GameObject>(effectName);

            effect = CreateUtils.CreateByPrefab(effectObj,effectRoot,true);
            
        }
        else
        {
            effect.SetActive(true);
        }

        // The effect stays visible for 0.8 seconds, then is hidden for reuse.
        yield return new WaitForSeconds(0.8f);
        effect.SetActive(false);
        
    }
    public bool IsAddExpFinished { get; set; }
}
