/*
 * Runs in-app purchases for the game: it picks a platform store SDK, keeps the product catalog in
 * sync with the game server, and carries each purchase from the store to server-side receipt
 * checking and reward handling. GetVersion asks the server for the catalog version. It then
 * requests the basic player info and either replays the product list cached in player prefs or
 * fetches a new one. Each of those two responses bumps updateState, and only the second one hands
 * the items to the SDK and finally answers GetVersionCallback. A purchase stores buyProduct,
 * productForPackageID and BuyCallback, and the SDK result handlers read them back to pick the
 * package or cash path, so only one purchase is tracked at a time. Subscribers added through
 * CashInfoBcRefreshData get a result code whenever VIP data, the version or an activity window
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

public class IapSdkModule : TeldatiaModule, IIapSdkModule
{
	#region 實作 IAdsSdkInterface

	public const string CannotPaymentErrorMsg = "CannotPayment";
	/// <summary>
	/// Error code passed to GetVersionCallback when the SDK cannot load the product list, so
	/// callers can tell a store failure apart from a server error code.
	/// </summary>
	public const int CannotPaymentErrorCode = -99999;

	#endregion

	#region SDK

	const string gameInfo_gameId_key = "GameId";
	const string gameInfo_gameId = "eoa";                  //遊戲/叢集 ID
	const string gameInfo_serverId_key = "ServerId";       //當前所處的Server Id
	const string gameInfo_platform_key = "PlatformId";     //遊戲平台ID Android or IOS
	const string gameInfo_playerId_key = "PlayerId";       //遊戲角色ID
	const string gameInfo_packageId_key = "PackageId";     //組合機制Package項目
	const string gameInfo_productId_key = "ProductId";

	#endregion

	#region public變數

	public bool IsDoubleActionTime; //目前的優惠活動是否為活動2倍優惠

	#endregion

	/// <summary>
	/// Nonzero while a package purchase is running. BuyOneProductForPackageSystem sets it and the
	/// ordinary BuyOneProduct(int) resets it to 0. IsPackagSystemProduct and CreateGamePayInfo
	/// branch on it.
	/// </summary>
	public int productForPackageID { get; private set; }

	/// <summary>
	/// Set only by CreateGamePayInfo; OnBuyOneProductFailWithoutServer sends it back as the failure
	/// token.
	/// </summary>
	public string GamePayInfo{    // 用於傳給 SDK 做驗證用
		get; private set;
	}

	#region Loadingp新年限定活動做版:必須紀錄可以雙倍的舊檢查

	/// <summary>
	/// True when the basic info response carries a nonzero firstTimeTopUpState.
	/// </summary>
	public bool IsFirstTimeTopUpState	{	get;	set;	} //是否為第一次儲值判斷

	
	/// <summary>
	/// While true, GetBonusAmount gives every normal item a bonus equal to its base amount,
	/// doubling the total.
	/// </summary>
	public bool IsFirstActionTime //是否第一次活動(是否可以拿到活動2倍值)
	{	get;	set;	}
	/// <summary>
	/// Copied from IsFirstActionTime on every successful basic info response.
	/// </summary>
	public bool IsCheckFirstActionTime //是否第一次進入此版面(用來處理是否曾經有過在此版面的購買行為)
	{	get;	set;	}

	#endregion


	private IIapSdkInterface sdkInterface;

	/// <summary>
	/// Stays -1 until read from the IapVersionKey pref. GetVersion compares it with the server
	/// version and saves any new value.
	/// </summary>
	public int Version = -1;
	public bool IsItemListReady { get; private set; }

	/// <summary>
	/// Raw items rebuilt from each product list response. OnBuyProductServerRes removes one-time
	/// items after purchase. Callers normally read the filtered SellItemList instead.
	/// </summary>
	public List<sellItemDetail> sellItemList = new List<sellItemDetail>();

	/// <summary>
	/// Activity windows built from the last product list. sellItemDetail.IsActionTime searches them
	/// for the one that contains the current time.
	/// </summary>
	public List<sellItemDetail.ActionTimeInfo> actionTimeInfoList = new List<sellItemDetail.ActionTimeInfo>();

	/// <summary>
	/// Filtered view built fresh on each access: items must match a server product by platform id,
	/// and normal_count items already owned are dropped. Example: a normal_count item with goodId 7
	/// disappears once alreadyHaved holds goodId 7.
	/// </summary>
	public List<sellItemDetail> SellItemList {
		get {
			var probablyActionList = sellItemList.Where(x => ServerProductList.FirstOrDefault(y => y.productId == x.Platrome_Product_Id) != null).ToList(); //因為有些商品平台上可能未上架此商品,要在此判斷

			return probablyActionList.Where(x => !(x.itemType == sellItemDetail.enumItemType.normal_count && alreadyHaved.FirstOrDefault(y => y.goodId == x.product_Id) != null)).ToList();
		}
	
	}

	/// <summary>
	/// Chooses which coin products to offer when needECoin is required, looking only at normal and
	/// normal_count items. If the remembered last-bought product covers the need, only it is
	/// returned. Otherwise every product covering the need is returned, cheapest first. If none
	/// does, all are returned, dearest first. Example: need 300 with A (100 coins), B (550) and C
	/// (1200) gives [B, C]; need 2000 gives [C, B, A].
	/// </summary>
	public List<sellItemDetail> GoodECoinList(int needECoin)
	{
		// Id of the remembered last purchase, 0 when the pref is absent.
		var buyProductId = TeldatiaModuleManager.playerPrefsModule.GetInt("BuyProductId" , 0 , true);
		var activityList = SellItemList.Where(x => x.itemType == sellItemDetail.enumItemType.normal || x.itemType == sellItemDetail.enumItemType.normal_count).ToList();
		
		var buyProduct = activityList.FirstOrDefault(x => x.product_Id == buyProductId);

		var totalECoin = 0;
		if (buyProduct != null)
		{
			// Total coins means the base amount plus GetBonusAmount, so first-buy or activity
			// doubling counts toward covering the need.
			totalECoin = buyProduct.changeAmount + buyProduct.GetBonusAmount(buyProduct.itemType);
		}

		if (buyProduct != null && totalECoin >= needECoin)
		{
			return activityList.Where(x => x.product_Id == buyProductId).ToList();
		}
		
		var probablyActionList = activityList.Where(x => x.changeAmount + x.GetBonusAmount(x.itemType) >= needECoin).ToList();

		if (probablyActionList.Count <= 0)
		{
			return activityList.OrderByDescending(x => x.costAmount).ToList();
		}
		return probablyActionList.OrderBy(x => x.costAmount).ToList();
	}

	/// <summary>
	/// Returns a new list, so callers cannot change TalkList through it.
	/// </summary>
	public List<string> catTalkList { get { return TalkList.ToList(); } }

	/// <summary>
	/// Unregisters the packet handlers and releases the SDK through Remove.
	/// </summary>
	public void OnDestroy ()
	{
		Remove ();
	}

	/// <summary>
	/// Banner values are replaced on each successful basic info response.
	/// </summary>
	public string bigBanner{get;private set;}
	
	public string smallBanner{get;private set;}

	#region private變數

	/// <summary>
	/// Lines spoken by the cat commander, cleared and refilled from catMessage on each basic info
	/// success.
	/// </summary>
	public List<string> TalkList = new List<string>(); //喵喵指揮官說的話

	/// <summary>
	/// Goods the player owns. The basic info response replaces the whole list, and
	/// OnCashGetTimeLeftPacketRes adds or updates card end times. SellItemList,
	/// sellItemDetail.timeLeft and GetLeftTime read it.
	/// </summary>
	public List<CashGoodsOwned> alreadyHaved = new List<CashGoodsOwned>();

	/// <summary>
	/// cashGoods from the last product list. It is saved under IapSellItemsFromServerKey so
	/// GetVersion can replay it when the version has not changed.
	/// </summary>
	private List<CashGoods> ServerProductList = new List<CashGoods>();

	/// <summary>
	/// Receipt from the last store success. It is sent with the purchase tracking event and then
	/// cleared.
	/// </summary>
	private string receiptId = string.Empty;

	#endregion

	#region Public介面

	/// <summary>
	/// The random-gem values below are filled by OnBuyProductServerRes for normal items only.
	/// </summary>
	public bool IsRandomPage		{	get; set;	}//是否為oppo的送寶石
	 
	public int getRandomAmount		{	get;set;	} //實際送出的寶石數
	
	public int getRandomPercent		{	get;set;	} //實際送出的%數
	
    #endregion

	#region private變數

	/// <summary>
	/// Raw activities from the last product list, saved under IapActionTimeInfoFromServer next to
	/// the product cache.
	/// </summary>
	List<CashGoodsActivity> ActionTimeList = new List<CashGoodsActivity>();
	#endregion

	/// <summary>
	/// Loads the cached catalog version, then picks the SDK wrapper. The iOS manager is used only
	/// on iPhone; the Android manager is used on Android and on every other platform, such as the
	/// editor. Initialization waits for the SDK's own coroutine, passing this module in.
	/// </summary>
	public override System.Collections.IEnumerator Initialize()
	{
	    IsItemListReady = false;
		Version = TeldatiaModuleManager.playerPrefsModule.GetInt("IapVersionKey", -1, true);

		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			sdkInterface = new IapIOSManager();
		}
		else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
		{
			sdkInterface = new IapAndroidManager();
		}
		else
		{
			sdkInterface = new IapAndroidManager();
		}

		yield return StartCoroutine(sdkInterface.Initialize(this));
	}
	
	#region Response From ServerBackend
	/// <summary>
	/// Server broadcast of VIP progress: updates the player's VIP level and exp, then notifies
	/// every subscriber with 0.
	/// </summary>
	public void OnCashInfoFromBackendToClientPacket(CashInfoFromBackendToClientPacket vipBc)
	{
	    TeldatiaModuleManager.dataModule.playerService.vipLevel = vipBc.vipLevel;
	    TeldatiaModuleManager.dataModule.playerService.vipExp = vipBc.nowPurchaseMoney;
	    
		DoFunc();
	}
	
	/// <summary>
	/// Server broadcast that the catalog changed. The loading animation opens only when subscribers
	/// exist, and GetVersion runs again with its final code forwarded to them.
	/// </summary>
	public void OnCashRefreshVerPacket(CashRefreshVerPacket verBc)
	{
	    if (doFunc != null)
	    {
	        LoadingAnimation.Open(LoadingAnimationType.NoMask);
	    }

		GetVersion((errorCode) =>{
			if (doFunc != null)	{
				doFunc (errorCode);
			}
		});
	}

	/// <summary>
	/// Multicast subscriber list that receives result codes; 0 means success.
	/// </summary>
	Action<int> doFunc = null;

	#region 給外部呼叫,讓外部可以取得更新錢包後的結果

	/// <summary>
	/// Adds with +=, so registering the same delegate twice makes it run twice per notification.
	/// </summary>
	public void CashInfoBcRefreshData(Action<int> _doFunc = null)
	{
		if (_doFunc != null)
		{
			doFunc += _doFunc;
		}
	}

	public void DoFunc()
	{
		if (doFunc != null)
		{
			doFunc (0);
		}
	}

	/// <summary>
	/// Any non-null argument clears every subscriber, not just the one passed in. A null argument
	/// changes nothing.
	/// </summary>
	public void DelDoFunc(Action<int> _doFunc = null)
	{
		if (_doFunc != null)
		{
			doFunc = null;
		}

	}

	#endregion

	#endregion

	/// <summary>
	/// Unregisters both broadcast handlers when the network module exists, then lets the SDK
	/// wrapper release itself.
	/// </summary>
	public override void Remove()
	{
		INetworkModule network = TeldatiaModuleManager.networkModule;
		if (network != null) {
			network.RemovePacketHandler<CashInfoFromBackendToClientPacket>();
			network.RemovePacketHandler<CashRefreshVerPacket>();
		}

		if (sdkInterface != null) {
			sdkInterface.Remove();
		}
	}

	/// <summary>
	/// Single-slot callback for a GetVersion cycle. Every final path calls it and then nulls it, so
	/// it fires at most once. A new GetVersion call replaces any pending one.
	/// </summary>
	Action<int> GetVersionCallback = null;

	/// <summary>
	/// Starts a sync cycle. If the version is new (it is saved) or refreshState is 1, the catalog
	/// is fetched again. Basic info is always requested. When no refetch is needed, the cached
	/// product list is pushed through OnGetProductListRes. Because updateState only counts
	/// responses, it does not matter whether basic info or the product list finishes first.
	/// </summary>
	public void GetVersion(Action<int> callback)
	{
		GetVersionCallback = callback;
		CashVerCheckPacket reqPacket = new CashVerCheckPacket();

		NetworkModule.SendPacketToServer<CashVerCheckPacketRes>(reqPacket, resPacket => {

			if (resPacket.errorCode == 0) { //取得該platform的version
				// Resets the counter so that exactly this cycle's two responses reach the
				// threshold of 2.
				updateState = 0;
				if (resPacket.version != Version) {
					NeedUpdate = true;
					Version = resPacket.version;
					TeldatiaModuleManager.playerPrefsModule.SetInt("IapVersionKey", Version, true);
				} else if(resPacket.refreshState == 1) {
					NeedUpdate = true;
				}

				CashGetBasicInfoPacket infoPacket = new CashGetBasicInfoPacket(){version = Version};
				NetworkModule.SendPacketToServer<CashGetBasicInfoPacketRes>(infoPacket, OnGetInfoPacketRes , true);

				if (!NeedUpdate) {
					// A missing or empty cache forces a server fetch even though the version
					// matches.
					var productList =  TeldatiaModuleManager.playerPrefsModule.GetObject<List<CashGoods>>("IapSellItemsFromServerKey");
					if (productList == null || productList.Count == 0) {
						NeedUpdate = true;
					}else {
					    // Wraps the cache in a response with errorCode 0, so cached data takes the
					    // same path as server data, including the timers and IsActionState.
					    var goodPacket = new CashGetGoodsListPacketRes ();
					    goodPacket.errorCode = 0;
					    goodPacket.cashGoods.AddRange(productList);
					    
					    var actionTimeList =  TeldatiaModuleManager.playerPrefsModule.GetObject<List<CashGoodsActivity>>("IapActionTimeInfoFromServer");
					    
					    if (actionTimeList != null)
					    {
					        goodPacket.cashGoodsActivity.AddRange(actionTimeList);
					    }
					    
						OnGetProductListRes (goodPacket);
					}
				}
			} else {
				// A version-check error ends the cycle at once with the server's code.
				if (GetVersionCallback != null) {
					GetVersionCallback (resPacket.errorCode);
				}
				GetVersionCallback = null;
			}
			if (NeedUpdate) {
				StartUpdate ();
			}
		} , true);
	}

	/// <summary>
	/// Set when the catalog must be refetched; cleared once both responses have arrived.
	/// </summary>
	bool NeedUpdate = false;
	/// <summary>
	/// Counts successful responses (basic info and product list) since GetVersion reset it.
	/// Reaching 2 triggers the SDK product query.
	/// </summary>
	int updateState = 0;

	/// <summary>
	/// Deletes the cached list before requesting a new one. If the fetch fails, the next GetVersion
	/// finds no cache and fetches again. The request carries the version and the SDK's OS type.
	/// </summary>
	void StartUpdate()
	{
		if(!NeedUpdate)return;

		updateState = 0;
		CashGetGoodsListPacket goodPacket = new CashGetGoodsListPacket (){ version = Version , osType = sdkInterface.OsType };
		TeldatiaModuleManager.playerPrefsModule.DeleteKey("IapSellItemsFromServerKey" , true);
	
		NetworkModule.SendPacketToServer<CashGetGoodsListPacketRes> (goodPacket, OnGetProductListRes , true);
	}

	/// <summary>
	/// On success, replaces talk lines, VIP values, first-buy flags (nonzero means true), banners
	/// and owned goods, then counts one step toward UpdateDataSuccess. Errors end the cycle through
	/// GetVersionCallback.
	/// </summary>
	private void OnGetInfoPacketRes(CashGetBasicInfoPacketRes resPacket)
	{
		if (resPacket.errorCode == 0) {
			alreadyHaved.Clear();
		    TalkList.Clear ();
			TalkList.AddRange (resPacket.catMessage);
			
			TeldatiaModuleManager.dataModule.playerService.vipLevel = resPacket.vipLevel;
			TeldatiaModuleManager.dataModule.playerService.vipExp = resPacket.nowPurchaseMoney;

			IsFirstActionTime = resPacket.firstTimeBuyState == 0 ? false : true;
			IsCheckFirstActionTime = IsFirstActionTime;

			IsFirstTimeTopUpState = resPacket.firstTimeTopUpState == 0 ? false : true;

			bigBanner = resPacket.bigBanner;

			smallBanner = resPacket.smallBanner;
			
			alreadyHaved.Clear();
			alreadyHaved.AddRange(resPacket.goodsOwned);
		   
			checkIsDefaultPage();
		    updateState++;
		    UpdateDataSuccess ();

		}else {
			if (GetVersionCallback != null) {
				GetVersionCallback (resPacket.errorCode);
			}
			GetVersionCallback = null;
		}
	}

	private void checkIsDefaultPage()
	{
	}

	/// <summary>
	/// On success, rebuilds the server product list, the activities, the sell items and the
	/// activity windows, all from the same packet. It then counts one step and rewrites the pref
	/// cache. This happens even when the packet came from that cache.
	/// </summary>
	private void OnGetProductListRes(CashGetGoodsListPacketRes resPacket)
	{
		if (resPacket.errorCode == 0) {
			ServerProductList.Clear ();
			ServerProductList.AddRange (resPacket.cashGoods);
			ActionTimeList.Clear();
			ActionTimeList.AddRange(resPacket.cashGoodsActivity);
			sellItemList.Clear ();
			foreach(var cashGood in resPacket.cashGoods) {
				var sellItem = new sellItemDetail(cashGood ,this);
				sellItemList.Add (sellItem);
			}

			actionTimeInfoList.Clear();
			foreach (var cashGoodsActivity in resPacket.cashGoodsActivity)
			{
				var actionTimeInfo = new sellItemDetail.ActionTimeInfo(cashGoodsActivity);
				actionTimeInfoList.Add(actionTimeInfo);
				// Each activity gets two counters, at its start and at its end. Their TimeUp calls
				// DoFunc, so subscribers refresh when the sale begins and ends.
				TeldatiaModuleManager.counterModule.AddCounter(new ActivityUpdateTimer(actionTimeInfo.ActionStartTime, this)); //活動開始閃爍
				TeldatiaModuleManager.counterModule.AddCounter(new ActivityUpdateTimer(actionTimeInfo.ActionEndTime	, this)); //活動結束閃爍
			}

			// IsActionTime does not depend on the item. The flag is therefore true when at least
			// one item is sellable and some activity window contains the current time.
			IsActionState = false;
			foreach (var sell in SellItemList)
			{
				if (sell.IsActionTime() != null)
				{
					IsActionState = true;
					break;
				}
			}

			updateState++;
			UpdateDataSuccess ();
			TeldatiaModuleManager.playerPrefsModule.SetObject("IapSellItemsFromServerKey", ServerProductList);
			TeldatiaModuleManager.playerPrefsModule.SetObject("IapActionTimeInfoFromServer", ActionTimeList);
		} else {
			if (GetVersionCallback != null) {
				GetVersionCallback (resPacket.errorCode);
			}
			GetVersionCallback = null;
		}

	}

	public bool IsActionState { get; set; }

	public bool IsOpenBigBanner { get; set; }

	/// <summary>
	/// Waits for both responses. Example: the product list arrives first and updateState becomes 1,
	/// so this returns; basic info then makes it 2, which clears NeedUpdate and queries the SDK.
	/// </summary>
	void UpdateDataSuccess()
	{
		if (updateState < 2)
			return;
		
		NeedUpdate = false;
		GetProductListThenInit ();
	}

	#region 打SDK建立iOSPuerchaseItem資料
	#region 打SDK建立iOSPuerchaseItem資料

	/// <summary>
	/// Hands every raw sell item to the SDK so it can load store data. Without an SDK wrapper, the
	/// result is reported through GetProductListResponce directly.
	/// </summary>
	void GetProductListThenInit()
	{
		if (sdkInterface != null) {
			sdkInterface.GetAllProductList (sellItemList.ToArray());
		} else {
			GetProductListResponce (true , "sdkInterface not found.");
		}
	}
	// 獲得產品列表回傳
	bool GetListSuccess = false;

	/// <summary>
	/// Ends the sync cycle: success answers GetVersionCallback with 0; failure logs the error and
	/// answers with CannotPaymentErrorCode. Both clear the callback.
	/// </summary>
	public void GetProductListResponce(bool success , string error)
	{
		if (success) {
			GetListSuccess = true;
			if (GetVersionCallback != null) {
				GetVersionCallback (0);
			}
			GetVersionCallback = null;
		} else {
			TeldatiaDebug.LogWarning ("Get Product List error " + error);
			if (GetVersionCallback != null) {
				GetVersionCallback (IapSdkModule.CannotPaymentErrorCode);
			}
			GetVersionCallback = null;
		}
	}
	#endregion
	#endregion

	#region 買東西
	/// <summary>
	/// Stores the callback before the SDK check, so later server responses deliver to it. With no
	/// SDK the purchase is not started and the callback is never called.
	/// </summary>
	private void BuyOneProduct(string id , Action<long> callback)
	{
		TeldatiaDebug.Log ("BuyOneProduct:" + id);
		BuyCallback = callback;
		if (sdkInterface == null)
			return;
		
		sdkInterface.BuyProduct (id);
	}

	////這是外部一般玩家消費時所使用的函式,不是後端平台人員使用的函式
	public void BuyOneProduct(int productId , Action<long> callback)
	{
		// Ordinary purchase entry point. It looks the goodId up in SellItemList, resets
		// productForPackageID to 0 so the result handlers take the cash path, and buys by platform
		// product id. An unknown id, or no SDK, does nothing and never calls back.
		if (sdkInterface == null)
			return;
		
		buyProduct = SellItemList.FirstOrDefault (x => x.product_Id == productId);
		if (buyProduct != null)
		{
			productForPackageID = 0;
			BuyOneProduct (buyProduct.Platrome_Product_Id , callback);
		}
	}

	/// <summary>
	/// Store success. The receipt is kept for tracking. A package purchase sends a level-up packet
	/// with the receipt, the billing JSON and the kit level, then tracks and forwards the response
	/// to the package service. A cash purchase sends CashBuyPacket, and its response is tracked and
	/// handled by OnBuyProductServerRes.
	/// </summary>
	public void OnBuyOneProductSuccess( string base64Code , string billingJson )
	{
		receiptId = base64Code;
		var isPackageSystemProduct = IsPackagSystemProduct();
		if (isPackageSystemProduct) {
			// The kit id must exist in SelectiveKitLevelData; otherwise .level is read on null and
			// throws.
			var lv = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().FirstOrDefault (x => x.id == productForPackageID).level;
			PackageBuyLvUpPacket packageLvUpPacket = new PackageBuyLvUpPacket(){
				id = productForPackageID,
				system = sdkInterface.OsType,
				confirmTransactions = base64Code,	//憑證回歸
				billingData = billingJson,	//Json格式的交易完成後台憑證
				lv = lv,
			};

			NetworkModule.SendPacketToServer<PackageBuyLvUpPacketRes>(packageLvUpPacket, delegate(PackageBuyLvUpPacketRes resPacket) {
			    var selectiveKitLevelData = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().FirstOrDefault (x => x.id == productForPackageID); 
			    
				if (selectiveKitLevelData != null)
				{
				    if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
				    {
				        TrackingSdkManager.Inst.TrackingPurchaseSuccess(selectiveKitLevelData.goodIdIos);
				    }else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
				    {
				        TrackingSdkManager.Inst.TrackingPurchaseSuccess(selectiveKitLevelData.goodIdAndroid);
                    }
				}
				TeldatiaModuleManager.dataModule.packageSystemService.OnPackageBuyLvUpPacketRes(resPacket);
			}, true);
		} else {
			CashBuyPacket cashBuyPacket = new CashBuyPacket () {
				goodId = buyProduct.product_Id,
				confirmTransactions = base64Code,	//憑證回歸
				billingData = billingJson,	//Json格式的交易完成後台憑證
				version = Version,
				activityId = buyProduct.IsActionTime() == null ? -1 : buyProduct.IsActionTime().activityId,
			};
			NetworkModule.SendPacketToServer<CashBuyPacketRes> (cashBuyPacket, (CashBuyPacketRes resPacket) => { 
				TrackingSdkManager.Inst.TrackingPurchaseSuccess(buyProduct.Platrome_Product_Id);
				OnBuyProductServerRes(resPacket); 
			}, true);
		}
	}

	/// <summary>
	/// Store failure. It sends the same packet shapes, with the error text in confirmTransactions,
	/// and routes the replies to the failure handlers.
	/// </summary>
	public void OnBuyOneProductFail( string error , string billingJson)
	{
		var isPackageSystemProduct = IsPackagSystemProduct();
		if (isPackageSystemProduct) {
			var lv = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().FirstOrDefault (x => x.id == productForPackageID).level;
			PackageBuyLvUpPacket packageLvUpPacket = new PackageBuyLvUpPacket(){
				id = productForPackageID,
				system = sdkInterface.OsType,
				confirmTransactions = error,	//憑證回歸
				billingData = billingJson,	//Json格式的交易完成後台憑證
				lv = lv,
			};
			
			NetworkModule.SendPacketToServer<PackageBuyLvUpPacketRes>(packageLvUpPacket, TeldatiaModuleManager.dataModule.packageSystemService.OnPackageBuyLvUpFailPacketRes, true);
		} else {
			CashBuyPacket cashBuyPacket = new CashBuyPacket () {
				goodId = buyProduct.product_Id,
				confirmTransactions = error,	//憑證回歸
				billingData = billingJson,	//Json格式的交易完成後台憑證
				version = Version,
				activityId = buyProduct.IsActionTime() == null ? -1 : buyProduct.IsActionTime().activityId,
			};
			NetworkModule.SendPacketToServer<CashBuyPacketRes> (cashBuyPacket, OnBuyProductFailServerRes, true);
		}
	}

	/// <summary>
	/// Result of a cash purchase. On 0, items go to the bag, VIP is updated, one-time items are
	/// dropped from sale, and cards query their remaining time before the callback fires. Any other
	/// purchase calls back 0 directly. The purchase is then tracked with its cost and receipt.
	/// </summary>
	public void OnBuyProductServerRes(CashBuyPacketRes resPacket)
	{
		if (resPacket.errorCode == 0) {
		    var dataModule = TeldatiaModuleManager.dataModule;
		    dataModule.bagService.AddAcquisition(resPacket.getItems);
			dataModule.playerService.vipLevel = resPacket.vipLevel;
			dataModule.playerService.vipExp = resPacket.nowPurchaseMoney;

			// month_count and normal_count can be bought only once, so they are removed and no
			// longer offered.
			if (buyProduct.itemType == sellItemDetail.enumItemType.month_count ||  buyProduct.itemType == sellItemDetail.enumItemType.normal_count) {
				if (sellItemList.Contains (buyProduct)) {
					sellItemList.Remove(buyProduct);
				}
			}

			if (buyProduct.itemType == sellItemDetail.enumItemType.normal)
			{
				// Extra gems beyond base plus bonus, and their share of the base rounded up.
				// Example: packs[0] 1133, base 1000, bonus 100 gives 33 and ceil(3.3) = 4 percent.
				getRandomAmount = resPacket.getItems.packs[0].amount - (buyProduct.changeAmount + buyProduct.GetBonusAmount(buyProduct.itemType));
				var temp = (Convert.ToDouble(getRandomAmount) / Convert.ToDouble(buyProduct.changeAmount)) * 100;
				getRandomPercent = Convert.ToInt32(Math.Ceiling(temp));
			}

			if (buyProduct.itemType == sellItemDetail.enumItemType.month_month || buyProduct.itemType == sellItemDetail.enumItemType.month_season) { //月週卡查詢有秒殺時間
				CashGetTimeLeftPacket packet = new CashGetTimeLeftPacket()
				{
					goodId = buyProduct.product_Id,
					version = Version,
				};
				NetworkModule.SendPacketToServer<CashGetTimeLeftPacketRes>(packet , OnCashGetTimeLeftPacketRes , true);
			} else {
				if (BuyCallback != null) {
					BuyCallback (0);
				}
				BuyCallback = null;
			}

			#region Purchase事件的發送
			TrackingSdkManager.Inst.TrackingPurchase (buyProduct.costAmount, receiptId, buyProduct.Platrome_Product_Id);
			receiptId = string.Empty;
			#endregion

		} else if (resPacket.errorCode == 99999) {
			if (buyProduct.itemType == sellItemDetail.enumItemType.month_count ||  buyProduct.itemType == sellItemDetail.enumItemType.normal_count) {
				if (sellItemList.Contains (buyProduct)) {
					sellItemList.Remove(buyProduct);
				}
			}

			if (buyProduct.itemType == sellItemDetail.enumItemType.month_month) { //月週卡查詢有秒殺時間
				CashGetTimeLeftPacket packet = new CashGetTimeLeftPacket()
				{
					goodId = buyProduct.product_Id,
					version = Version,
				};
				NetworkModule.SendPacketToServer<CashGetTimeLeftPacketRes>(packet , OnCashGetTimeLeftPacketRes , true);
			} else {
				if (BuyCallback != null) {
					BuyCallback (99999);
				}
				BuyCallback = null;
			}

			#region Purchase事件的發送
			TrackingSdkManager.Inst.TrackingPurchase (buyProduct.costAmount, receiptId, buyProduct.Platrome_Product_Id);
			receiptId = string.Empty;
			#endregion

		} else {
			if (BuyCallback != null) {
				BuyCallback (resPacket.errorCode);
			}
			BuyCallback = null;
		}
	}

	/// <summary>
	/// Replies to the failure packet always report -1, whatever the server code was.
	/// </summary>
	public void OnBuyProductFailServerRes(CashBuyPacketRes resPacket)
	{
		if (BuyCallback != null) {
			BuyCallback (-1);
		}
		BuyCallback = null;

	}

	/// <summary>
	/// Records the card's new end time, adding or updating the alreadyHaved entry by goodId so
	/// timeLeft and GetLeftTime see it, then finishes the purchase with 0 or with the error code.
	/// </summary>
	public void OnCashGetTimeLeftPacketRes(CashGetTimeLeftPacketRes resPacket)
	{
		if (resPacket.errorCode == 0) {
			var hav = alreadyHaved.FirstOrDefault(x => x.goodId == buyProduct.product_Id);
			if (hav == null) {
				alreadyHaved.Add(new CashGoodsOwned(){goodId = buyProduct.product_Id , EndTime = resPacket.timeLeft ,  type = (int)buyProduct.itemType});
			} else {
				hav.EndTime = resPacket.timeLeft;
			}

			if (BuyCallback != null) {
				BuyCallback (0);
			}
			BuyCallback = null;
		}	else {
			if (BuyCallback != null) {
				BuyCallback (resPacket.errorCode);
			}
			BuyCallback = null;

		}
	}

	/// <summary>
	/// Sets productForPackageID before buying so the store result handlers take the package path.
	/// Results go to the callback registered with the package service, because BuyCallback is null
	/// here. The kit id must exist in SelectiveKitLevelData, or the goodId lookup throws.
	/// </summary>
	public void BuyOneProductForPackageSystem(int productId, Action<int, Acquisition, int ,int> callback)
	{
		productForPackageID = productId;
		TeldatiaModuleManager.dataModule.packageSystemService.setPackageBuyLvUpPacketCallBack(callback);
		
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			BuyOneProduct(TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().FirstOrDefault (x => x.id == productId).goodIdIos , null);
		}else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
		{
		    BuyOneProduct(TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().FirstOrDefault (x => x.id == productId).goodIdAndroid , null);
		}
		else
		{
			BuyOneProduct(TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().FirstOrDefault (x => x.id == productId).goodIdAndroid , null);
		}
	}

	/// <summary>
	/// Returns the local end time of the first owned entry of that type. A missing entry or an
	/// EndTime of 0 or less gives DateTime.MinValue, which callers treat as "no time".
	/// </summary>
	public DateTime GetLeftTime(int goodType)
	{
		if (alreadyHaved == null || alreadyHaved.Count <= 0)
			return DateTime.MinValue;
		var owned = alreadyHaved.FirstOrDefault (x => x.type == goodType);
		if (owned != null) {
			if (owned.EndTime > 0) { //如果timeLeft <= 0代表已過期
				return TeldatiaModuleManager.timeModule.ConvertToLocalTime (owned.EndTime);
			}
		}
		return DateTime.MinValue;
	}

	/// <summary>
	/// True only when productForPackageID is nonzero and names an existing kit row.
	/// </summary>
	private bool IsPackagSystemProduct()
	{
		var isPackageSystemProduct = false;
		if (productForPackageID != 0) {
			var temp = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>();
			isPackageSystemProduct = temp.FirstOrDefault (x => x.id == productForPackageID) != null ? true : false;
		}
		return isPackageSystemProduct;
	}
	#endregion

	#region Providing Info
	/// <summary>
	/// Display model for one store item built from CashGoods. It keeps a reference to the module to
	/// read ownership, the first-buy flag and activity windows.
	/// </summary>
	public class sellItemDetail
	{
		/// <summary>
		/// Cast directly from CashGoods.type, so order fixes the numbers: normal is 0 and
		/// month_count is 4.
		/// </summary>
		public enum enumItemType
		{
			normal = 0,	//一般型商品
			normal_count,	//一般型商品(只買一次)
			month_season,	//月週卡-上架、鎖定時間按季結算
			month_month,	//月週卡-上架、鎖定時間按月結算
			month_count,	//月週卡-明細只買一次的商品
		}

		/// <summary>
		/// Cast from activityType: 0 None, 1 doubleType, 2 randomType.
		/// </summary>
		public enum enumActionType
		{
			None,
			doubleType, //2倍
			randomType,
		}
		
		private IapSdkModule iapModule;

		public string	name;
		public double		costAmount;
		public int		bonusAmount;	//有些沒有反回0
		public int		changeAmount;
		public int		anotherValue;
		public string	tagAtlas;
		public string	tagSprite;
		public string	iconAtlas;
		public string	iconSprite;
		public string	buyMessage;
		public int		rareTop;
		public int		rareBottom;
		public enumItemType	itemType;
		public int		product_Id;
		public string Platrome_Product_Id;
		
        /// <summary>
        /// normal types, or an empty owned list, give MinValue. An exact goodId match is converted
        /// even if its EndTime has passed. Otherwise it falls back to any owned entry of the same
        /// type through GetLeftTime.
        /// </summary>
        public DateTime timeLeft { 
			get {
                if (itemType == sellItemDetail.enumItemType.normal || itemType == sellItemDetail.enumItemType.normal_count) { //一般購買商品不會送限時秒殺時段
                    return DateTime.MinValue;
                }
                if (iapModule.alreadyHaved.Count <= 0)
					return DateTime.MinValue;
                var owned = iapModule.alreadyHaved.FirstOrDefault (x => x.goodId == product_Id);
                if (owned != null) {
                    return TeldatiaModuleManager.timeModule.ConvertToLocalTime (owned.EndTime);
                }
                return iapModule.GetLeftTime ((int)itemType);
			}
		}

		/// <summary>
		/// getItems must have at least one entry, because its first amount is the base value. A
		/// missing bounusGet gives a bonus of 0.
		/// </summary>
		public sellItemDetail(CashGoods goods , IapSdkModule iIapModule)
		{
			iapModule = iIapModule;
			name = goods.SellTitle;
			costAmount = goods.sellPrice;
			changeAmount = goods.getItems [0].amount;
			bonusAmount = goods.bounusGet.Count <= 0 ? 0 : goods.bounusGet [0].amount;
			anotherValue = goods.anotherValue;
			tagAtlas = "IAPStoreSystem1Atlas";
            // Tags -1 to 4 map to frame sprites. Any other tag leaves tagSprite null.
            switch (goods.tag)
            {
                case -1:
                    tagSprite = string.Empty;
                    break;
                case 0:
                    tagSprite = "ImgVIPFrame_001";
                    break;
                case 1:
                    tagSprite = "ImgVIPFrame_003";
                    break;
                case 2:
                    tagSprite = "ImgVIPFrame_005";
                    break;
                case 3:
                    tagSprite = "ImgVIPFrame_004";
                    break;
                case 4:
                    tagSprite = "ImgVIPFrame_002";
                    break;
            }
			iconSprite = goods.iconSprite;

			buyMessage = goods.sellText;
			rareTop = goods.rareTop;
			rareBottom = goods.rareBottom;
			itemType = (enumItemType)goods.type;
			Platrome_Product_Id = goods.productId;
			product_Id = goods.goodId;
		}
		
		/// <summary>
		/// Only normal items get first-buy or activity treatment. The first-buy flag wins and
		/// doubles the base. An active doubleType window gives base*ratio/100 minus base in integer
		/// math, so 500 at ratio 150 gives 250. Otherwise the configured bonus applies.
		/// </summary>
		public int GetBonusAmount(enumItemType itemType)
		{
		    var actionTimeInfoList = IsActionTime();
			var bonusValue = 0;
			
			if (itemType == enumItemType.normal) //加乘狗只有一般商品可以雙倍
			{
			    if (iapModule.IsFirstActionTime == true)
			    {
			        bonusValue = changeAmount;
                }else if (actionTimeInfoList != null)
                {
                    if (actionTimeInfoList.activityType == enumActionType.doubleType)
                    {
                        bonusValue = Convert.ToInt32(Math.Floor(Convert.ToDouble(changeAmount * actionTimeInfoList.ratio / 100))) - changeAmount ;
                    }else
                    {
                        bonusValue = bonusAmount;
                    }
				}else
				{
				    bonusValue = bonusAmount;
				}
			}
			else
			{
				bonusValue = bonusAmount;
			}

			return bonusValue;
		}

		/// <summary>
		/// Returns the first window whose start and end both include the current time, or null.
		/// Items are not checked, so every item shares the same active activity.
		/// </summary>
		public ActionTimeInfo IsActionTime()
		{
		    if (iapModule.actionTimeInfoList.Count <= 0)
		        return null;

			var currentTime = TeldatiaModuleManager.timeModule.Now;

			foreach (var actionTimeInfo in iapModule.actionTimeInfoList)
			{
				{
					if ( actionTimeInfo.ActionStartTime <= currentTime && currentTime <= actionTimeInfo.ActionEndTime)
					{
						return actionTimeInfo;
					}
				}
			}
			return null;

			}
		/// <summary>
		/// One activity window with times converted to local time. ratio is a percentage, so 200
		/// doubles the base.
		/// </summary>
		public class ActionTimeInfo
		{
			public enumActionType activityType;
			public DateTime ActionStartTime;
			public DateTime ActionEndTime;
			public int ratio; //如果是基本value相乘,則為該倍率(百分比整數)
			public int activityId;

			public ActionTimeInfo(CashGoodsActivity cashGoodsActivity)
			{
			    var timeModule = TeldatiaModuleManager.timeModule;
				activityType = (sellItemDetail.enumActionType)cashGoodsActivity.activityType;
				ActionStartTime = timeModule.ConvertToLocalTime(cashGoodsActivity.activityStartTime);
				ActionEndTime = timeModule.ConvertToLocalTime(cashGoodsActivity.activityEndTime);
				ratio = cashGoodsActivity.activityRate;
				activityId = cashGoodsActivity.activityId;
			}
		}
	}
	#endregion
	#region SDK
		
	/// <summary>
	/// Builds the payment token from seven fields joined by the letter l: the constant 1, server
	/// id, platform type, player id, package flag, goodId or kit id, and the current server time.
	/// It stores the token in GamePayInfo. The cash case needs buyProduct to be set.
	/// </summary>
	public string CreateGamePayInfo(string productId = "")    //組合機制
	{
		var timeModule = TeldatiaModuleManager.timeModule;

	    var playerService = TeldatiaModuleManager.dataModule.playerService;
		var info = string.Format("{0}l{1}l{2}l{3}l{4}l{5}l{6}", 
			"1", //自定義的標準gameInfo代碼
		playerService.serverId, //伺服器ID，記錄使用者在遊戲中隸屬於哪一個server
		this.sdkInterface.GameInfoPlatformType,//1：android，2：IOS
		playerService.playerId,//自定義的玩家ID
		this.productForPackageID == 0 ? "0" : "1",//packageId：0）非組合機制 1）套裝
		this.productForPackageID == 0 ? this.buyProduct.product_Id : this.productForPackageID,
		timeModule.ConvertToServerTime(timeModule.Now)
		);

		this.GamePayInfo = info;
		return info;
	}
    #endregion
    
	#region 取消需要Checkpacket的動作

	/// <summary>
	/// Asks the server to approve a purchase token first. On approval it registers a handler for
	/// the later package or cash response, then starts the store purchase. On refusal it answers
	/// BuyCallback with the server code.
	/// </summary>
	void BuyOneProductAskServerFirst(string id , Action<long> callback) {

		CashCheckBuyPacket checkBuyPacket = new CashCheckBuyPacket {token = CreateGamePayInfo(id)};

		NetworkModule.SendPacketToServer<CashCheckBuyPacketRes> (checkBuyPacket, (CashCheckBuyPacketRes resPacket) => {
			if(resPacket.errorCode == 0)
			{
				var isPackageSystemProduct = IsPackagSystemProduct();
				if (isPackageSystemProduct) {
					TeldatiaModuleManager.networkModule.AddPacketHandler<PackageBuyLvUpPacketRes>(delegate(PackageBuyLvUpPacketRes resPacketPackage) {
					    var selectiveKitLevelData = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().FirstOrDefault (x => x.id == productForPackageID);

						if (selectiveKitLevelData != null)
					    {
				            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
				            {
				                TrackingSdkManager.Inst.TrackingPurchaseSuccess(selectiveKitLevelData.goodIdIos);
				            }else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
				            {
				                TrackingSdkManager.Inst.TrackingPurchaseSuccess(selectiveKitLevelData.goodIdAndroid);
				            }
				        }

						TeldatiaModuleManager.dataModule.packageSystemService.OnPackageBuyLvUpPacketRes(resPacketPackage);
					}, -1);
				}else {
					TeldatiaModuleManager.networkModule.AddPacketHandler<CashBuyPacketRes>(delegate(CashBuyPacketRes resPacketBuy) {
						TrackingSdkManager.Inst.TrackingPurchaseSuccess(buyProduct.Platrome_Product_Id);
						OnBuyProductServerRes(resPacketBuy);
					}, 1);
				}

				sdkInterface.BuyProduct (id);
			}
			else
			{
				if (null != BuyCallback)
				{
					BuyCallback(resPacket.errorCode);
				}
				BuyCallback = null;
			}

		}, true);
	}

	/// <summary>
	/// Skips server receipt checking by building a 99999 response locally. The package service, or
	/// OnBuyProductServerRes's 99999 branch, then finishes the purchase.
	/// </summary>
	public void OnBuyOneProductSuccessWithoutServer (string base64Code, string billingJson)
	{
		var isPackageSystemProduct = IsPackagSystemProduct();
		if (isPackageSystemProduct) {

			var packageLvUpPacketRes = new PackageBuyLvUpPacketRes(){
				errorCode = 99999,
			};
			TeldatiaModuleManager.dataModule.packageSystemService.OnPackageBuyLvUpPacketRes(packageLvUpPacketRes);
		} else {
			TrackingSdkManager.Inst.TrackingPurchaseSuccess(buyProduct.Platrome_Product_Id);
			var resPacket = new CashBuyPacketRes{ 
				errorCode = 99999,
			};
			OnBuyProductServerRes (resPacket);
		}
	}
	
	/// <summary>
	/// Reports the failure with the stored GamePayInfo token and ignores the reply. It then drops
	/// the pending response handler and signals -1 through the package service or BuyCallback.
	/// </summary>
	public void OnBuyOneProductFailWithoutServer( string error , string billingJson)
	{
		CashFailPacket failPacket = new Packet.CashFailPacket ();
		failPacket.token = GamePayInfo;
		failPacket.state = error;
		NetworkModule.SendPacketToServer<CashFailPacketRes> (failPacket, (CashFailPacketRes resPacket) => { return; }, false);

		var isPackageSystemProduct = IsPackagSystemProduct();
		if (isPackageSystemProduct) {
		    TeldatiaModuleManager.networkModule.RemovePacketHandler<PackageBuyLvUpPacketRes>();
			var packageLvUpPacketRes = new PackageBuyLvUpPacketRes(){ //這裡本來應該沒有回來的值,有值的話會被外層判定為購買成功,所以這裡回傳一個error
				errorCode = -1,
			};
			TeldatiaModuleManager.dataModule.packageSystemService.OnPackageBuyLvUpFailPacketRes(packageLvUpPacketRes);
		} else {
		    TeldatiaModuleManager.networkModule.RemovePacketHandler<CashCheckBuyPacket>();
			if (null != BuyCallback) {
				BuyCallback (-1);
			}
			BuyCallback = null;

		}
	}

	#endregion

	public class hasProduct
	{
		string product_id;
		string product_token;

		public hasProduct()
		{
		}
	}

	/// <summary>
	/// Returns a new empty list on each call.
	/// </summary>
	public List<hasProduct> GetHasProductList()
	{
		var datas = new List<hasProduct> ();

		return datas;
	}
	
	/// <summary>
	/// Store price from the SDK, or -1 when there is no SDK wrapper.
	/// </summary>
	public double GetProductPay(string productId) {
		if (sdkInterface != null) {
			return sdkInterface.GetProductPay (productId);
		}
		return -1;
	}

	/// <summary>
	/// Store currency from the SDK, or an empty string when there is no SDK wrapper.
	/// </summary>
	public string GetProductCurrency(string productId) {
		if (sdkInterface != null) {
			return sdkInterface.GetProductCurrency (productId);
		}
		return string.Empty;
	}

	/// <summary>
	/// Item of the current cash purchase. It is set only by BuyOneProduct(int), and the result
	/// handlers, the time-left handler and CreateGamePayInfo read it.
	/// </summary>
	sellItemDetail buyProduct;

	/// <summary>
	/// Single-slot purchase callback. Every final path calls it at most once and then nulls it.
	/// </summary>
	Action<long> BuyCallback = null;

	#region Activity Update Timer
	/// <summary>
	/// Counter that fires at an activity's start or end time and calls DoFunc, so subscribers get 0
	/// and can redraw prices.
	/// </summary>
	public class ActivityUpdateTimer : BaseCounter
	{
		IapSdkModule iapsdkModule;
		public ActivityUpdateTimer(DateTime updateTime , IapSdkModule _iapsdkModule) : base(updateTime)
		{
			iapsdkModule = _iapsdkModule;
		}

		public override System.Collections.IEnumerator TimeUp()
		{
			if (iapsdkModule == null) {
				yield break;
			}
			iapsdkModule.DoFunc();
			yield break;
		}
	}	
	#endregion

}
