/*
 * Runs a partner details screen. It loads the chosen partner's records and shows the partner
 * either as a 3D model, drawn by a camera it creates far from the scene, or as a Live2D or CG
 * image. It also fills in the level, star, slice, equipment, treasure and holy treasure widgets
 * and sends button clicks to sub-screens. OpenPartnerInformationUI is the entry point.
 * SwitchPartnerFunction starts LoadPartnerChildSystem, which loads a sub-screen's prefab the first
 * time it is needed, closes the screen that was open, records the new currentFunction and opens
 * the new one. Model, treasure and wing loads run as coroutines whose callbacks fill the shared
 * model fields, and SwitchPartner and ClosePartnerInformationUI destroy those objects and clear
 * the asset ID caches so the next open loads them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sits on the screen's root object: OpenPartnerInformationUI activates that object and
/// ClosePartnerInformationUI deactivates it again.
/// </summary>
public class PartnerInformationUIControl : MonoBehaviour {

    /// <summary>
    /// Screens this control can show. A new instance starts in initial, which is never passed in by
    /// the first open, so the first switch to information is never skipped as already current.
    /// </summary>
    public enum PartnerFunctionEnum{information, detail, levelUpgrade, treasure, holyTreasure, equip, equipList, bonding, initial}
    /// <summary>
    /// LoadPartnerChildSystem returns early when asked for the value already stored here, and it
    /// reads this field to decide which close routine runs when leaving a screen.
    /// </summary>
    private PartnerFunctionEnum currentFunction = PartnerFunctionEnum.initial;

    #region 屬性
    /// <summary>
    /// Null when the partner shown is not owned; the information branch then shows values from
    /// partnerData, and the star button opens the slice source window instead of upgrading.
    /// </summary>
    private Packet.Partner partner;                                 //欲在此表現資料的夥伴

    /// <summary>
    /// Fetched by ID in OpenPartnerInformationUI; for an owned partner the information branch
    /// replaces it with partner.detail.
    /// </summary>
    private PartnerData partnerData;

    /// <summary>
    /// Battle power recorded on open; ClosePartnerInformationUI compares the current value with it
    /// and queues the partner for sync only when the two differ.
    /// </summary>
    private int initBattlePower;

    /// <summary>
    /// The toggle button shows the sprite of the mode a press would switch to: this 3D sprite while
    /// Live2D is showing, the CG sprite below while the model is showing.
    /// </summary>
    private string switchTo3DSpriteName_Normal = "BtnChange3D";
    private string switchTo2DSpriteName_Normal = "BtnChangeCG";

    [SerializeField] private List<Collider> titleBarColliders = new List<Collider>();//標題上的 Collider
    /// <summary>
    /// Read from player prefs on open and written back on close and on the home button, so the
    /// chosen view stays the same between visits; it decides whether the camera and model or the
    /// Live2D and CG parents are active.
    /// </summary>
    private bool isShowL2D;                             //目前是否顯示 Live2D
    /// <summary>
    /// While either loading flag is set, the prev and next buttons ignore presses, so a partner
    /// switch cannot start in the middle of a load.
    /// </summary>
    private bool isPartnerModelCreating;                //是否正在出現 3D 模型
    private bool isPartnerL2DCreating;                  //是否正在出現 Live2D
    /// <summary>
    /// Asset ID of the treasure model now attached; CheckCreateTreasure compares it with an ordinal
    /// equality check and skips reloading when it matches.
    /// </summary>
    private string currentTreasureAssetID = string.Empty;//目前的寶具 assetID
    /// <summary>
    /// Same role as currentTreasureAssetID, for the wing model handled by CheckCreateHolyTreasure.
    /// </summary>
    private string currentWingAssetID = string.Empty;   //目前的翅膀 assetID
    #endregion

    #region 參照
    [SerializeField] GameObject titleBarObject;         //標題區
    [SerializeField] GameObject partnerCGParent;		//CG 的父層物件
    GameObject partnerCGObject;                         //CG 物件
    [SerializeField] UISprite live2DParent;             //Live2D 的父層物件
    [SerializeField] UIButton live2DExpressionButton;   //Live2D 表情按鈕
    StoryCharLive2D partnerL2D;                         //Live2D 物件
    /// <summary>
    /// The 3D model is parented under this camera's object, so destroying that object in
    /// ClosePartnerInformationUI or SwitchPartner also destroys the model with it.
    /// </summary>
    Camera partnerModelCamera;                          //3D 模型攝影機
    GameObject partnerModel;                            //3D 夥伴模型
    GameObject treasureModel;                           //3D 寶具模型
    GameObject wingModel;                               //3D 翅膀模型
    bool isPartnerModelRotating;                        //目前是否按住 3D 模型按鈕
    float baseRotateXPos;                               //觸控螢幕的起始位置
    [SerializeField] UIButton rotatePartnerModelButton; //控制 3D 模型旋轉的按鈕
    [SerializeField] UIButton switch3D_L2DButton;       //切換 3D 模型及 Live2D 的按鈕

    #region 夥伴的寶具 UI
    [SerializeField] SinglePartnerTreasureButton partnerTreasureButton; //夥伴身上搭載的寶具
    #endregion

    #region 夥伴的聖遺物 UI
    [SerializeField] SinglePartnerHolyTreasureButton partnerHolyTreasureButton; //聖遺物
    #endregion

    #region 角色基本資訊 UI
    [SerializeField] GameObject baseInfoParentObject;   //角色基礎資料的父層物件
    [SerializeField] UILabel partnerJobName;            //角色的職業
    [SerializeField] UISprite yoyoTypeIcon;             //角色悠悠型態圖示
    [SerializeField] UILabel partnerName;               //角色名字
    [SerializeField] UILabel partnerLv;                 //角色等級
    [SerializeField] UILabel partnerBattlePower;        //角色戰鬥力
    [SerializeField] TeldatiaUIStars starIcons;             //角色的星等
    /// <summary>
    /// Indexed by star rank minus one, so entry 0 is the animation for reaching rank 1 and entry 3
    /// the one for rank 4.
    /// </summary>
    [SerializeField] List<Animator> starAnimators;      //角色昇星動畫
    [SerializeField] UILabel partnerClipAmount;         //角色碎片數量
    [SerializeField] UISlider partnerSliceSlider;       //角色碎片進度
    [SerializeField] GameObject animationMask;          //動畫播放時使用的遮罩
    [SerializeField] UIButton upStarRankButton;         //昇星按鈕
    [SerializeField] UILabel upStarRankButtonText;      //昇星按鈕文字
    [SerializeField] GameObject upStarRankRemindObject; //昇星按鈕提示
    #endregion

    #region 昇星數值顯示
    /// <summary>
    /// The four values below are captured on either side of the local star rank increase in
    /// OnReceiveUpStarRankPacketToDo and passed to the upgrade popup once the star animation has
    /// finished.
    /// </summary>
    Dictionary<int, int> prevPartnerAbilities;  //昇星前的技能增益
    Dictionary<int, int> newPartnerAbilities;   //昇星後的技能增益
    int prevBattlePower;    //昇星前的戰鬥力
    int newBattlePower;     //昇星後的戰鬥力示
    #endregion

    #region 角色切換
    [SerializeField] GameObject swipeHint;                  //滑動提示
    [SerializeField] UIButton switchPrevPartnerButton;      //切換上一個夥伴按鈕
    [SerializeField] UIButton switchNextPartnerButton;      //切換下一個夥伴按鈕
    #endregion

    [SerializeField] GameObject buttonsParentObject;    //按鈕的父層

    #region 按鈕
    [SerializeField] UIButton partnerDetailButton;      //夥伴介紹按鈕
    [SerializeField] UIButton partnerStrengthenButton;  //夥伴強化按鈕
    [SerializeField] GameObject partnerStrengthenButtonRemindObject;    //夥伴強化提示
    [SerializeField] UIButton talentTreeButton;         //觀星鈕
    [SerializeField] GameObject talentTreeButtonRemindObject; //觀星提示
    [SerializeField] UIButton paracleteButton;          //聖靈體系統
    [SerializeField] UIButton openBondingInfoWindowButton;  //開啟羈絆資訊視窗
    [SerializeField] GameObject bondingButtonRemindObject;  //羈絆按鈕提示
    [SerializeField] UIButton backButton;   //返回按鈕
    [SerializeField] UIButton homeButton;   //首頁按鈕
    #endregion
    #endregion

    #region 各大系統
    PartnerDetailUI partnerDetailUI;        //夥伴資訊系統
    UpPartnerLvUIControl partnerStrengthen; //夥伴強化系統 UI
    TreasureSystem treasureSystem;          //寶具系統
    HolyTreasureSystem holyTreasureSystem;          //聖遺物系統
    TalentTreeSystem talentTreeSystem;      //夥伴觀星系統
    PartnerEquipSystemVer5 partnerEquipSystem;  //夥伴裝備系統 Ver.5
    [SerializeField] PartnerSystem partnerSystem;   //夥伴系統
    [SerializeField] PartnerBondingInfoWindow bondingInfoWindow;    //羈絆資訊視窗
    #endregion

    #region 滑動板塊子物件專用參照
    /// <summary>
    /// Copied from partnerService on each open; SwitchPartner looks for the current partner's ID in
    /// it and wraps around at both ends.
    /// </summary>
    List<long> switchPartnerReferenceList;      //傳入此 ID 清單，方便切換至清單中的其他夥伴
    /// <summary>
    /// World-space point of the finger-down raycast hit; OnSwipe measures the swipe from here, so
    /// its thresholds are in world units.
    /// </summary>
    Vector3 gestureDownPosition;                //手指按下時的螢幕位置
    #endregion

    /// <summary>
    /// UpdateEquips hands the partner to each slot and ClosePartnerInformationUI clears each one,
    /// so the list can hold any number of slots.
    /// </summary>
    [SerializeField] List<SinglePartnerEquip> partnerEquipUIs = new List<SinglePartnerEquip>();  //夥伴裝備欄位清單 ex: 0-武器, 1-防具, 2-飾品

    /// <summary>
    /// Set by OpenEquipSystemByPartIdx or from the equipment passed in the equip parameter, handed
    /// to OpenPartnerEquipSystem, and reset to -1 whenever the equip screen is closed.
    /// </summary>
    int thisTimeOpenEquipPartIdx = -1;  //此次進入裝備系統時，要針對哪個欄位進行操作？ -1: 啥都沒有 / other: 欄位編號

    /// <summary>
    /// NGUI's EventDelegate.Set leaves only the given handler on a button's list, so each button
    /// below calls exactly one method of this class.
    /// </summary>
    void Start()
    {
        EventDelegate.Set(this.backButton.onClick, OnBackButtonClickedToDo);
        EventDelegate.Set(this.homeButton.onClick, OnHomeButtonClickedToDo);
        EventDelegate.Set(this.live2DExpressionButton.onClick, OnLive2DExpressionButtonClickedToDo);
        EventDelegate.Set(this.upStarRankButton.onClick, OnUpPartnerStarRankButtonClickedToDo);
        EventDelegate.Set(this.switch3D_L2DButton.onClick, OnSwitch3DAndL2DButtonClickedToDo);
        EventDelegate.Set(this.partnerDetailButton.onClick, OnPartnerDetailButtonClickedToDo);
        EventDelegate.Set(this.partnerStrengthenButton.onClick, OnPartnerStrengthenButtonClickedToDo);
        EventDelegate.Set(this.talentTreeButton.onClick, OnTalentTreeClickedToDo);
        EventDelegate.Set(this.paracleteButton.onClick, OnParacleteButtonClickedToDo);
        EventDelegate.Set(this.openBondingInfoWindowButton.onClick, OnOpenPartnerBondingInfoWindowButtonClickedToDo);
        EventDelegate.Set(this.switchPrevPartnerButton.onClick, OnSwitchPrevPartnerButtonClickedToDo);
        EventDelegate.Set(this.switchNextPartnerButton.onClick, OnSwitchNextPartnerButtonClickedToDo);
    }

    #region 滑動手勢相關
    /// <summary>
    /// 註冊滑動事件
    /// </summary>
    private void SetGesture()
    {
    }

    /// <summary>
    /// 取消滑動事件
    /// </summary>
    public void ReleaseGesture()
    {
    }

    /// <summary>
    /// 螢幕被按下
    /// </summary>
    /// <param name="e"></param>
    void OnFingerDown(FingerDownEvent e)
    {
        // Only the down position is stored; OnSwipe compares the swipe's own hit point with it.
        gestureDownPosition = e.Raycast.Hit3D.point;
    }

    /// <summary>
    /// 螢幕被滑動
    /// </summary>
    /// <param name="gesture"></param>
    void OnSwipe(SwipeGesture gesture)
    {
        // Worked example: down at x 1.0, up at x 1.7 and y change 0.1 gives x = 0.7, which clears
        // the dead zone and stays within the vertical limit, so SwitchPartner(false) opens the
        // previous partner.
        Vector3 pos = gesture.Raycast.Hit3D.point;
        float x = pos.x - gestureDownPosition.x;
        float y = pos.y - gestureDownPosition.y;

        //偏移距離不足，則終止角色切換
        if (x < 0.5f && x > -0.5f)
        {
            return;
        }

        //Y 方向偏移過多，則終止角色切換
        if (y < -0.4f || y > 0.4f)
        {
            return;
        }

        // A rightward swipe goes to the previous partner and a leftward swipe to the next one.
        if (x >= 0.5f)
        {
            SwitchPartner(false);
        }
        else if (x <= -0.5f)
        {
            SwitchPartner(true);
        }
    }

    #endregion

    /// <summary>
    /// Finds the current partner's index in switchPartnerReferenceList, tears down every visual
    /// built for it, resets the screen to initial and opens the neighbour. For [A, B, C] with A
    /// shown, previous opens C, and with C shown, next opens A. If the current ID is not in the
    /// list, nothing happens.
    /// </summary>
    void SwitchPartner(bool isNext_)
    {
        // With zero or one entry there is no other partner to switch to.
        if (switchPartnerReferenceList.Count <= 1) return;

        for (int i = 0; i < switchPartnerReferenceList.Count; i++)
        {
            if (this.switchPartnerReferenceList[i] == partner.id)
            {
                //消除 角色上的 Live2D
                if (this.partnerL2D != null)
                {
                    // The fields must be set to null after destroying, because
                    // OpenPartnerInformationUI creates the Live2D, camera and model again only
                    // when these fields are null.
                    this.partnerL2D.Close();
                    DestroyImmediate(this.partnerL2D.gameObject);
                    this.partnerL2D = null;
                }

                //消除 夥伴模型攝影機
                if (this.partnerModelCamera != null)
                {
                    DestroyImmediate(this.partnerModelCamera.gameObject);
                    this.partnerModelCamera = null;
                }

                //消除 夥伴模型
                if (this.partnerModel != null)
                {
                    DestroyImmediate(this.partnerModel.gameObject);
                    this.partnerModel = null;
                }

                //消除 武器
                if (this.treasureModel != null)
                {
                    DestroyImmediate(this.treasureModel.gameObject);
                    this.treasureModel = null;
                }
                // Clearing the ID stops CheckCreateTreasure on the next model from skipping its
                // load as a match for the old asset.
                this.currentTreasureAssetID = string.Empty;

                //消除 翅膀
                if (this.wingModel != null)
                {
                    DestroyImmediate(this.wingModel.gameObject);
                    this.wingModel = null;
                }
                this.currentWingAssetID = string.Empty;

                //消除 夥伴 CG 圖
                if (this.partnerCGObject != null)
                {
                    DestroyImmediate(this.partnerCGObject.gameObject);
                    this.partnerCGObject = null;
                }

                //消除強化晶塵暫存清單
                if (this.partnerStrengthen != null)
                {
                    // Clears the level-up crystal list kept by the strengthen screen so its
                    // choices do not carry over to the next partner.
                    this.partnerStrengthen.ClearLvUpCrystal();
                }

                // Moving to initial first closes any open sub-screen and means the information
                // switch made by the next open is not ignored as already current; neither switch
                // waits on a load, so both finish in order.
                this.SwitchPartnerFunction(PartnerFunctionEnum.initial);

                //讀取上一個夥伴
                if (!isNext_)
                {
                    // Previous from the first entry wraps to the last one.
                    if (i == 0)
                    {
                        this.OpenPartnerInformationUI(this.switchPartnerReferenceList[this.switchPartnerReferenceList.Count - 1]);
                    }
                    else
                    {
                        this.OpenPartnerInformationUI(this.switchPartnerReferenceList[i - 1]);
                    }
                }
                //讀取下一個夥伴
                else
                {
                    // Next from the last entry wraps to the first one.
                    if (i == this.switchPartnerReferenceList.Count - 1)
                    {
                        this.OpenPartnerInformationUI(this.switchPartnerReferenceList[0]);
                    }
                    else
                    {
                        this.OpenPartnerInformationUI(this.switchPartnerReferenceList[i + 1]);
                    }
                }

                // Stops after the first match, since the current partner has just been replaced.
                break;
            }
        }  
    }


    /// <summary>
    /// 開啟夥伴資訊 UI
    /// </summary>
    /// <param name="partnerID_">Packet.Partner.id</param>
    public void OpenPartnerInformationUI(long partnerID_)
    {
        // The partner can come back null, in which case the screen shows the unowned view built
        // from partnerData.
        this.partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerID_);
        this.switchPartnerReferenceList = TeldatiaModuleManager.dataModule.partnerService.switchPartnerReferenceList;

        // Unity will not start a coroutine on an inactive GameObject, so the object is activated
        // before any of the loads below start.
        this.gameObject.SetActive(true);
		
        this.partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerID_);
        // Defaults to false, so the first visit shows the 3D model.
        this.isShowL2D = TeldatiaModuleManager.playerPrefsModule.GetBool("PartnerSystemShowPartnerType", false, true);

        // On the first open this runs before the camera and model exist, so its
        // CheckCreateTreasure and CheckCreateHolyTreasure calls return early; the model load
        // callback runs them again once the model is there.
        this.SwitchPartnerFunction(PartnerFunctionEnum.information);

        #region 建立攝影機
        if (this.partnerModelCamera == null)
        {
            // The camera is placed 10000 units away on x and y so the model it draws sits well
            // away from the rest of the scene.
            GameObject cameraGameObject = new GameObject("PartnerModelCamera");
            cameraGameObject.transform.localPosition = new Vector3(10000f, 10000f, 0);
            this.partnerModelCamera = cameraGameObject.AddComponent<Camera>();
            // Clearing only depth draws the model over whatever was already rendered, and an
            // orthographic size of 2 gives a view 4 units tall; the model's z of 10 lies inside
            // the 0 to 50 clip range.
            this.partnerModelCamera.clearFlags = CameraClearFlags.Depth;
            this.partnerModelCamera.nearClipPlane = 0;
            this.partnerModelCamera.farClipPlane = 50;
            this.partnerModelCamera.orthographic = true;
            this.partnerModelCamera.orthographicSize = 2;
            this.partnerModelCamera.depth = -1;
            // The camera is active only in 3D mode, matching the model and rotate button states
            // set elsewhere.
            this.partnerModelCamera.gameObject.SetActive(!this.isShowL2D); 
        }
        #endregion

        //讀取 3D 模型
        if (this.partnerModel == null)
        {
            // The model and Live2D loads run only when their object is missing, so reopening the
            // same screen does not build them twice.
            this.StopCoroutine(LoadPartnerModel());
            this.StartCoroutine(LoadPartnerModel());
        }

        //讀取 Live2D
        if (partnerL2D == null)
        {
            this.StopCoroutine(LoadLive2D());
            this.StartCoroutine(LoadLive2D());
        }
        // The rotate button is shown in 3D mode and the expression button in Live2D mode, never
        // both.
        this.rotatePartnerModelButton.gameObject.SetActive(!isShowL2D);
        this.live2DExpressionButton.gameObject.SetActive(this.isShowL2D);

        // An unowned partner has no star rank; its button opens the window for getting the slice
        // item (OnUpPartnerStarRankButtonClickedToDo).
        if (this.partner == null)
        {
            this.upStarRankButtonText.text = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_NAME_GET_SLICE");
        }
        else
        {
            // Compares the slices in the bag with the requirement for the next rank: at star rank
            // 3 it uses GetPartnerReqClipAmount(4), and fewer slices than that label the button as
            // the slice source.
            Packet.Pack item = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.partnerData.sliceItem.id);
            int nextStarRank = this.partner.starRank; 
            nextStarRank += 1;
            this.upStarRankButtonText.text = item.amount < TeldatiaModuleManager.dataModule.partnerService.GetPartnerReqClipAmount(nextStarRank) ? TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_NAME_GET_SLICE") : TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_NAME_UP_STAR_RANK");
        }

        // Stored for ClosePartnerInformationUI's comparison; an upgrade or equipment change made
        // on this screen changes the value and so triggers a sync.
        initBattlePower = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner).battlePower;
    }

    /// <summary>
    /// 讀取夥伴模型
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadPartnerModel()
    {
        // Cleared again after the load coroutine returns, so a failed load does not leave the
        // switch buttons blocked.
        isPartnerModelCreating = true;

        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.model, (prefab) => {
            if (prefab == null)
            {
                return;
            }

            // The model is parented to the camera at local (0, -1.4, 10), in front of it and
            // inside its clip range, and turned 180 degrees on Y to face it.
            this.partnerModel = CreateUtils.CreateByPrefab(prefab, this.partnerModelCamera.transform);
            if (this.partnerModel == null) return;

            this.partnerModel.SetActive(!this.isShowL2D);
            this.partnerModel.transform.localPosition = new Vector3(0, -1.4f, 10);
            this.partnerModel.transform.localEulerAngles = new Vector3(0, 180, 0);

            //添加旋轉控制器
            this.partnerModel.AddComponent<PartnerRotationController>();
            // A trigger collider does not push against other objects; its box spans local y 0.9 to
            // 2.4 (1.65 plus or minus 0.75) and is 1 unit wide and deep.
            BoxCollider boxCollider = this.partnerModel.AddComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            boxCollider.center = new Vector3(0f, 1.65f, 0f);
            boxCollider.size = new Vector3(1f, 1.5f, 1f);

            // Treasure and wings attach to the Treasure and WingRoot children of the model, so
            // these checks can only do their work once the model exists.
            this.CheckCreateTreasure();
            this.CheckCreateHolyTreasure();

            isPartnerModelCreating = false;
        }));
        // This line also runs when the callback returned early because no prefab came back, so the
        // flag is always cleared after the load.
        isPartnerModelCreating = false;
    }

    /// <summary>
    /// 讀取 Live2D
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadLive2D()
    {
        // The asset ID "-1" means there is no Live2D asset, so the CG image is loaded in its
        // place.
        if (partnerData.live2dAssetId == "-1")
        {
            LoadAndOpenCG();
            yield break;
        }

        isPartnerL2DCreating = true;

        // Any failure here, either no prefab or no StoryCharLive2D on the object made from it,
        // falls back to the CG image.
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.live2dAssetId, prefab => {
            if (prefab == null)
            {
                LoadAndOpenCG();
                return;
            }

            this.partnerL2D = CreateUtils.CreateByPrefab<StoryCharLive2D>(prefab, this.live2DParent.transform);
            if (this.partnerL2D == null)
            {
                LoadAndOpenCG();
                return;
            }

            // In 3D mode the Live2D object is created but left hidden; the toggle handler shows it
            // and resets its expression when the user switches.
            if (isShowL2D)
            {
                //新資料替換顯示
                this.live2DParent.gameObject.SetActive(isShowL2D);
                this.partnerL2D.ShowLive2D();
                this.partnerL2D.ShowLive2DExpression(StoryEnum.Expression.Default);
            }

            // The CG fallback paths clear this flag once the load finishes.
            isPartnerL2DCreating = false;
        }));
        // Runs once the load coroutine ends, so the flag is also cleared on the CG fallback paths.
        isPartnerL2DCreating = false;
    }

    /// <summary>
    /// 讀取並用 CG 顯示夥伴
    /// </summary>
    private void LoadAndOpenCG()
    {
        this.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.cg, prefab => {
            if (prefab == null)
            {
                TeldatiaDebug.LogWarning("StoryCharManager.Preload()：欲產生的角色『" + partnerData.cg + "』的資源「" + partnerData.cg + "」不在專案內，請找 UI 視覺 Lina 協助處理！");
                return;
            }

            this.partnerCGObject = Instantiate(prefab);
            // Setting parent keeps the world position, so the local position and scale are reset
            // to put the image at the parent's origin at unit scale.
            this.partnerCGObject.transform.parent = partnerCGParent.transform;
            this.partnerCGObject.transform.localPosition = Vector3.zero;
            this.partnerCGObject.transform.localScale = new Vector3(1, 1, 1);

            this.partnerCGParent.gameObject.SetActive(this.isShowL2D);
        }));
    }

    /// <summary>
    /// 檢查並更換寶具
    /// </summary>
    public void CheckCreateTreasure()
    {
        // Picks the treasure asset for the model: the equipped treasure's own asset if that
        // treasure is exclusive to this partner, otherwise the partner's base treasure. It does
        // nothing without an owned partner, a model or a Treasure child, or when the asset is
        // already attached.
        if (this.partner == null) return;

        if (this.partnerModel == null) return;

        GameObject treasureRoot = partnerModel.FindInChildrenTrue("Treasure");
        if(treasureRoot == null)
        {
            TeldatiaDebug.Log("沒有treasureRoot");
            return;
        }

        string assetId = string.Empty;

        //取得指定寶具
        Packet.Treasure myTreasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(this.partner.treasureSid);

        //有指定寶具
        if (myTreasure != null)
        {
            TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(myTreasure.treasureId);
            // An equipped treasure whose exclusivePartner ID matches this partner's ID shows its
            // own model; one exclusive to another partner, or to none, shows the base treasure.
            if (treasureData.exclusivePartner != null && treasureData.exclusivePartner.id == this.partner.id)
            {
                //該寶具可搭載在該夥伴身上
                assetId = treasureData.assetId;
            }
            else
            {
                //該寶具不可搭載在該夥伴身上
                assetId = partnerData.paraclete.baseTreasure;
            }
        }
        //未指定寶具
        else
        {
            assetId = partnerData.paraclete.baseTreasure;
        }

        //角色選擇的寶具與當前看到的寶具 assetID 是同一個
        if (string.Equals(assetId, this.currentTreasureAssetID, StringComparison.Ordinal))
        {
            return;
        }

        //把原本的 assetID 拿掉
        if (this.treasureModel != null)
        {
            DestroyImmediate(this.treasureModel.gameObject);
            this.treasureModel = null;
        }

        // The ID is stored before loading because LoadTreasureModel reads currentTreasureAssetID
        // instead of taking the ID as an argument.
        this.currentTreasureAssetID = assetId;
        this.StopCoroutine(LoadTreasureModel(treasureRoot));
        this.StartCoroutine(LoadTreasureModel(treasureRoot));
    }

    /// <summary>
    /// 讀取武器模型
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadTreasureModel(GameObject parent_)
    {
        // The parent is checked again inside the callback, because it can be destroyed during the
        // load, for example by SwitchPartner; Unity's null check also reports destroyed objects as
        // null.
        if (parent_ == null)
        {
            yield break;
        }

        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(currentTreasureAssetID, (weapon) => {
            if (weapon == null)
            {
                return;
            }

            if (parent_ != null)
                this.treasureModel = CreateUtils.CreateByPrefab(weapon, parent_.transform);
        }));
    }

    /// <summary>
    /// 檢查聖遺物是否需要更換
    /// </summary>
    public void CheckCreateHolyTreasure()
    {
        // Keeps the wing model in step with the equipped holy treasure: when there is none, or its
        // data is missing, any wing is removed and the cached ID cleared; when the asset is
        // unchanged nothing happens.
        if (this.partner == null) return;

        if (this.partnerModel == null) return;

        GameObject wingRoot = partnerModel.FindInChildrenTrue("WingRoot");
        if (wingRoot == null)
        {
            TeldatiaDebug.Log("沒有wingRoot");
            return;
        }

        //取得指定聖遺物
        Packet.HolyTreasure myHolyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner.holyTreasureSid);
        if (myHolyTreasure == null)
        {
            if (this.wingModel != null)
            {
                DestroyImmediate(this.wingModel.gameObject);
                this.wingModel = null;
            }
            this.currentWingAssetID = string.Empty;
            return;
        }

        HallowsData holyTreasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(myHolyTreasure.holyTreasureId);
        if (holyTreasureData == null)
        {
            if (this.wingModel != null)
            {
                DestroyImmediate(this.wingModel.gameObject);
                this.wingModel = null;
            }
            this.currentWingAssetID = string.Empty;
            return;
        }

        string assetId = holyTreasureData.assetId;

        //角色身上的聖遺物與當前看到的 assetID 是同一個
        if (string.Equals(assetId, this.currentWingAssetID, StringComparison.Ordinal))
        {
            return;
        }
        // The new ID is recorded before the empty check, so a holy treasure with no asset leaves
        // no wing model and matching calls after it return early.
        this.currentWingAssetID = assetId;

        //把原本的 assetID 拿掉
        if (this.wingModel != null)
        {
            DestroyImmediate(this.wingModel.gameObject);
            this.wingModel = null;
        }

        /* 有寶具的夥伴一定有翅膀，所以不會因為沒有基礎聖遺物，而讓翅膀為空值 */
        if (string.IsNullOrEmpty(assetId))
        {
            return;
        }
        
        this.StopCoroutine(LoadHolyTreasureModel(wingRoot));
        this.StartCoroutine(LoadHolyTreasureModel(wingRoot));
    }
    
    /// <summary>
    /// 讀取聖遺物模型
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadHolyTreasureModel(GameObject parent_)
    {
        if (parent_ == null)
        {
            yield break;
        }

        // Reads the cached ID set by CheckCreateHolyTreasure just before this coroutine was
        // started.
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(currentWingAssetID, (wing) => {
            if (wing == null)
            {
                return;
            }

            if (parent_ != null)
                this.wingModel = CreateUtils.CreateByPrefab(wing, parent_.transform);
        }));
    }

    /// <summary>
    /// 開啟夥伴子系統
    /// </summary>
    /// <param name="functionEnum_"></param>
    /// <param name="param_"></param>
	public void SwitchPartnerFunction(PartnerFunctionEnum functionEnum_, object param_ = null)
    {
        // This is how every screen change starts; param_ is passed unchanged to the sub-system
        // being opened.
        StopCoroutine(LoadPartnerChildSystem(functionEnum_, param_));
        StartCoroutine(LoadPartnerChildSystem(functionEnum_, param_));
    }

    /// <summary>
    /// 讀取夥伴子系統
    /// </summary>
    /// <param name="functionEnum_"></param>
    /// <param name="param_"></param>
    /// <returns></returns>
    private IEnumerator LoadPartnerChildSystem(PartnerFunctionEnum functionEnum_, object param_ = null)
    {
        // Asking for the screen already current does nothing: it is neither closed nor reopened.
        if (this.currentFunction == functionEnum_) yield break;

        // Each sub-system prefab is loaded once and kept in its field. A loading animation covers
        // the wait and is closed in both outcomes of the load callback.
        switch (functionEnum_)
        {
            case PartnerFunctionEnum.detail:
                if (this.partnerDetailUI == null)
                {
                    LoadingAnimation.Open(LoadingAnimationType.NoMask);
                    yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("PartnerDetailUI", (go_) => {
                        if (go_ == null)
                        {
                            LoadingAnimation.Close();
                            return;
                        }

                        GameObject UIObject = CreateUtils.CreateByPrefab(go_, this.transform, Vector3.zero);
                        this.partnerDetailUI = UIObject.GetComponent<PartnerDetailUI>();
                        this.partnerDetailUI.OpenPartnerDetail(this.partner);
                        LoadingAnimation.Close();
                    }));
                }
                break;
            case PartnerFunctionEnum.levelUpgrade:
                if (this.partnerStrengthen == null)
                {
                    LoadingAnimation.Open(LoadingAnimationType.NoMask);
                    yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("PartnerStrengthenUI", (go_) => {
                        if (go_ == null)
                        {
                            LoadingAnimation.Close();
                            return;
                        }
                        GameObject UIObject = CreateUtils.CreateByPrefab(go_, this.transform, Vector3.zero);
                        this.partnerStrengthen = UIObject.GetComponent<UpPartnerLvUIControl>();
                        LoadingAnimation.Close();
                    }));
                }
                break;           
            case PartnerFunctionEnum.treasure:
                if (this.treasureSystem == null)
                {
                    LoadingAnimation.Open(LoadingAnimationType.NoMask);
                    yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("PartnerTreasureSystem", (go_) => {
                        if (go_ == null)
                        {
                            LoadingAnimation.Close();
                            return;
                        }

                        GameObject UIObject = CreateUtils.CreateByPrefab(go_, this.transform, Vector3.zero);
                        this.treasureSystem = UIObject.GetComponent<TreasureSystem>();
                        LoadingAnimation.Close();
                    }));
                }
                break;

            case PartnerFunctionEnum.holyTreasure:
                if (this.holyTreasureSystem == null)
                {
                    LoadingAnimation.Open(LoadingAnimationType.NoMask);
                    yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("PartnerHolyTreasureSystem", (go_) => {
                        if (go_ == null)
                        {
                            LoadingAnimation.Close();
                            return;
                        }

                        GameObject UIObject = CreateUtils.CreateByPrefab(go_, this.transform, Vector3.zero);
                        this.holyTreasureSystem = UIObject.GetComponent<HolyTreasureSystem>();
                        LoadingAnimation.Close();
                    }));
                }
                break;
            case PartnerFunctionEnum.equip:
            if (this.partnerEquipSystem == null)
                {
                    LoadingAnimation.Open(LoadingAnimationType.NoMask);
                    yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("PartnerEquipSystem", (go_) => {
                        if (go_ == null)
                        {
                            LoadingAnimation.Close();
                            return;
                        }

                        GameObject UIObject = CreateUtils.CreateByPrefab(go_, this.transform, Vector3.zero);
                        this.partnerEquipSystem = UIObject.GetComponent<PartnerEquipSystemVer5>();
                        LoadingAnimation.Close();
                    }));
                }
                break;
        }
        
        //關閉系統
        switch (this.currentFunction)
        {
            case PartnerFunctionEnum.detail:
                if(this.partnerDetailUI != null)
                    this.partnerDetailUI.ClosePartnerDetail();
                break;
            case PartnerFunctionEnum.levelUpgrade:
                if (this.partnerStrengthen != null)this.partnerStrengthen.CloseUpPartnerLvUI();
                break; 
            case PartnerFunctionEnum.equip:
            if (this.partnerEquipSystem != null)
                    this.partnerEquipSystem.ClosePartnerEquipSystem();
            // Clears the slot choice so the next open of the equip screen starts with no slot
            // unless one is chosen again.
            this.thisTimeOpenEquipPartIdx = -1;
            break;
            case PartnerFunctionEnum.treasure:
                if(this.treasureSystem != null) this.treasureSystem.CloseTreasureSystem();
                break;
            case PartnerFunctionEnum.holyTreasure:
                if(this.holyTreasureSystem != null) this.holyTreasureSystem.CloseHolyTreasureSystem();
                break;
        }

        //目前頁面
        this.currentFunction = functionEnum_;

        //開啟子系統
        switch (this.currentFunction)
        {
            // Rebuilds the whole information view, both its chrome and its data, since sub-screens
            // and partner switches may have hidden or changed it.
            case PartnerFunctionEnum.information:

                this.titleBarObject.SetActive(true);

                this.buttonsParentObject.SetActive(true);
                this.baseInfoParentObject.SetActive(true);
                this.partnerDetailButton.gameObject.SetActive(true);
                this.partnerStrengthenButton.gameObject.SetActive(true);
                this.talentTreeButton.gameObject.SetActive(true);
                this.paracleteButton.gameObject.SetActive(true);
                this.switch3D_L2DButton.gameObject.SetActive(true);
                this.OpenL2DExpressionAndRotate3DModelButton();
                this.swipeHint.SetActive(true);

                // For an unowned partner the star button stays usable only when a slice item
                // exists, where it opens the slice source window; strengthen, talent and paraclete
                // are disabled and the view parameter uses -1 as the partner ID.
                if (this.partner == null)
                {
					if (this.partnerData.sliceItem == null)
					{
						this.upStarRankButton.isEnabled = false;
					}
					else
					{
						this.upStarRankButton.isEnabled = true;
					}
                    this.partnerStrengthenButton.isEnabled = false;
                    this.talentTreeButton.isEnabled = false;
                    this.paracleteButton.isEnabled = false;
                    
                    ViewManager.ChangeCurrentParameter(new List<long> { -1, (long)PartnerSystem.PageTag.PartnerInformation });
                }
                else
                {
					// For an owned partner the partner's own detail replaces the data fetched by
					// ID, and level, stars and battle power are refreshed from it.
					this.partnerData = partner.detail;
					this.UpdateStarRank();
					this.UpdatePartnerLvAndExp();
					this.UpdateBattlePower();
					
					this.partnerStrengthenButton.isEnabled = true;
					this.talentTreeButton.isEnabled = true;
					// Paraclete is disabled in both branches; its handler only shows a message.
					this.paracleteButton.isEnabled = false;

					// Example: with rankMax 7 a partner at star rank 7 gets a disabled star
					// button, and so does one whose detail has no slice item.
					if (this.partner.starRank >= this.partner.detail.rankMax)
					{
						this.upStarRankButton.isEnabled = false;
					}
					else if (this.partner.detail.sliceItem == null)
					{
						this.upStarRankButton.isEnabled = false;
					}
					else
					{
						this.upStarRankButton.isEnabled = true;
					}
					
                    ViewManager.ChangeCurrentParameter(new List<long> { partner.id, (long)PartnerSystem.PageTag.PartnerInformation });
                }
                // Job name and icon are set only when the data has a job type; otherwise the
                // labels keep their previous text.
                if (this.partnerData.jobType != null)
                {
                    partnerJobName.text = partnerData.style.Name;
                    TeldatiaModuleManager.guiModule.ChangeSprite(yoyoTypeIcon, partnerData.jobType.iconAtlas, partnerData.jobIconSprite);
                }

                this.partnerName.text = partnerData.name;
                this.UpdatePartnerClip();

                this.UpdateBondingRemindobject();
                this.UpdatePartnerStrengthenRemindObject();
                this.UpdateTalentRemindObject();
                
                this.UpdateEquips();
                this.UpdateTreasure();
                this.UpdateHolyTreasure();

                // Matches the toggle's sprites to the saved mode, as
                // OnSwitch3DAndL2DButtonClickedToDo does on each press.
                string usingSwitchButtonSpriteName_ = isShowL2D ? switchTo3DSpriteName_Normal : switchTo2DSpriteName_Normal;
                this.switch3D_L2DButton.normalSprite = usingSwitchButtonSpriteName_;
                this.switch3D_L2DButton.hoverSprite = usingSwitchButtonSpriteName_;
                this.switch3D_L2DButton.pressedSprite = usingSwitchButtonSpriteName_;
                this.switch3D_L2DButton.disabledSprite = usingSwitchButtonSpriteName_;

                this.SetGesture();

                //寶具
                this.CheckCreateTreasure();

                //聖遺物
                this.CheckCreateHolyTreasure();

                break;
            case PartnerFunctionEnum.detail:
                this.partnerDetailUI.OpenPartnerDetail(this.partner);
                break;
            case PartnerFunctionEnum.levelUpgrade:
                this.partnerStrengthen.OpenUpPartnerLvUI(partner);
                break;
            case PartnerFunctionEnum.treasure:
                this.treasureSystem.OpenTreasureSystem(this.partner, this, param_);
                break;
            case PartnerFunctionEnum.holyTreasure:
                //聖遺物系統在開啟功能頁時先尋找當前聖遺物
                this.holyTreasureSystem.OpenHolyTreasureSystem(this.partner, this);
                break;
            case PartnerFunctionEnum.equip:
                // When a list parameter is given, its element at index 2 is read as an equipment
                // sid, and that equipment's part becomes the slot to open; if no equipment is
                // found the slot keeps its earlier value.
                if (param_ != null)
                {
                    List<long> param = param_ as List<long>;
                    int equipSid_ = Convert.ToInt32(param[2]);
                    for (int myEquipmentIdx = 0; myEquipmentIdx < partner.equipmentSids.Count; myEquipmentIdx++)
                    {
                        Packet.Equipment equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(equipSid_);
                        if (equipment != null)
                        {
                            this.thisTimeOpenEquipPartIdx = equipment.detail.equipPart;
                            break;
                        }
                    }
                }
                this.partnerEquipSystem.OpenPartnerEquipSystem(this.partner, this.thisTimeOpenEquipPartIdx, this, param_);
                break;
            // Nothing opens for initial, so switching to it only closes the current sub-screen.
            case PartnerFunctionEnum.initial:
                
                break;
            // Bonding has no prefab of its own; it opens the bonding window that is already on
            // this screen.
            case PartnerFunctionEnum.bonding:
                this.OnOpenPartnerBondingInfoWindowButtonClickedToDo();
                break;
        }
    }

    /// <summary>
    /// 將指定子系統歸零
    /// </summary>
    /// <param name="layerEnum_"></param>
    public void SetPartnerSystemLayer(PartnerFunctionEnum layerEnum_)
    {
        // Changes the recorded screen without closing or opening anything, so sub-systems can set
        // the state that the back button and the same-screen check in LoadPartnerChildSystem rely
        // on.
        this.currentFunction = layerEnum_;
    }

    /// <summary>
    /// 關閉夥伴資訊 UI
    /// </summary>
    public void ClosePartnerInformationUI()
    {
		// Example: opened at battle power 1200 and now at 1350, the partner is queued for sync; at
		// an unchanged 1200 it is not.
		if (this.partner != null)
		{
			int currentBattlePower = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(this.partner).battlePower;
			if (currentBattlePower != this.initBattlePower)
			{
				TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(this.partner.id);
			}
		}

        //消除 Live2D
        if (this.partnerL2D != null)
        {
            this.partnerL2D.Close();
            DestroyImmediate(this.partnerL2D.gameObject);
            this.partnerL2D = null;
        }

        //消除 夥伴模型攝影機
        if (this.partnerModelCamera != null)
        {
            DestroyImmediate(this.partnerModelCamera.gameObject);
            this.partnerModelCamera = null;
        }

        //消除 武器
        if (this.treasureModel != null)
        {
            DestroyImmediate(this.treasureModel.gameObject);
            this.treasureModel = null;
        }
        this.currentTreasureAssetID = string.Empty;

        //消除 翅膀
        if (this.wingModel != null)
        {
            DestroyImmediate(this.wingModel.gameObject);
            this.wingModel = null;
        }
        this.currentWingAssetID = string.Empty;

        //消除 夥伴 CG 圖
        if (this.partnerCGObject != null)
        {
            DestroyImmediate(this.partnerCGObject.gameObject);
            this.partnerCGObject = null;
        }

        //記錄顯示何種夥伴圖片
        TeldatiaModuleManager.playerPrefsModule.SetBool("PartnerSystemShowPartnerType", isShowL2D, true);

        //Live2D 相關
        this.live2DParent.gameObject.SetActive(true);

        //CG
        this.partnerCGParent.gameObject.SetActive(false);

        //角色
        this.partnerJobName.text = string.Empty;        //職業名稱
        this.yoyoTypeIcon.spriteName = string.Empty;    //悠悠型態圖示
        this.partnerName.text = string.Empty;           //角色名字
        this.partnerSliceSlider.value = 0;              //角色碎片進度條
        this.partnerClipAmount.text = string.Empty;     //角色碎片數量

        //清除裝備細節
        for(int i = 0; i < this.partnerEquipUIs.Count; i++)
        {
            this.partnerEquipUIs[i].ClearEquip();
        }

        //消除強化晶塵
        if (this.partnerStrengthen != null) this.partnerStrengthen.ClearLvUpCrystal();

        // Nulls the partner before deactivating, so later calls see an unowned state until the
        // next open sets a partner.
        this.partner = null;

        // Deactivating the GameObject also stops every coroutine still running on this component,
        // including pending asset loads.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新角色等級跟經驗
    /// </summary>
    public void UpdatePartnerLvAndExp()
    {
        // Only the level is shown; an unowned partner shows an empty label.
        if (this.partner == null)
        {
            this.partnerLv.text = string.Empty;
            return;
        }

        this.partnerLv.text = partner.lv.ToString();
    }

    /// <summary>
    /// 更新角色戰鬥力
    /// </summary>
    public void UpdateBattlePower()
    {
        // The value is recomputed from the service each time, so it reflects star, equipment and
        // bonding changes.
        this.partnerBattlePower.text = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(this.partner).battlePower.ToString();
    }

    /// <summary>
    /// 更新角色碎片數量
    /// </summary>
    void UpdatePartnerClip()
    {
		// The requirement is the summon amount for an unowned partner, or the amount for the next
		// star rank for an owned one; at max rank the label is cleared, the slider filled and the
		// hint hidden.
		int reqAmount = 0;
		//主要用來顯示在召喚
		if (this.partner == null) {
			// Each pass gets the same summon amount for the partner's ID; if initialRank is below
			// 1 the loop never runs and the requirement stays 0.
			for (int i = 1; i <= this.partnerData.initialRank; i++) {
				reqAmount = TeldatiaModuleManager.dataModule.partnerService.GetPartnerSummonSliceAmount (this.partnerData.id);
			}
		} else {
			if (this.partner.starRank >= this.partner.detail.rankMax) 
			{
				this.partnerClipAmount.text = string.Empty;
				this.partnerSliceSlider.value = 1;
				this.upStarRankRemindObject.SetActive(false);
				return;
			}
			int nextStarRank = this.partner.starRank;
			nextStarRank += 1;
			reqAmount = TeldatiaModuleManager.dataModule.partnerService.GetPartnerReqClipAmount(nextStarRank);
		}
        

		//這裡為了搭載遊戲中當初設計未完成而作，以後 partner.clipItems 一有數值，轉換成碎片
		if(this.partnerData.sliceItem != null)
		{
			//載入碎片圖檔
			this.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(partnerData.sliceItem.spriteName, (texture_) => {
				if (texture_ == null)
				{
					TeldatiaDebug.Log("未下載到角色碎片圖檔 : " + this.partnerData.sliceItem.spriteName);
				}
			}));

			int haveAmount = 0;
			Packet.Pack haveClipPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partnerData.sliceItem.id);

            // A pack with ID 0 or less is treated as owning no slices.
            if (haveClipPack.id > 0)
            {
                haveAmount = haveClipPack.amount;
            }

			//有錢拿得出來
			if(haveAmount < reqAmount)
			{
				this.partnerClipAmount.text = "[FFFFFF]" + haveAmount + "/" + reqAmount + "[-]";
			}
			else
			{
				this.partnerClipAmount.text = "[FFFFFF]" + haveAmount + "/" + reqAmount + "[-]";
			}
			// Example: 30 slices against a requirement of 50 sets the slider to 0.6; with a
			// requirement of 0 the float division gives NaN or infinity instead of throwing.
			this.partnerSliceSlider.value = System.Convert.ToSingle(haveAmount) / System.Convert.ToSingle(reqAmount);

            //數量達到昇星需求時提示使用者可以昇星
            upStarRankRemindObject.SetActive(haveAmount >= reqAmount);
		}
    }
    
    /// <summary>
    /// 更新角色等級
    /// </summary>
    private void UpdateStarRank()
    {
        // Shows rankMax star slots with starRank of them switched to the filled sprite.
        starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, partner.detail.rankMax, partner.starRank);
    }

    /// <summary>
    /// 撥放角色等級動畫
    /// </summary>
    private void PlayStarAnimation()
    {
        // Called after the local rank increase, so reaching rank 4 plays starAnimators[3]; the
        // follow-up coroutine is started by name.
        if (partner.starRank <= partner.detail.rankMax)
        {
            this.starAnimators[partner.starRank - 1].gameObject.SetActive(true);
            this.starAnimators[partner.starRank - 1].Play(0);
        }
        
        StartCoroutine("WaitAndCloseStarRankAnim");
    }

    private IEnumerator WaitAndCloseStarRankAnim()
    {
		// The index is captured before waiting so the same animator is hidden afterwards.
		int index = partner.starRank - 1;
        // Waits for the length of the first clip in the animator's controller before moving on.
        yield return new WaitForSeconds(this.starAnimators[index].runtimeAnimatorController.animationClips[0].length);

		this.starAnimators[index].gameObject.SetActive(false);

        // Shows the before and after abilities and battle power captured in the reply handler.
        AbilityUpgradeAnimationController.Inst.OpenAbilityUpgradeAnimationWithBattlePower(prevPartnerAbilities, newPartnerAbilities, prevBattlePower, newBattlePower);

        // Sets the star button's state from the new rank and hides the mask that
        // OnUpPartnerStarRankButtonClickedToDo showed before sending the request.
        if (partner.starRank >= partner.detail.rankMax)
        {
            this.upStarRankButton.isEnabled = false;
        }
        else
        {
            this.upStarRankButton.isEnabled = true;
        }
        Packet.Pack item = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.partnerData.sliceItem.id);
        int nextStarRank = this.partner.starRank;
        nextStarRank += 1;
        // Recomputes the button label for the rank after the new one, as OpenPartnerInformationUI
        // does.
        this.upStarRankButtonText.text = item.amount < TeldatiaModuleManager.dataModule.partnerService.GetPartnerReqClipAmount(nextStarRank) ? TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_NAME_GET_SLICE") : TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_NAME_UP_STAR_RANK");

        this.backButton.isEnabled = true;
        this.homeButton.isEnabled = true;
        this.partnerDetailButton.isEnabled = true;
        this.partnerStrengthenButton.isEnabled = true;
        this.talentTreeButton.isEnabled = true;
        this.paracleteButton.isEnabled = false;
        this.switchPrevPartnerButton.isEnabled = true;
        this.switchNextPartnerButton.isEnabled = true;
        this.animationMask.SetActive(false);

        this.UpdateStarRank();
        this.UpdateBattlePower();
    }

    /// <summary>
    /// 更新角色羈絆等級提示
    /// </summary>
    public void UpdateBondingRemindobject()
    {
        bondingButtonRemindObject.SetActive(partner.IsCanUpBondingLv());
    }

    /// <summary>
    /// 更新角色強化提示，顯示是否能動作
    /// </summary>
    public void UpdatePartnerStrengthenRemindObject()
    {
        partnerStrengthenButtonRemindObject.SetActive(partner.IsCanUpLv());
    }

    /// <summary>
    /// 更新觀星提示，顯示是否能動作
    /// </summary>
    public void UpdateTalentRemindObject()
    {
        // The hint shows when either the talent level or the talent star rank can be raised.
        talentTreeButtonRemindObject.SetActive(partner.IsCanUpTalentLv() || partner.IsCanUpTalentStarRank());
    }
    
    /// <summary>
    /// 更新裝備欄位作顯示
    /// </summary>
    public void UpdateEquips()
    {
        // Each slot receives the partner first, then refreshes its own equipment display.
        for(int i = 0; i < this.partnerEquipUIs.Count; i++)
        {
            this.partnerEquipUIs[i].SetPartner(partner);
            this.partnerEquipUIs[i].SetEquip();
        }
    }

    /// <summary>
    /// 開啟裝備系統，並指定欄位
    /// </summary>
    /// <param name="partIdx_">指定欄位編號 0 ~ 2</param>
    public void OpenEquipSystemByPartIdx(int partIdx_)
    {
        // The slot must be stored before switching because the equip branch reads it; if equip is
        // already the current screen the switch does nothing.
        this.thisTimeOpenEquipPartIdx = partIdx_;
        this.SwitchPartnerFunction(PartnerFunctionEnum.equip);
    }

    /// <summary>
    /// 開啟指定的寶具系統
    /// </summary>
    public void OpenPartnerTreasure()
    {
        // With a treasure equipped the treasure screen opens directly. Otherwise it opens only
        // when a free treasure exclusive to this job type exists; when there is none, a guide
        // window points to the trial tower.
        Packet.Treasure myTreasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(this.partner.treasureSid);
        if (myTreasure == null)
        {
            List<Packet.Treasure> treasures = TeldatiaModuleManager.dataModule.treasureService.Treasures.Where(x => x.detail.exclusivePartner != null && x.detail.exclusivePartner.jobType.id == this.partner.detail.jobType.id).ToList();

            //清除已被佔用過的寶具
            for (int i = 0; i < treasures.Count; i++)
            {
                if (TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasures[i].id) != null)
                {
                    // Removing at i and stepping i back makes the element that moved into slot i
                    // get checked next: for [used T1, T2], T1 is removed and the next pass checks
                    // T2 at index 0.
                    treasures.Remove(treasures[i]);
                    i--;
                }
            }

            if (treasures.Count <= 0)
            {
                string title = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_INFORMATION_TITLE");
                string message = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_NO_TREASURE_MESSAGE");
                GuideWindow.OpenByResources(title, message, new List<SystemIdEnum> { SystemIdEnum.TRIAL_TOWER });

                return;
            }
        }

        //讀取寶具系統
        this.SwitchPartnerFunction(PartnerFunctionEnum.treasure);
    }

    /// <summary>
    /// 更新寶具顯示
    /// </summary>
    public void UpdateTreasure()
    {
        // Passes the job type ID as an int, so the button can pick a placeholder for this job when
        // no treasure is equipped.
        this.partnerTreasureButton.UpdatePartnerTreasure(this.partner.treasureSid, Convert.ToInt32(this.partner.detail.jobType.id));
    }

    /// <summary>
    /// 開啟指定聖遺物系統
    /// </summary>
    public void OpenPartnerHolyTreasure()
    {
        // Same pattern as OpenPartnerTreasure, but any free holy treasure counts, with no job
        // filter, and the guide window points to two other systems.
        Packet.HolyTreasure myHolyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner.holyTreasureSid);
        if (myHolyTreasure == null)
        {
            List<Packet.HolyTreasure> holyTreasures = TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures.ToList();

            //清除已被佔用的聖遺物
            for(int i = 0; i < holyTreasures.Count; i++)
            {
                if(TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser(holyTreasures[i].id) != null)
                {
                    holyTreasures.Remove(holyTreasures[i]);
                    i--;
                }
            }
            
            if (holyTreasures.Count <= 0)
            {
				string title = TeldatiaModuleManager.dataModule.GetGameText("HOLY_TREASURE_INFORMATION_TITLE");
				string message = TeldatiaModuleManager.dataModule.GetGameText("HOLY_TREASURE_NO_TREASURE_MESSAGE");
				GuideWindow.OpenByResources(title, message, new List<SystemIdEnum> { SystemIdEnum.KACHA, SystemIdEnum.BUSINESSMAN });
				
				return;
            }
        }
        
        //讀取聖遺物系統
        this.SwitchPartnerFunction(PartnerFunctionEnum.holyTreasure);
    }

    /// <summary>
    /// 更新聖遺物顯示
    /// </summary>
    public void UpdateHolyTreasure()
    {
        partnerHolyTreasureButton.UpdatePartnerHolyTreasure(this.partner.holyTreasureSid);
    }

    /// <summary>
    /// 昇星按鈕被點擊，嘗試昇星到下一等級
    /// </summary>
    private void OnUpPartnerStarRankButtonClickedToDo()
    {
		// With no slice item, nothing happens. If the partner is unowned or short of slices for
		// the next rank, the slice source window opens. Example: 40 slices at star rank 3, when
		// GetPartnerReqClipAmount(4) is 50, opens the window instead of sending.
		if (this.partnerData.sliceItem == null)
		{
			return;
		}
        // An unowned partner has no star rank to raise; as its cell in the partner list does when
        // the slices fall short, the button opens the window for getting the slice item.
        if (this.partner == null)
        {
            GetEquipMaterialHintWindow.OpenByResources(this.partnerData.sliceItem);

            return;
        }
        Packet.Pack item = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partnerData.sliceItem.id);
        int nextStarRank = this.partner.starRank;
        nextStarRank += 1;
        if (item.amount < TeldatiaModuleManager.dataModule.partnerService.GetPartnerReqClipAmount(nextStarRank))
        {
            GetEquipMaterialHintWindow.OpenByResources(this.partnerData.sliceItem);

            return;
        }

        // The mask blocks input while the request is pending; WaitAndCloseStarRankAnim hides it
        // after the success animation.
        this.animationMask.SetActive(true);

        //向伺服器發包
        Packet.StarRankUpPacket packet = new Packet.StarRankUpPacket() { partnerId = partnerData.id };
        // The reply handler, OnReceiveUpStarRankPacketToDo, updates the local partner and bag.
        View.SendPacketToServer<Packet.StarRankUpPacketRes>(packet, OnReceiveUpStarRankPacketToDo, true);
    }    

    /// <summary>
    /// 3D 及 Live2D 切換被點下，告訴 Package 夥伴要以哪種模式呈現在畫面上
    /// </summary>
    void OnSwitch3DAndL2DButtonClickedToDo()
    {
        // Flips the mode, then puts every dependent object's active state in line with it.
        isShowL2D = !isShowL2D;

        //CG 及 Live2D 切換
        if(this.live2DParent != null)
        {
            this.live2DParent.gameObject.SetActive(this.isShowL2D);
        }
        if(this.partnerCGParent != null)
        {
            this.partnerCGParent.gameObject.SetActive(this.isShowL2D);
        }
        this.live2DExpressionButton.gameObject.SetActive(this.isShowL2D);

        // The camera, model and rotate button change only once the model has loaded; before that
        // the camera keeps the state set when it was created.
        if (partnerModel != null)
        {
            this.partnerModelCamera.gameObject.SetActive(!this.isShowL2D);
            this.partnerModel.SetActive(!this.isShowL2D);
            this.rotatePartnerModelButton.gameObject.SetActive(!this.isShowL2D);
        }

        if (this.isShowL2D)
        {
            this.switch3D_L2DButton.normalSprite = switchTo3DSpriteName_Normal;
            this.switch3D_L2DButton.hoverSprite = switchTo3DSpriteName_Normal;
            this.switch3D_L2DButton.pressedSprite = switchTo3DSpriteName_Normal;
            this.switch3D_L2DButton.disabledSprite = switchTo3DSpriteName_Normal;

            if (this.partnerL2D != null)
            {
                this.partnerL2D.ShowLive2D();
                this.partnerL2D.ShowLive2DExpression(StoryEnum.Expression.Default);
            }
        }
        else
        {
            this.switch3D_L2DButton.normalSprite = switchTo2DSpriteName_Normal;
            this.switch3D_L2DButton.hoverSprite = switchTo2DSpriteName_Normal;
            this.switch3D_L2DButton.pressedSprite = switchTo2DSpriteName_Normal;
            this.switch3D_L2DButton.disabledSprite = switchTo2DSpriteName_Normal;
        }
    }

    /// <summary>
    /// 指定夥伴昇星封包向伺服器成功發送，待伺服器回應處理結果
    /// </summary>
    /// <param name="packetRes_">伺服器回傳封包，errorCode 為 0 表示成功，-100301 / -100302 顯示錯誤訊息</param>
    void OnReceiveUpStarRankPacketToDo(Packet.StarRankUpPacketRes packetRes_)
    {
        // Code 0 applies the upgrade locally; -100301 and -100302 show an error window; any other
        // code leaves the screen as it is.
        switch (packetRes_.errorCode)
        {
            case 0:
                TutorialManager.OnStarRankUp();

                // The pack is looked up before the rank changes, for the deduction below.
                Packet.Pack myPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.partnerData.sliceItem.id);
                // Abilities and battle power are computed on either side of the local starRank
                // increase, which gives the before and after values for the popup.
                PartnerTotalAbility preTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(this.partner);

                this.prevPartnerAbilities = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(preTotalAbility);
                this.prevBattlePower = preTotalAbility.battlePower;

                partner.starRank++;
                PartnerTotalAbility postTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(this.partner);

                this.newPartnerAbilities = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(postTotalAbility);
                this.newBattlePower = postTotalAbility.battlePower;

                // The requirement is looked up with the rank just reached: going from 3 to 4
                // deducts GetPartnerReqClipAmount(4), the same amount checked before sending.
                int reqPartnerClipAmount = TeldatiaModuleManager.dataModule.partnerService.GetPartnerReqClipAmount(this.partner.starRank);
                TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(myPack.id, reqPartnerClipAmount);

				// Marking the star collection ability as not synced lets the home button check the
				// star collection again.
				TeldatiaModuleManager.dataModule.partnerService.IsSyncStarCollectionAbility = false;

                // Each new rank from 2 to 7 has its own sound effect; any other rank plays none.
                switch (this.partner.starRank)
                {
                    case 2:
                        TeldatiaModuleManager.audioMoule.PlaySE("se_kacha_02");
                        break;
                    case 3:
                        TeldatiaModuleManager.audioMoule.PlaySE("se_kacha_03");
                        break;
                    case 4:
                        TeldatiaModuleManager.audioMoule.PlaySE("se_partner_starup_04");
                        break;
                    case 5:
                        TeldatiaModuleManager.audioMoule.PlaySE("se_partner_starup_05");
                        break;
                    case 6:
                        TeldatiaModuleManager.audioMoule.PlaySE("se_partner_starup_06");
                        break;
                    case 7:
                        TeldatiaModuleManager.audioMoule.PlaySE("se_partner_starup_07");
                        break;
                }

                // Slices and hints are refreshed before the animation, so the counts are already
                // right when the buttons come back on.
                this.UpdatePartnerClip();
                this.UpdateTalentRemindObject();
                this.PlayStarAnimation();

                break;
            case -100301:
            case -100302:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                break;
        }
    }

    /// <summary>
    /// 返回按鈕被點下
    /// </summary>
    void OnBackButtonClickedToDo()
    {
		// On the information page, back closes this screen and returns to the partner list. From
		// the equipment selection list it closes only that window and marks equip as current
		// without reopening it; from any other screen it returns to information.
		if (this.currentFunction == PartnerFunctionEnum.information)
		{        
			this.SwitchPartnerFunction(PartnerFunctionEnum.initial);

			this.ClosePartnerInformationUI();

		    this.partnerSystem.OpenPartnerListUI();
			AbilityUpgradeAnimationController.Inst.Close();
		}
        else if (this.currentFunction == PartnerFunctionEnum.equipList)
        {
            if (this.partnerEquipSystem != null)
            {
                this.partnerEquipSystem.CloseSeleceEquipWindow();
                this.currentFunction = PartnerFunctionEnum.equip;
            }
        }
        else
        {
            this.SwitchPartnerFunction(PartnerFunctionEnum.information);
        }        
    }

    /// <summary>
    /// 首頁按鈕被點下
    /// </summary>
    void OnHomeButtonClickedToDo()
    {
		// The partner is queued for sync whether or not anything changed, unlike
		// ClosePartnerInformationUI, before all queued IDs are sent.
		if (this.partner != null)
		{
			TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(this.partner.id);
		}

        if (this.treasureSystem != null)
        {
            this.treasureSystem.CloseTreasureSystem();
        }
        AbilityUpgradeAnimationController.Inst.Destory();

        TeldatiaModuleManager.playerPrefsModule.SetBool("PartnerSystemShowPartnerType", this.isShowL2D, true);

		// When a new star collection level is reached and not yet synced, every partner is queued,
		// because the collection ability changes all of them.
		if (TeldatiaModuleManager.dataModule.partnerService.IsAchieveNextStarCollection() && !TeldatiaModuleManager.dataModule.partnerService.IsSyncStarCollectionAbility)
		{
			TeldatiaModuleManager.dataModule.partnerService.IsSyncStarCollectionAbility = true;
			foreach (Packet.Partner partner in TeldatiaModuleManager.dataModule.partnerService.partners)
            {
                TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(partner.id);
            }
        }

		TeldatiaModuleManager.dataModule.partnerService.SendPartnerSyncPacket();
				
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
    }

    /// <summary>
    /// Live2D 表情切換按鈕被按下
    /// </summary>
    public void OnLive2DExpressionButtonClickedToDo()
    {
        if(this.partnerL2D == null)
        {
            return;
        }

        int randomNumber = UnityEngine.Random.Range(0, 10);
        // Shows a random expression and restarts the countdown by name, so repeated presses
        // restart the 3 second wait.
        this.partnerL2D.RandomShowLive2DExpression(partnerData);
        this.StopCoroutine("L2DWaitToDefaultExpression");
        this.StartCoroutine("L2DWaitToDefaultExpression");
    }

    /// <summary>
    /// Live2D 表情切換按鈕的倒數計時
    /// </summary>
    /// <returns></returns>
    IEnumerator L2DWaitToDefaultExpression()
    {
        if (this.partnerL2D == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(3);

        // The Live2D object may be destroyed or hidden during the wait, so the reset happens only
        // if it is still active.
        if(this.partnerL2D != null && this.partnerL2D.isActiveAndEnabled)
        {
            this.partnerL2D.ShowLive2DExpression(StoryEnum.Expression.Default);
        }
    }

    /// <summary>
    /// 夥伴資訊按鈕被點下
    /// </summary>
    void OnPartnerDetailButtonClickedToDo()
    {
        this.SwitchPartnerFunction(PartnerFunctionEnum.detail);
    }

    /// <summary>
    /// 夥伴強化按鈕被點下
    /// </summary>
    void OnPartnerStrengthenButtonClickedToDo()
    {
        this.SwitchPartnerFunction(PartnerFunctionEnum.levelUpgrade);
    }

    /// <summary>
    /// 觀星按鈕被點下
    /// </summary>
    public void OnTalentTreeClickedToDo()
    {
        // Hides the information chrome and stops swiping. It runs only once the talent tree is
        // ready, so on the first use the buttons stay visible until the prefab load completes.
        Action closeButtons_ = () => {
            this.titleBarObject.SetActive(false);
            this.buttonsParentObject.SetActive(false);
            this.baseInfoParentObject.SetActive(false);
            this.partnerDetailButton.gameObject.SetActive(false);
            this.partnerStrengthenButton.gameObject.SetActive(false);
            this.talentTreeButton.gameObject.SetActive(false);
            this.paracleteButton.gameObject.SetActive(false);
            this.switch3D_L2DButton.gameObject.SetActive(false);
            this.live2DExpressionButton.isEnabled = false;
            this.rotatePartnerModelButton.isEnabled = false;
            this.swipeHint.SetActive(false);

            //關閉滑動角色功能
            this.ReleaseGesture();
        };

        //寶具系統的模型需求量高，避免互相產生資源鎖定問題，所以進入子系統時先關閉父系統的角色模型
        this.SwitchPartnerFunction(PartnerFunctionEnum.initial);

        // The talent tree prefab is loaded once and kept; later presses reuse the existing
        // instance.
        if (this.talentTreeSystem == null)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            this.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("TalentTreeSystem", (go_) => {
                if (go_ == null)
                {
                    LoadingAnimation.Close();
                    return;
                }

                GameObject UIObject = CreateUtils.CreateByPrefab(go_, this.transform, Vector3.zero);
                this.talentTreeSystem = UIObject.GetComponent<TalentTreeSystem>();

                //關閉按鈕
                closeButtons_();

                this.talentTreeSystem.OpenTalentTreeSystem(partner, this);

                // Records the talent tree page and partner ID as the current view parameters.
                ViewManager.ChangeCurrentChildIdAndParameter(string.Empty, new List<long> { partner.id, (long)PartnerSystem.PageTag.TalentTree });

                LoadingAnimation.Close();
            }));
        }
        else
        {
            //關閉按鈕
            closeButtons_();

            this.talentTreeSystem.OpenTalentTreeSystem(partner, this);

            ViewManager.ChangeCurrentChildIdAndParameter(string.Empty, new List<long> { partner.id, (long)PartnerSystem.PageTag.TalentTree });
        }        
    }

    /// <summary>
    /// 開啟 3D 模型的旋轉按鈕及 Live2D 的表情按鈕
    /// </summary>
    void OpenL2DExpressionAndRotate3DModelButton()
    {
        // Turns back on the two buttons that OnTalentTreeClickedToDo disables when the talent tree
        // opens.
        this.live2DExpressionButton.isEnabled = true;
        this.rotatePartnerModelButton.isEnabled = true;
    }

    /// <summary>
    /// 切換上一名角色按鈕被按下
    /// </summary>
    void OnSwitchPrevPartnerButtonClickedToDo()
    {
        // Ignored while the model or Live2D is still loading, so a switch cannot start on top of
        // an unfinished load.
        if (this.isPartnerModelCreating || this.isPartnerL2DCreating)
        {
            return;
        }

        this.SwitchPartner(false);
    }

    /// <summary>
    /// 切換下一名角色按鈕被按下
    /// </summary>
    void OnSwitchNextPartnerButtonClickedToDo()
    {
        if (this.isPartnerModelCreating || this.isPartnerL2DCreating)
        {
            return;
        }

        this.SwitchPartner(true);
    }

    /// <summary>
    /// 裝備按鈕被點下
    /// </summary>
    void OnEquipButtonClickedToDo()
    {
        this.SwitchPartnerFunction(PartnerFunctionEnum.equip);
    }

    /// <summary>
    /// 寶具按鈕被點下
    /// </summary>
    void OnTreasureButtonClickedToDo()
    {
        this.SwitchPartnerFunction(PartnerFunctionEnum.treasure);
    }

    /// <summary>
    /// 聖靈體系統被點下
    /// </summary>
    void OnParacleteButtonClickedToDo()
    {
        // Shows only a confirmation message; the button is kept disabled in every state this class
        // sets.
        MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm, string.Empty, "聖靈體系統建置中");
    }

    /// <summary>
    /// 開啟羈絆等級視窗
    /// </summary>
    void OnOpenPartnerBondingInfoWindowButtonClickedToDo()
    {
        // Closes any loading animation still showing before the bonding window opens.
        LoadingAnimation.Close();
        // On close, the window calls back to refresh the bonding hint and battle power, since
        // raising the bonding level can change both.
        Action bondingInfoWindowClose_ = () => {
            this.UpdateBondingRemindobject();
            this.UpdateBattlePower();
        };

        this.bondingInfoWindow.OpenPartnerBondingInfoWindow(partner, bondingInfoWindowClose_);
        ViewManager.ChangeCurrentParameter(new List<long>() { partner.id, (long)PartnerSystem.PageTag.Bonding });
    }
}
