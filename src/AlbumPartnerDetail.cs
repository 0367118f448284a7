/*
 * Shows one partner's album page: a Live2D figure or, failing that, a CG; a hidden 3D model that
 * can be toggled in and rotated by dragging; unlocked detail entries with new tags; the partner's
 * treasure; and an introduction. Initialize takes the character from AlbumView, waits for
 * SyncCharacterDetailData, then calls InitPage, which starts the asset loads and fills the cells.
 * Display objects load through callbacks, and each loader destroys its earlier object first.
 * isShowL2D, flipped by the switch button, decides whether the 2D view or the model is shown.
 */
using UnityEngine;
using System.Collections;
using Packet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Linq;
using System.Collections.Generic;

public class AlbumPartnerDetail : AlbumPanel
{
	#region Widgets
	public UIButton switch3D_L2DButton;

	private StoryCharLive2D       partnerL2D;
	public UISprite               live2DParent;			// 立Ｗ模型的父物件，UIRoot底下的UISprite，用來控制開啟/關閉S
	public GameObject             partnerCGParent;		// 角色模型的父物件，UIRoot底下，用來控制開啟/關閉
	private GameObject            partnerCGObject;		// Instantiate出來的角色模型

	public UIButton            	  live2DExpressionButton;	// [L2D] 表情切換按鈕

	public Transform              partnerModelParent;	// [Model] 模型的Parent
	private GameObject            partnerModel;			// [Model] Instantiate出的模型
	
	private bool                  isPartnerModelRotating;
	private float                 baseRotateXPos;
	public UIButton             rotatePartnerModelButton;

	public UIGrid		grid;

	public GameObject treasure;
	public GameObject introduction;

	public GameObject	storyEmpty;
	public UILabel	    storyNameText;
	#endregion

	/// <summary>
	/// True while the 2D view is shown; it starts true and is set true again whenever a Live2D
	/// loads.
	/// </summary>
	private bool isShowL2D = true;
	private string switchTo3DSpriteName_Normal     = "BtnChange3D";
	private string switchTo2DSpriteName_Normal     = "BtnChangeCG";

	private CharacterData characterData;

	public override IEnumerator Initialize()
	{
		albumService = TeldatiaModuleManager.dataModule.albumService;
		characterData = AlbumView.Inst.characterDetail;

		yield return StartCoroutine(albumService.SyncCharacterDetailData (characterData.partner.id));

		// The page is filled only once the detail flags exist after syncing.
		if(characterData.hasDetailData != null)
		{
			InitPage ();
		}
	}

	private void InitPage ()
	{
		LoadAndOpenLive2D(characterData.partner);
		LoadAndOpenModel(characterData.partner);

		// ClearData resets every cell to the placeholder text before InitDetailList writes only
		// the unlocked entries.
		ClearData ();
		InitDetailList ();

		AlbumCharacterTreasure_ListCell celluiTreasureData = treasure.GetComponent<AlbumCharacterTreasure_ListCell> ();
		TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataByPartnerID (characterData.partner.id);

		// Without treasure data, the locked part is shown. With data but no matching entry in
		// treasureService.Treasures, the open part shows no icon and a no-treasure text.
		if (treasureData == null) 
		{
			celluiTreasureData.open.SetActive (false);
			celluiTreasureData.close.SetActive (true);
		} else 
		{
			celluiTreasureData.open.SetActive (true);
			celluiTreasureData.close.SetActive (false);
			celluiTreasureData.open_titleText.text = treasureData.name;

			// 取得寶物的 idle 資料
			Packet.Treasure itemInfo = TeldatiaModuleManager.dataModule.treasureService.Treasures
				.FirstOrDefault(x => x.detail.id == treasureData.id);

			if (itemInfo != null) 
			{
				// The icon texture loads asynchronously on ViewManager's coroutine, so the
				// description appears before the icon.
				ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.assetModule.LoadAsset<Texture2D> (treasureData.spriteName, delegate(Texture2D tex_) 
					{
						celluiTreasureData.open_icon.mainTexture = tex_;
					}));

				celluiTreasureData.open_text.text = treasureData.sliceItem.packDescription;
			}else
			{
				celluiTreasureData.open_icon.mainTexture = null;
				celluiTreasureData.open_text.text = TeldatiaModuleManager.dataModule.GetGameText ("ALBUM_NO_HAVE_TREASURE");
			}
		}


