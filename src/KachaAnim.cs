/*
 * Plays the reveal sequence for one draw response. PlayKacha stores the packet, resets the scene
 * and starts StartKacha, which loads the church, preloads every model, egg and effect the results
 * need, dresses the nun and starts the intro. From then on, animation key-frame events and
 * OnFullScreenClick move animStatus through Start, Result, Ui and UiEnd once per result, while
 * index points at the result being revealed. Models are pooled under modelParent: each is created
 * once, moved into the church for a reveal and sent back by RecycleUsingEggModels or
 * RepositionResources. After the last result, a draw of more than one result opens the summary
 * pane, and a single draw returns to the menu, possibly through an appraisal window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class KachaAnim : MonoBehaviour
{
    /// <summary>
    /// Phases that OnFullScreenClick switches on. Start is the intro and Result a reveal animation.
    /// During Ui the result panel is opening and clicks are ignored; during UiEnd the panel waits
    /// for a click. TenUI and TenUIEnd cover the summary pane, and None is the value set before
    /// loading finishes.
    /// </summary>
    enum AnimStatus
    {
        None,
        Start,
        Result,
        Ui,
        UiEnd,
        TenUI,
        TenUIEnd
    }

    /// <summary>
    /// Seconds ShowUIDelayTime waits after OnShowUI before it opens the touch tip and advances
    /// index.
    /// </summary>
    const float SHOW_UI_DELAY_TIME = 0.6f;

    const string CHAR_ANIM = "Kacha_Start";
    const string CHAR_END_ANIM = "Idle_NoWeapon";


    public const string SOUND_STAR_ASSETID = "se_kacha_star";
    const string SOUND_MAGIC_DRAW_ASSETID = "se_kacha_magic";
    const string SOUND_SMOKE_DROP_ASSETID = "se_kacha_stay";
    const string SOUND_SOUL_STONE_ASSETID = "se_kacha_smoke";
    const string SOUND_EGG_ASSETID = "se_kacha_soul";
    /// <summary>
    /// Indexed by rarity light minus one, so light 1 plays element 0 and light 4 plays element 3;
    /// ShowExplosionEffect always uses element 0.
    /// </summary>
    string[] SOUND_RARE_ASSETID = new string[] { "se_kacha_01", "se_kacha_02", "se_kacha_03", "se_kacha_03" };

    const string MAGIC_DRAW_ASSETID = "MagicDraw";
    const string MAGIC_SMOKE_DROP_ASSETID = "Egg_BoomSmoke";

    const string ITEM_FRAME_ASSETID = "ItemFrame";
    const string SOUL_STONE_ASSETID = "SoulStone";

    const string EGG_RARE_1_ASSETID = "Egg_White";
    const string EGG_RARE_2_ASSETID = "Egg_Blue";
    const string EGG_RARE_3_ASSETID = "Egg_Golden";
    const string EGG_RARE_4_ASSETID = "Egg_Rinbow";

    const string RESULT_EFFECT_RARE_4_ASSETID = "ShowTime_Rinbow";
    const string RESULT_EFFECT_RARE_3_ASSETID = "ShowTime_Golden";
    const string RESULT_EFFECT_RARE_2_ASSETID = "ShowTime_Blue";
    const string RESULT_EFFECT_RARE_1_ASSETID = "ShowTime_Item";
    const string RESULT_EFFECT_SOUL_STONE_ASSETID = "ShowTime_Soul";

    /// <summary>
    /// Looked up from KachaSystem on every access rather than cached in a field.
    /// </summary>
    KachaChurch kachaChurch
    {
        get { return KachaSystem.Inst.GetChurch(); }
    }

    /// <summary>
    /// Server response for the current draw; the order of kachaResultList is the reveal order, and
    /// index points into it.
    /// </summary>
    Packet.KachaPacketRes kachaPacketRes;

    [Tooltip("教堂父物件、角色模型位置")]
    public Transform church;
    [Tooltip("聖器位置")]
    public Transform holyTreasureParent;

    [Tooltip("提示訊息預置物件")]
    public GameObject talkPrefab;
    [Tooltip("提示訊息入場位置，請對位到畫面外")]
    public Transform talkDefaultPos;
    /// <summary>
    /// Speech popup created once in PlayKachaInitialize and reused by later draws; ShowTalk slides
    /// it in when a rarity-4 egg appears.
    /// </summary>
    GameObject talkMessage;

    [SerializeField]
    KachaPartnerResult partnerResult; // 祭祀結果（角色）
    [SerializeField]
    KachaItemResult itemResult; // 祭祀結果（聖器／劍）
    [SerializeField]
    KachaResultPane kachaResultPane;

    AnimStatus animStatus;

    /// <summary>
    /// One rarity light per drawn partner or item, in result order; church egg slot i shows an egg
    /// of rarity eggRare[i].
    /// </summary>
    List<int> eggRare;
    /// <summary>
    /// Result being revealed. ShowUIDelayTime increments it once per reveal, so after the last
    /// reveal it equals the result count.
    /// </summary>
    int index;
    /// <summary>
    /// Partner or holy treasure model on stage for the current reveal; the next PlayResult hides
    /// it.
    /// </summary>
    GameObject currentPartner;

    /// <summary>
    /// Eggs taken out of eggModel and placed in church slots, keyed by rarity, until
    /// RecycleUsingEggModels pushes them back.
    /// </summary>
    Dictionary<int, Stack<GameObject>> usingEggModel;

    [SerializeField]
    Transform modelParent;

    /// <summary>
    /// Partner models keyed by PartnerData.id and kept across draws, so each partner is loaded only
    /// once.
    /// </summary>
    Dictionary<long, GameObject> partnerModel;
    Dictionary<long, GameObject> holyModel = new Dictionary<long, GameObject>();
    KachaItemFrame itemFrameModel;
    GameObject soulStoneModel;
    /// <summary>
    /// Item ids of this draw's results that map to a partner slice; Init rebuilds the list for each
    /// draw.
    /// </summary>
    List<long> partnerSliceItems;
    /// <summary>
    /// Partner data for slice items whose result has isPartnerBefore set, keyed by item id. These
    /// results reveal the partner model first and then the soul stone.
    /// </summary>
    Dictionary<long, PartnerData> slicePartner;
    /// <summary>
    /// Idle egg pool keyed by rarity 1–4. LoadEggs grows each stack to this draw's count and never
    /// shrinks it.
    /// </summary>
    Dictionary<int, Stack<GameObject>> eggModel;
    /// <summary>
    /// Rarity effects keyed 1–4, loaded once; OnGetResultEffect leaves at most one of them active.
    /// </summary>
    Dictionary<int, GameObject> rareEffects;
    GameObject explosionEffect;

    /// <summary>
    /// Resets per-draw state and closes every result panel. It also returns eggs left on stage by a
    /// previous draw to the pool, so LoadEggs counts every idle egg.
    /// </summary>
    void PlayKachaInitialize()
    {
        index = 0;

        animStatus = AnimStatus.None;

        currentPartner = null;
        partnerResult.Close();
        itemResult.Close();
        kachaResultPane.Close();

        RecycleUsingEggModels();

        if (talkMessage == null)
        {
            // Created only on the first draw. The first StoryCharLive2D child is shown with the UI
            // camera, and the popup then stays hidden until ShowTalk.
            talkMessage = CreateUtils.CreateByPrefab(talkPrefab, transform, talkDefaultPos.localPosition);
            StoryCharLive2D[] story2D = talkMessage.GetComponentsInChildren<StoryCharLive2D>(true);
            story2D[0].ShowLive2D(UICamera.mainCamera);
            talkMessage.SetActive(false);
        }
    }

    public void PlayKacha(Packet.KachaPacketRes _kachaPacketRes)
    {
        kachaPacketRes = _kachaPacketRes; // 抽卡結果
        PlayKachaInitialize();
        // Started by name, so only StopCoroutine with the same string can stop it.
        StartCoroutine("StartKacha");
    }

    /// <summary>
    /// Runs the church load, then LoadResources, before it sets Start. The intro starts last and
    /// receives the egg count, so eggRare must already have been filled by LoadEggs.
    /// </summary>
    IEnumerator StartKacha()
    {
        // 載入奶媽跟蛋殼的 Prefab
        yield return StartCoroutine(kachaChurch.LoadNunAndEggGroup());

        yield return StartCoroutine(LoadResources());

        animStatus = AnimStatus.Start;

        var kachaMachine = TeldatiaModuleManager.dataModule.kachaService.KachaUsedMachine; // 抽取機器資訊

        // 根據需要更換奶媽衣服皮膚
        if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaMachine.kachaType))
        {
            kachaChurch.ChangeClothesFriendOrOther();
        }
        else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaMachine.kachaType) || Constants.KachaPlayerPrefs.IsEquipKacha(kachaMachine.kachaType) || Constants.KachaPlayerPrefs.IsActivityKacha(kachaMachine.kachaType))
        {
            // Coin-shop, equipment and activity machines use the rare outfit if any result matches
            // one of three tests. The tests are a partner of 3 stars or more, a had-before slice
            // whose partner has initial rank 3 or more, or equipment whose first entry has rarity
            // 4 or more. The first match ends the scan.
            var hasGoodItem = false;
            foreach (var result in kachaPacketRes.kachaResultList)
            {
                // 抽到 3 星以上角色
                if (result.partner != null && result.partner.starRank >= 3)
                {
                    hasGoodItem = true;
                    break;
                }

                // 抽到 3 星以上角色的碎片
                if (result.itemAmount != null && result.isPartnerBefore == Constants.KachaPlayerPrefs.IS_PARTNER_BEFORE)
                {
                    var partner = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataBySliceID(result.itemAmount.itemId);
                    if (partner.initialRank >= 3)
                    {
                        hasGoodItem = true;
                        break;
                    }
                }

                // 抽到稀有（四星）武器
                if (result.acquisition != null && result.acquisition.equipments != null && result.acquisition.equipments.Count > 0 && result.acquisition.equipments[0].detail.rare >= 4)
                {
                    hasGoodItem = true;
                    break;
                }
            }

            if (hasGoodItem)
            {
                kachaChurch.ChangeClothesRare();
            }
            else
            {
                kachaChurch.ChangeClothesNormal();
            }
        }
        else
        {
            kachaChurch.ChangeClothesFriendOrOther();
        }

        // One egg per result is passed to the intro; OnShowEgg fills the slots when its key frame
        // fires.
        kachaChurch.PlayChurchAnim_Start(eggRare.Count);
    }

    /// <summary>
    /// 當點擊視窗時執行通用性的方法
    /// </summary>
    public void OnFullScreenClick()
    {
        // TenUIEnd is set only by the summary pane's callback, so this click leaves the draw.
        if (animStatus == AnimStatus.TenUIEnd)
        {
            KachaSystem.Inst.ChangePage(KachaSystem.KachaSystemPage.Menu);
        }
        else if (animStatus == AnimStatus.Start)
        {
            StopCoroutine("PlayKacha"); // 停止動畫 1 的 UI 出現與否

            // A click during the intro jumps to the first reveal. The church switches to its
            // result animation, in-use eggs go back to the pool and the popup hides before
            // PlayResult reveals kachaResultList[index].
            kachaChurch.PlayChurchAnim_Result();

            // 將使用中的蛋回收
            RecycleUsingEggModels();
            talkMessage.SetActive(false);

            StartCoroutine(PlayResult()); // 動畫 2
            TeldatiaModuleManager.audioMoule.PlayBGM("bgm_kacha_02", false);
        }
        else if (animStatus == AnimStatus.Result)
        {
            // A click during a reveal animation jumps to its end state. The church plays its final
            // animation, and the shown partner or item frame switches to idle; index is not
            // advanced here.
            animStatus = AnimStatus.Ui;
            kachaChurch.PlayChurchAnim_Final();

            // 播放角色 Idle 動畫
            if (kachaPacketRes.kachaResultList[index].partner != null)
            {
                currentPartner.GetComponent<Animator>().Play(CHAR_END_ANIM);
            }
            else if (kachaPacketRes.kachaResultList[index].itemAmount != null && !partnerSliceItems.Contains(kachaPacketRes.kachaResultList[index].itemAmount.itemId))
            {
                // Holy treasures and had-before slices are excluded by the branches above, so only
                // a plain item reaches the frame's idle animation.
                itemFrameModel.PlayItemFrameAnim_Idle();
            }
        }
        else if (animStatus == AnimStatus.Ui || animStatus == AnimStatus.TenUI)
        {
            // 動畫 3
            // 不需有任何動作
        }
        else
        {
            // 動畫 3.5, 動畫 4
            // 所有 UI 關閉
            partnerResult.Close();
            // Reached in UiEnd, after ShowUIDelayTime has advanced index; an index equal to the
            // result count means every result has been shown.
            itemResult.Close();

            // 判斷是否已抽到最後一個
            if (index >= kachaPacketRes.kachaResultList.Count)
            {
                // 將場上資訊歸回
                RepositionResources();
                // 檢查是否有十抽結果視窗
                if (index > 1)
                {
                    // Here index equals the result count, so any draw of more than one result
                    // opens the summary pane.
                    ShowTenUI();
                }
                else
                {
                    // 檢查是否抽到高星角色
                    bool hasGetStarWizard = false;
                    // A single draw that gave a partner of 3 stars or more shows the appraisal
                    // window first; the page change then runs from its callback.
                    foreach (var result in kachaPacketRes.kachaResultList)
                    {
                        if (result.partner != null && result.partner.starRank >= 3)
                        {
                            hasGetStarWizard = true;
                            break;
                        }
                    }

                    if (hasGetStarWizard)
                    {
                        TeldatiaModuleManager.dataModule.playerService.ShowAppraisalWindow(isOneTime: false, callback: () =>
                        {
                            KachaSystem.Inst.ChangePage(KachaSystem.KachaSystemPage.Menu);
                        });
                    }
                    else
                    {
                        KachaSystem.Inst.ChangePage(KachaSystem.KachaSystemPage.Menu);
                    }
                }
            }
            else
            {
                // 進入下一個動畫回圈
                kachaChurch.PlayChurchAnim_Result();
                // Any remaining result is revealed through the same PlayResult path as the first.
                StartCoroutine(PlayResult());
            }
        }
    }

    /// <summary>
    /// 動畫 3.5, 出現十抽結果面版
    /// </summary>
    void ShowTenUI()
    {
        // Clicks are ignored while in TenUI. The pane's callback sets TenUIEnd, so the next click
        // returns to the menu. For a partner of 3 stars or more it also opens the appraisal
        // window, with no callback, leaving the page change to that click.
        animStatus = AnimStatus.TenUI;

        kachaResultPane.ShowResult(kachaPacketRes, () =>
        {
            animStatus = AnimStatus.TenUIEnd;

            // 檢查是否抽到高星角色
            bool hasGetStarWizard = false;
            foreach (var result in kachaPacketRes.kachaResultList)
            {
                if (result.partner != null && result.partner.starRank >= 3)
                {
                    hasGetStarWizard = true;
                    break;
                }
            }

            if (hasGetStarWizard)
            {
                TeldatiaModuleManager.dataModule.playerService.ShowAppraisalWindow(isOneTime: false);
            }
        });
    }

    public void OnShowEgg()
    {
        // Called by the church animation through KachaAnimEventListener; the in-use map is created
        // on the first call.
        if (usingEggModel == null)
        {
            usingEggModel = new Dictionary<int, Stack<GameObject>>();
        }

        bool isShowTalk = false;

        for (int i = 0; i < eggRare.Count; i++)
        {
            // A result past the last egg slot gets no egg, and its pooled egg stays idle.
            if (i >= kachaChurch.eggParent.Count)
            {
                continue;
            }

            // Pop relies on LoadEggs having grown each rarity stack to at least its count in
            // eggRare, after earlier eggs were recycled. For example, eggRare [1,1,3] pops two
            // rarity-1 eggs and one rarity-3 egg.
            var model = eggModel[eggRare[i]].Pop();
            if (usingEggModel.ContainsKey(eggRare[i]))
            {
                usingEggModel[eggRare[i]].Push(model);
            }
            else
            {
                usingEggModel.Add(eggRare[i], new Stack<GameObject>(new GameObject[] { model }));
            }

            CreateUtils.SetParent(model.transform, kachaChurch.eggParent[i], Vector3.zero);
            model.SetActive(true);
            // Any rarity-4 egg starts the popup once, however many such eggs there are.
            if (eggRare[i] >= 4)
            {
                isShowTalk = true;
            }
        }

        if (isShowTalk)
        {
            StartCoroutine(ShowTalk());
        }
    }

    IEnumerator ShowTalk()
    {
        // Reset to the off-screen start each time, so every run slides in from the same place.
        talkMessage.transform.localPosition = talkDefaultPos.localPosition;
        yield return new WaitForSeconds(1.5f);
        talkMessage.SetActive(true);
        // After 1.5 s the popup eases in over 0.5 s to its parent's origin and stays there for 2.5
        // s.
        var tween = TweenPosition.Begin(talkMessage, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(2.5f);

        // Tweened back toward the off-screen position, then hidden.
        tween = TweenPosition.Begin(talkMessage, 0.5f, talkDefaultPos.localPosition);
        tween.method = UITweener.Method.Linear;
        talkMessage.SetActive(false);
    }

    /// <summary>
    /// 在 Key frame 時間點播放蛋殼震動特效音效
    /// </summary>
    public void OnPlayEggSound()
    {
        TeldatiaModuleManager.audioMoule.PlaySE(SOUND_EGG_ASSETID);
    }

    /// <summary>
    /// 動畫 1 結束
    /// </summary>
    public void OnAnim2Finish()
    {
        // End of the intro animation: eggs go back to the pool before the first reveal starts.
        RecycleUsingEggModels();
        StartCoroutine(PlayResult());
    }

    /// <summary>
    /// 動畫 2 影片方式播放 
    /// </summary>
    IEnumerator PlayResult()
    {
        // Hides whatever the previous reveal left on stage (model, item frame, soul stone,
        // explosion, rarity effects), then places the model for kachaResultList[index].
        animStatus = AnimStatus.Result;

        if (currentPartner != null)
        {
            currentPartner.SetActive(false);
        }

        if (itemFrameModel != null)
        {
            itemFrameModel.Close();
        }

        if (soulStoneModel != null)
        {
            soulStoneModel.SetActive(false);
        }

        if (explosionEffect != null)
        {
            explosionEffect.SetActive(false);
        }

        // Needs rareEffects keys 1–4, so LoadEffects must have run first.
        for (int i = 1; i <= 4; i++)
        {
            rareEffects[i].SetActive(false);
        }

        // Takes the model cached by LoadPartner, parents it to church, plays the start animation
        // and keeps it as currentPartner. A later click uses it for the idle switch, and
        // ShowExplosionEffect uses it for the hide.
        System.Action<PartnerData> showPartner = partnerData =>
        {
            var model = partnerModel[partnerData.id];
            CreateUtils.SetParent(model.transform, church, Vector3.zero);
            model.SetActive(true);
            model.GetComponent<Animator>().Play(CHAR_ANIM);
            currentPartner = model;
        };

        // 資料由 Server 取得，為必定存在的資料
        if (kachaPacketRes.kachaResultList[index].partner != null)
        {
            showPartner(kachaPacketRes.kachaResultList[index].partner.detail);
        }
        else if (kachaPacketRes.kachaResultList[index].itemAmount != null)
        {
            // Holy treasures are looked up by item.value, the same key LoadResources used to
            // preload them.
            if (kachaPacketRes.kachaResultList[index].itemAmount.item.type == (int)Constants.ItemType.HOLY_TREASURE)
            {
                ShowHolyTreasure(kachaPacketRes.kachaResultList[index].itemAmount.item.value);
            }
            else if (partnerSliceItems.Contains(kachaPacketRes.kachaResultList[index].itemAmount.itemId) && IsSlicePartnerBefore(kachaPacketRes.kachaResultList[index]))
            {
                // A slice of a partner already owned first shows the partner model;
                // ShowExplosionEffect later replaces it with the soul stone.
                showPartner(slicePartner[kachaPacketRes.kachaResultList[index].itemAmount.itemId]);
            }
            else
            {
                // Any other item uses the single shared item frame. Its contents are set and
                // awaited before the start animation plays.
                CreateUtils.SetParent(itemFrameModel.transform, church, Vector3.zero);
                itemFrameModel.Open();
                yield return StartCoroutine(itemFrameModel.SetItemFrame(kachaPacketRes.kachaResultList[index].itemAmount));
                itemFrameModel.PlayItemFrameAnim_Start();
            }
        }
    }

    /// <summary>
    /// Places the preloaded treasure model at holyTreasureParent and tracks it as currentPartner,
    /// so the next PlayResult hides it.
    /// </summary>
    void ShowHolyTreasure(long id)
    {
        CreateUtils.SetParent(holyModel[id].transform, holyTreasureParent, Vector3.zero, Vector3.zero);
        holyModel[id].SetActive(true);
        currentPartner = holyModel[id];
    }

    /// <summary>
    /// 在 Key frame 時間點呼叫抽中角色或道具結果特效預置物件
    /// </summary>
    public void OnGetResultEffect()
    {
        // 依據稀有度取得/設定模組並顯示特效
        int literal = new int();

        // 資料由 Server 取得，為必定存在的資料
        if (kachaPacketRes.kachaResultList[index].partner != null)
        {
            // The light picks both the effect and the sound. Partners use their own kachaLight,
            // and items use the item's kachaLight.
            literal = kachaPacketRes.kachaResultList[index].partner.detail.kachaLight;
        }
        else if (kachaPacketRes.kachaResultList[index].itemAmount != null)
        {
            if (partnerSliceItems.Contains(kachaPacketRes.kachaResultList[index].itemAmount.itemId) && IsSlicePartnerBefore(kachaPacketRes.kachaResultList[index]) == true)
            {
                // Had-before slices get no rarity effect here; ShowExplosionEffect plays their
                // effect and sounds instead.
                return;
            }

            literal = kachaPacketRes.kachaResultList[index].itemAmount.item.kachaLight;
        }

        // The chosen effect moves under the church effect parent and the others are switched off.
        // For example, light 3 activates rareEffects[3] and plays SOUND_RARE_ASSETID[2].
        CreateUtils.SetParent(rareEffects[literal].transform, kachaChurch.effectParent, Vector3.zero);
        for (int i = 1; i <= 4; i++)
        {
            rareEffects[i].SetActive(i == literal);
        }

        TeldatiaModuleManager.audioMoule.PlaySE(SOUND_RARE_ASSETID[literal - 1]);
    }

    /// <summary>
    /// 當角色或道具結果特效預置物件建立後，將角色或道具面板顯示於畫面上
    /// </summary>
    public void OnShowUI()
    {
        // Clicks are ignored from here until ShowUIDelayTime sets UiEnd.
        animStatus = AnimStatus.Ui; // 動畫 3

        ShowExplosionEffect(); // 劍碎片抽中時，教堂會有劍爆炸噴出特效

        // 資料由 Server 取得，為必定存在的資料
        if (kachaPacketRes.kachaResultList[index].partner != null)
        {
            // Both panels receive whether everGet equals KACHA_RESULT_EVER_GET_NO.
            partnerResult.ShowPartner(kachaPacketRes.kachaResultList[index].partner, kachaPacketRes.kachaResultList[index].everGet == Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_NO);
        }
        else if (kachaPacketRes.kachaResultList[index].itemAmount != null)
        {
            if (partnerSliceItems.Contains(kachaPacketRes.kachaResultList[index].itemAmount.itemId))
            {
                // Every slice item passes its partner to the item panel, whether or not
                // isPartnerBefore is set.
                var partner = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataBySliceID(kachaPacketRes.kachaResultList[index].itemAmount.itemId);
                itemResult.ShowItem(kachaPacketRes.kachaResultList[index].itemAmount, kachaPacketRes.kachaResultList[index].everGet == Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_NO, partner);
            }
            else
            {
                itemResult.ShowItem(kachaPacketRes.kachaResultList[index].itemAmount, kachaPacketRes.kachaResultList[index].everGet == Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_NO);
            }

        }

        StartCoroutine(ShowUIDelayTime());
    }

    /// <summary>
    /// 為使結果 UI 在角色或道具特效出來之前就看見 UI ，增加延遲時間
    /// </summary>
    IEnumerator ShowUIDelayTime()
    {
        // Index advances only after this delay, so the effect, explosion and panel handlers all
        // read the same result. UiEnd then lets the next click move on.
        yield return new WaitForSeconds(SHOW_UI_DELAY_TIME);
        // 打開觸控霧面
        if (kachaPacketRes.kachaResultList[index].partner != null)
        {
            partnerResult.OpenTouchTip();
        }
        else if (kachaPacketRes.kachaResultList[index].itemAmount != null)
        {
            itemResult.OpenTouchTip();
        }

        // index 值增加
        index++;

        animStatus = AnimStatus.UiEnd; // 動畫 3.5
    }

    /// <summary>
    /// Acts only for a slice item of a partner already owned. The partner model shown by PlayResult
    /// is hidden and replaced by the soul stone, raised 0.35 above the church origin, along with
    /// the explosion effect and two sounds.
    /// </summary>
    void ShowExplosionEffect()
    {
        if (kachaPacketRes.kachaResultList[index].itemAmount == null)
        {
            return;
        }

        if (!partnerSliceItems.Contains(kachaPacketRes.kachaResultList[index].itemAmount.itemId))
        {
            return;
        }

        if (!IsSlicePartnerBefore(kachaPacketRes.kachaResultList[index]))
        {
            return;
        }

        // 播放爆炸秀
        currentPartner.SetActive(false);
        CreateUtils.SetParent(explosionEffect.transform, kachaChurch.effectParent, Vector3.zero);
        CreateUtils.SetParent(soulStoneModel.transform, church, Vector3.up * 0.35f);
        explosionEffect.SetActive(true);
        soulStoneModel.SetActive(true);

        TeldatiaModuleManager.audioMoule.PlaySE(SOUND_SOUL_STONE_ASSETID);
        TeldatiaModuleManager.audioMoule.PlaySE(SOUND_RARE_ASSETID[0]);
    }

    /// <summary>
    /// Started from KachaAnimEventListener with the asset id that the animation event carries.
    /// After loading, the magic circle also restarts the draw BGM and plays its SE, and the smoke
    /// drop plays its SE. Each call then creates a new KachaEffect under church, which is not
    /// pooled.
    /// </summary>
    public IEnumerator OnSummonFromAB(string assetId)
    {
        KachaEffect kachaEffect = null;


        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(assetId, (prefab) =>
        {
            if (assetId.Equals(MAGIC_DRAW_ASSETID)) // 魔法陣出現
            {
                TeldatiaModuleManager.audioMoule.PlayBGM("bgm_kacha_02", false);
                TeldatiaModuleManager.audioMoule.PlaySE(SOUND_MAGIC_DRAW_ASSETID);
            }
            else if (assetId.Equals(MAGIC_SMOKE_DROP_ASSETID)) // 白煙落下
            {
                TeldatiaModuleManager.audioMoule.PlaySE(SOUND_SMOKE_DROP_ASSETID);
            }

            kachaEffect = CreateUtils.CreateByPrefab<KachaEffect>(prefab, church);
            kachaEffect.ShowEffect();
        }));
    }

    /// <summary>
    /// 將使用中的蛋殼物件組回收
    /// </summary>
    void RecycleUsingEggModels()
    {
        // Empties every in-use stack back into eggModel under the same rarity key, hidden under
        // modelParent. It does nothing before the first OnShowEgg.
        if (usingEggModel != null)
        {
            foreach (var item in usingEggModel)
            {
                while (item.Value.Count > 0)
                {
                    var model = item.Value.Pop();
                    CreateUtils.SetParent(model.transform, modelParent, Vector3.zero);
                    model.SetActive(false);
                    eggModel[item.Key].Push(model);
                }
            }
        }
    }

    /// <summary>
    /// 將場上資訊都還原成初始狀態
    /// </summary>
    void RepositionResources()
    {
        #region 隱藏蛋
        // 將場上呼叫的蛋殼物件回收並關閉

        CloseEggs();
        #endregion

        #region 隱藏角色
        // 將所有可能出現的角色物件回傳模型夾，網格關閉

        foreach (var item in partnerModel.Values)
        {
            // Every cached partner and treasure model returns hidden to modelParent, including
            // ones this draw did not use.
            CreateUtils.SetParent(item.transform, modelParent, Vector3.zero);
            item.SetActive(false);
        }

        foreach (var item in holyModel.Values)
        {
            CreateUtils.SetParent(item.transform, modelParent, Vector3.zero);
            item.SetActive(false);
        }
        #endregion

        #region 隱藏道具
        // 將道具物件與道具特效回傳模型夾，網格關閉
        if (itemFrameModel != null)
        {
            CreateUtils.SetParent(itemFrameModel.transform, modelParent, Vector3.zero);
            itemFrameModel.Close();
        }

        if (soulStoneModel != null)
        {
            CreateUtils.SetParent(soulStoneModel.transform, modelParent, Vector3.zero);
            soulStoneModel.SetActive(false);
        }

        // Rarity effects leave the church effect parent so they do not stay on stage between
        // draws.
        foreach (var item in rareEffects.Values)
        {
            CreateUtils.SetParent(item.transform, modelParent, Vector3.zero);
            item.SetActive(false);
        }

        if (explosionEffect != null)
        {
            CreateUtils.SetParent(explosionEffect.transform, modelParent, Vector3.zero);
            explosionEffect.SetActive(false);
        }
        #endregion

        for (int i = 1; i <= 4; i++)
        {
            rareEffects[i].SetActive(false);
        }

        // 蛋殼父物件關閉
        kachaChurch.CloseEggParents();
    }


    void CloseEggs()
    {
        // Touches only eggs in the idle pool; eggs still listed in usingEggModel are left as they
        // are.
        foreach (var usedItem in eggModel.Values)
        {
            foreach (var item in usedItem)
            {
                CreateUtils.SetParent(item.transform, modelParent, Vector3.zero);
                item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Decides whether a slice item reveals its partner model, soul stone and explosion rather than
    /// the item frame.
    /// </summary>
    bool IsSlicePartnerBefore(Packet.KachaResult kachaResult)
    {
        return kachaResult.isPartnerBefore == Constants.KachaPlayerPrefs.IS_PARTNER_BEFORE;
    }

    /// <summary>
    /// partnerModel lives across draws as a cache. The two slice lookups are rebuilt because they
    /// describe only the current results.
    /// </summary>
    void Init()
    {
        if (partnerModel == null)
        {
            partnerModel = new Dictionary<long, GameObject>();
        }

        partnerSliceItems = new List<long>();
        slicePartner = new Dictionary<long, PartnerData>();
    }

    /// <summary>
    /// Loads what this draw's reveals show, before the intro plays: the model of every drawn partner, the
    /// holy treasure models, for a slice of a partner had before the partner's model and the soul stone
    /// it turns into, the item frame for other items, then the eggs and the rarity effects. It also
    /// records which results are partner slices (partnerSliceItems, slicePartner), which LoadEggs and
    /// the reveals read.
    /// </summary>
    IEnumerator LoadResources()
    {
        Init();

        foreach (var result in kachaPacketRes.kachaResultList)
        {
            if (result.partner != null)
            {
                yield return StartCoroutine(LoadPartner(result.partner.detail));
                continue;
            }

            if (result.itemAmount == null)
            {
                continue;
            }

            long itemId = result.itemAmount.itemId;
            if (result.itemAmount.item != null && result.itemAmount.item.type == (int)Constants.ItemType.HOLY_TREASURE)
            {
                // ShowHolyTreasure looks the model up by the item's value, the treasure's data id.
                yield return StartCoroutine(LoadHolyTreasure(new Packet.HolyTreasure { holyTreasureId = result.itemAmount.item.value }));
                continue;
            }

            PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataBySliceID(itemId);
            if (partnerData != null)
            {
                // Every slice id is listed, including slices of partners not yet owned, so
                // OnShowUI can pass the partner to the item panel.
                if (!partnerSliceItems.Contains(itemId))
                {
                    partnerSliceItems.Add(itemId);
                }

                if (IsSlicePartnerBefore(result))
                {
                    slicePartner[itemId] = partnerData;
                    yield return StartCoroutine(LoadPartner(partnerData));
                    yield return StartCoroutine(LoadSoulStone());
                    continue;
                }
            }

            // Items that are neither treasures nor had-before slices share one item frame, created
            // at most once.
            yield return StartCoroutine(LoadItemFrame());
        }

        // Eggs load after the loop because LoadEggs reads slicePartner to find the light of each
        // had-before slice.
        yield return StartCoroutine(LoadEggs());
        yield return StartCoroutine(LoadEffects());
    }

    /// <summary>
    /// Loads and instantiates the model under modelParent once per partner id; later results and
    /// draws reuse it.
    /// </summary>
    IEnumerator LoadPartner(PartnerData partnerData)
    {
        if (partnerModel.ContainsKey(partnerData.id))
        {
            yield break;
        }

        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.model, (prefab) =>
        {
            partnerModel.Add(partnerData.id, CreateUtils.CreateByPrefab(prefab, modelParent));
        }));
    }

    IEnumerator LoadHolyTreasure(Packet.HolyTreasure holyTreasure)
    {
        // Keyed by detail.id; a treasure already in holyModel is not loaded again.
        if (holyModel.ContainsKey(holyTreasure.detail.id))
        {
            yield break;
        }

        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(holyTreasure.detail.assetId, (prefab) =>
        {
            holyModel.Add(holyTreasure.detail.id, CreateUtils.CreateByPrefab(prefab, modelParent));
        }));
    }

    IEnumerator LoadItemFrame()
    {
        // The frame is created at most once and reused for every item reveal.
        if (itemFrameModel == null)
        {
            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(ITEM_FRAME_ASSETID, (prefab) =>
            {
                itemFrameModel = CreateUtils.CreateByPrefab<KachaItemFrame>(prefab, modelParent);
            }));
        }
    }

    IEnumerator LoadSoulStone()
    {
        // The soul stone is created at most once and reused by every had-before slice.
        if (soulStoneModel == null)
        {
            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(SOUL_STONE_ASSETID, (prefab) =>
            {
                soulStoneModel = CreateUtils.CreateByPrefab(prefab, modelParent);
            }));
        }
    }

    /// <summary>
    /// 依抽卡結果統計各稀有度的蛋數量並建立蛋殼物件
    /// </summary>
    IEnumerator LoadEggs()
    {
        if (eggModel == null)
        {
            eggModel = new Dictionary<int, Stack<GameObject>>();
        }

        // eggRare is rebuilt for each draw, and rareCount[n-1] counts the results whose light is
        // n.
        eggRare = new List<int>();
        int[] rareCount = new int[4];

        foreach (var result in kachaPacketRes.kachaResultList)
        {
            int light;
            if (result.partner != null)
            {
                light = result.partner.detail.kachaLight;
            }
            else if (result.itemAmount != null)
            {
                // Had-before slices take their partner's light and other items take the item's
                // light. kachaLight must be 1–4, or the rareCount index throws.
                PartnerData partnerData = IsSlicePartnerBefore(result) ? slicePartner[result.itemAmount.itemId] : null;
                light = partnerData != null ? partnerData.kachaLight : result.itemAmount.item.kachaLight;
            }
            else
            {
                continue;
            }

            rareCount[light - 1]++;
            eggRare.Add(light);
        }

        // All four egg prefabs load together whatever the counts, so the loop below can take any
        // of them.
        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.Add(EGG_RARE_1_ASSETID);
        assetWork.Add(EGG_RARE_2_ASSETID);
        assetWork.Add(EGG_RARE_3_ASSETID);
        assetWork.Add(EGG_RARE_4_ASSETID);
        yield return TeldatiaThread.inst.StartCoroutine(assetWork.Wait());

        for (int rare = 1; rare <= rareCount.Length; rare++)
        {
            if (!eggModel.ContainsKey(rare))
            {
                eggModel.Add(rare, new Stack<GameObject>());
            }

            // The pool is only topped up. For example, lights [1,1,3] give rareCount {2,0,1,0}.
            // With one rarity-1 egg already pooled, one more is created, and the rarity-3 stack
            // gets one.
            while (eggModel[rare].Count < rareCount[rare - 1])
            {
                string assetId;
                switch (rare)
                {
                    case 1:
                        assetId = EGG_RARE_1_ASSETID;
                        break;
                    case 2:
                        assetId = EGG_RARE_2_ASSETID;
                        break;
                    case 3:
                        assetId = EGG_RARE_3_ASSETID;
                        break;
                    case 4:
                        assetId = EGG_RARE_4_ASSETID;
                        break;
                    default:
                        throw new System.NotSupportedException("尚未定義的蛋特效類型！");
                }

                var eggPrefab = assetWork.Load<GameObject>(assetId);
                eggModel[rare].Push(CreateUtils.CreateByPrefab(eggPrefab, modelParent));
            }
        }
    }

    IEnumerator LoadEffects()
    {
        // The rarity effects and the explosion load once and are reused by later draws.
        if (rareEffects == null)
        {
            rareEffects = new Dictionary<int, GameObject>();

            string[] effectAssetIds = new string[] { RESULT_EFFECT_RARE_1_ASSETID, RESULT_EFFECT_RARE_2_ASSETID, RESULT_EFFECT_RARE_3_ASSETID, RESULT_EFFECT_RARE_4_ASSETID };
            // Loaded from rarity 4 down to 1; the dictionary key, not the load order, decides
            // which effect OnGetResultEffect gets.
            for (int rare = 4; rare >= 1; rare--)
            {
                // Copied because one for-loop variable is shared by every closure made in the
                // loop.
                int key = rare;
                yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(effectAssetIds[rare - 1], (prefab) =>
                {
                    rareEffects.Add(key, CreateUtils.CreateByPrefab(prefab, modelParent));
                }));
            }
        }

        if (explosionEffect == null)
        {
            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(RESULT_EFFECT_SOUL_STONE_ASSETID, (prefab) =>
            {
                explosionEffect = CreateUtils.CreateByPrefab(prefab, modelParent);
            }));
        }
    }
}