		AlbumCharacterIntroduction_ListCell celluiIntroduction = introduction.GetComponent<AlbumCharacterIntroduction_ListCell> ();
		celluiIntroduction.introduction.text = characterData.partner.intro;
	}

	private void InitDetailList ()
	{
		int playerId = TeldatiaModuleManager.dataModule.playerService.playerId;
		// The key ties the stored flags to player and partner; for example, player 12 and partner
		// 305 give "12_305_Album".
		string key = playerId.ToString() + "_" + characterData.partner.id.ToString() + "_Album";

		int[] newDetailFlags = PartnerHasNewDetail (key);

		List<Transform> cellList = grid.GetChildList();

		JObject o = JsonConvert.DeserializeObject<JObject>(characterData.partner.infoDetail);

		int index = 0;

		// JSON properties are matched to cells by order. Property i fills cell i only when that
		// cell exists and hasDetailData[i] is 1, and index advances for every property either way.
		foreach (KeyValuePair<string, JToken> token in o) 
		{
			if (index < cellList.Count && characterData.hasDetailData [index] == 1) 
			{
				AlbumCharacterData_ListCell ciCelldata = null;

				ciCelldata = cellList [index].GetComponent<AlbumCharacterData_ListCell> ();
				ciCelldata.newTag.SetActive((newDetailFlags[index] == 1));
				ciCelldata.titleText.text = token.Key;
				ciCelldata.text.text = token.Value.ToString();
			}
			index ++;
		}
		grid.Reposition();
		// Saving the current flags afterwards means entries tagged new now are not tagged again on
		// the next visit.
		TeldatiaModuleManager.playerPrefsModule.SetIntArray(key, true, characterData.hasDetailData);
	}

	private void ClearData ()
	{
		List<Transform> cellList = grid.GetChildList();

		foreach(Transform t in cellList)
		{
			AlbumCharacterData_ListCell ciCelldata = t.GetComponent<AlbumCharacterData_ListCell>();
			ciCelldata.newTag.SetActive(false);
			// 夥伴尚未解開
			ciCelldata.titleText.text = TeldatiaModuleManager.dataModule.GetGameText("ALBUM_HERO_TEXT");
			ciCelldata.text.text = TeldatiaModuleManager.dataModule.GetGameText("ALBUM_HERO_TEXT");
		}

		// The switch button is reset to the 3D-switch sprite, the one used while the 2D view is
		// shown.
		switch3D_L2DButton.normalSprite = switchTo3DSpriteName_Normal;
		switch3D_L2DButton.hoverSprite = switchTo3DSpriteName_Normal;
		switch3D_L2DButton.pressedSprite = switchTo3DSpriteName_Normal;
		switch3D_L2DButton.disabledSprite = switchTo3DSpriteName_Normal;
	}

	private int[] PartnerHasNewDetail(string key)
    {
		List < int >	unlock=new	List<int>();
		int[]	table = TeldatiaModuleManager.playerPrefsModule.GetIntArray(key, 0, 0, true);
		// With no stored flags, every unlocked entry counts as new, so hasDetailData itself is
		// returned. Otherwise an entry is new when it is unlocked now but not stored as 1; for
		// example, current [1,1,0] against stored [1,0,0] gives [0,1,0].
		if(table.Length==0)
		{
			return	characterData.hasDetailData;
		}
		for(int	i=0;i<characterData.hasDetailData.Length;++i)
		{
			if(characterData.hasDetailData[i] == 1 && table[i] != 1)
			{
				unlock.Add(1);
			}
			else
			{
				unlock.Add(0);
			}
		}
		return unlock.ToArray();
    }

    /// <summary>
    /// 開啟角色的 Live2D (利用 partnerData.live2dAssetId)
    /// </summary>
	private void LoadAndOpenLive2D (PartnerData partnerData)
    {
        // 防止之前的模型還存在，需先將之初始化(若不初始化，載入可能會發生問題!!!)
		if (this.partnerL2D != null) 
		{
			// Both the Live2D and the CG are cleared, since either may have been shown for the
			// previous partner.
			this.partnerL2D.Close();
			GameObject.DestroyImmediate(this.partnerL2D.gameObject);
			this.partnerL2D = null;
		}

        if (this.partnerCGObject != null)
        {
            GameObject.DestroyImmediate(this.partnerCGObject.gameObject);
            this.partnerCGObject = null;
        }

        // An asset id of "-1" skips Live2D and loads the CG instead.
        if (partnerData.live2dAssetId == "-1")
        {
            LoadAndOpenCG(partnerData);
			return;
		}

		StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.live2dAssetId, delegate(GameObject prefab) 
                {
                    // 沒有此 Live2D 這時候就該轉靜態圖
                    if(prefab == null)
                    {
                        LoadAndOpenCG(partnerData);
			            return;
                    }

                    // The instance is created under live2DParent. If creation fails, the CG is
                    // loaded instead, just as for a missing prefab.
                    this.partnerL2D = CreateUtils.CreateByPrefab<StoryCharLive2D>(prefab, this.live2DParent.transform, true);
                    if(this.partnerL2D == null) 
			        {
                        LoadAndOpenCG(partnerData);
				        return;
			        }

                    live2DParent.gameObject.SetActive(true);
			        // It renders with the CameraBack camera and starts on the default expression.
			        // isShowL2D and the expression button are set here because the load finishes
			        // after LoadAndOpenLive2D returns.
			        this.partnerL2D.ShowLive2D(CameraBack.Inst.GetComponent<Camera>());
			        this.partnerL2D.ShowLive2DExpression(StoryEnum.Expression.Default);
                    isShowL2D = true;
                    live2DExpressionButton.gameObject.SetActive(true);
                }));
    }

	/// <summary>
	/// 開啟角色的 CG (利用 partnerData.cg)
	/// </summary>
	private void LoadAndOpenCG(PartnerData partnerData)
	{
		// 防止之前的模型還存在，需先將之初始化(若不初始化，載入可能會發生問題!!!)
		if (this.partnerCGObject != null)
		{
			GameObject.DestroyImmediate(this.partnerCGObject.gameObject);
			this.partnerCGObject = null;
		}
		
		if (this.partnerL2D != null) 
		{
			this.partnerL2D.Close();
			GameObject.DestroyImmediate(this.partnerL2D.gameObject);
			this.partnerL2D = null;
		}

        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.cg, delegate(GameObject prefab) 
                {
                    // A missing CG only logs a warning, leaving no 2D figure on the page.
                    if(prefab == null)
			        {
                        TeldatiaDebug.LogWarning("StoryCharManager.Preload()：欲產生的角色『" + partnerData.cg + "』的資源「" + partnerData.cg + "」不在專案內，請找 UI 視覺 Mira 協助處理！");
				        return;
			        }

                    this.partnerCGObject = GameObject.Instantiate(prefab);
			        this.partnerCGObject.transform.parent = this.partnerCGParent.transform;
			        this.partnerCGObject.transform.localPosition = Vector3.zero;
			        this.partnerCGObject.transform.localScale = new Vector3(1, 1, 1);

			        this.partnerCGParent.gameObject.SetActive(true);
                }));
	}

    /// <summary>
    /// 開啟角色的 Model (利用 partnerData.model)
    /// </summary>
    private void LoadAndOpenModel(PartnerData partnerData)
    {
        // 防止之前的模型還存在，需先將之初始化(若不初始化，載入可能會發生問題!!!)
        if (this.partnerModel != null)
        {
            GameObject.DestroyImmediate(this.partnerModel.gameObject);
            this.partnerModel = null;
        }

        if (this.partnerModel == null)
        {
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.model, delegate (GameObject prefab)
            {
                if (prefab == null)
                {
                    Debug.Log("prefab Null");
                    return;
                }

                this.partnerModel = CreateUtils.CreateByPrefab(prefab, this.partnerModelParent, true);
                if (this.partnerModel == null)
                {
                    Debug.Log("partnerModel Null");
                    return;
                }
                // The model is created inactive and scaled by 100; it appears only when the switch
                // button turns the 3D view on.
                partnerModel.SetActive(false);
                this.partnerModel.transform.localPosition = Vector3.zero;
                this.partnerModel.transform.localScale = Vector3.one * 100;
            }));
        }
        // The press handler is assigned, not added, so repeated calls leave one handler on the
        // rotate button.
        UIEventListener.Get(this.rotatePartnerModelButton.gameObject).onPress = onPress_RotatePartnerModel;
    }

    #region Serialize
    /// <summary>
    /// No page state is saved; Initialize rebuilds the page from AlbumView's characterDetail.
    /// </summary>
    public override string Serialize()
    {
        StringBuilder stringBuilder = new StringBuilder();
        return stringBuilder.ToString();
    }

    public override void Deserialize(string s)
    {

    }
    #endregion

    #region OnClick
    public void OnClick_Switch3DAndL2DButton()
    {
        // The 2D parents and expression button follow isShowL2D, while the model and rotate button
        // take the opposite state. The null checks allow either 2D parent to be absent.
        this.isShowL2D = !this.isShowL2D;

        if (this.live2DParent != null) 
		{
            this.live2DParent.gameObject.SetActive(this.isShowL2D);
		}

		if (this.partnerCGParent != null) 
		{
            this.partnerCGParent.gameObject.SetActive(this.isShowL2D);
        }

        this.live2DExpressionButton.gameObject.SetActive(this.isShowL2D);

        if (this.partnerModel != null)
        {
            this.partnerModel.SetActive(!this.isShowL2D);
        }
        this.rotatePartnerModelButton.gameObject.SetActive(!this.isShowL2D);

		// The button shows the sprite for the view it switches to: the 3D one while 2D is shown,
		// and the CG one while the model is shown. Going back to 2D also resets the Live2D
		// expression.
		if (this.isShowL2D) 
		{
			this.switch3D_L2DButton.normalSprite = this.switchTo3DSpriteName_Normal;
			this.switch3D_L2DButton.hoverSprite = this.switchTo3DSpriteName_Normal;
			this.switch3D_L2DButton.pressedSprite = this.switchTo3DSpriteName_Normal;
			this.switch3D_L2DButton.disabledSprite = this.switchTo3DSpriteName_Normal;

			if (this.partnerL2D != null) 
			{
				this.partnerL2D.ShowLive2DExpression (StoryEnum.Expression.Default);
			}
		} else 
		{
			this.switch3D_L2DButton.normalSprite = this.switchTo2DSpriteName_Normal;
			this.switch3D_L2DButton.hoverSprite = this.switchTo2DSpriteName_Normal;
			this.switch3D_L2DButton.pressedSprite = this.switchTo2DSpriteName_Normal;
			this.switch3D_L2DButton.disabledSprite = this.switchTo2DSpriteName_Normal;
		}
	}

    /// <summary>
    /// Live2D 隨機換表情 + L2DWaitToDefaultExpression() 等待數秒後再換回預設表情
    /// </summary>
    public void OnClick_Live2DExpression()
    {
        if (this.partnerL2D == null)
        {
            Debug.Log("L2D null");
            return;
        }

        this.partnerL2D.RandomShowLive2DExpression(this.characterData.partner);

        // The timer is started by name so StopCoroutine can cancel a pending reset; each click
        // therefore restarts the three-second wait.
        this.StopCoroutine("L2DWaitToDefaultExpression");
        this.StartCoroutine("L2DWaitToDefaultExpression");
    }

    /// <summary>
    /// 概念：L2D 表情換回原本的模樣
    /// </summary>
    IEnumerator L2DWaitToDefaultExpression()
    {
        if (this.partnerL2D == null)
        {
            Debug.Log("L2D null");
            yield break;
        }

        yield return new WaitForSeconds(3);

        // The figure may have been destroyed or hidden during the wait, so it is checked again.
        if (this.partnerL2D != null && this.partnerL2D.isActiveAndEnabled)
        {
            this.partnerL2D.ShowLive2DExpression(StoryEnum.Expression.Default);
        }
    }

    /// <summary>
    /// 旋轉 Model
    /// </summary>
    /// <param name="obj_"></param>
    /// <param name="bPressed"></param>
    public void onPress_RotatePartnerModel(GameObject obj_, bool bPressed)
    {
        if(this.partnerModel == null)
        {
            return;
        }

        // Pressing records the pointer x and starts CheckPartnerRotate. Releasing clears the flag,
        // which ends its loop, and stops it by name.
        this.isPartnerModelRotating = bPressed;

        if(bPressed)
        {
            this.baseRotateXPos = Input.mousePosition.x;
            this.StartCoroutine("CheckPartnerRotate");
        }
        else
        {
            this.baseRotateXPos = 0;
            this.StopCoroutine("CheckPartnerRotate");
        }
    }

    /// <summary>
    /// 概念：Model 旋轉
    /// </summary>
    IEnumerator CheckPartnerRotate()
    {
        // The starting angles are read once, so each step sets an absolute angle from the press
        // point rather than adding to the last step.
        Vector3 partnerPos_ = this.partnerModel.transform.localEulerAngles;

        while(this.isPartnerModelRotating)
        {
            // 利用滑鼠計算要旋轉的變量
            float delta_ = (Input.mousePosition.x - this.baseRotateXPos)/2;

            // 變動量還沒有大到觸發，先讓他等一下
            if(Mathf.Abs(delta_) < 1)
            {
                // Movements under two pixels (delta below 1) are ignored, and the check repeats
                // every 0.02 seconds.
                yield return new WaitForSeconds(0.02f);
                continue;
            }

            // For example, pressing at x 100 and dragging to 160 gives a delta of 30, so y becomes
            // the starting y minus 30; dragging right lowers y.
            this.partnerModel.transform.localEulerAngles = new Vector3(partnerPos_.x, partnerPos_.y - delta_, partnerPos_.z);
            yield return new WaitForSeconds(0.02f);
        }
    }
    #endregion
}
