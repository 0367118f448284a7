/*
 * Drives one serial login reward slot. DailyRewardWindow calls SetupData with an index and its
 * SetupClickingState lock. The slot pulls its state from DailyRewardManager, renders the icon,
 * texts and claim markers, and re-renders whenever the manager reports a login-count change. A
 * click claims the reward through the manager only when the shared lock is free and the reward is
 * unclaimed and reached. The server response opens a reward or error window, then releases the
 * lock.
 */
using UnityEngine;
using System;

public class SerialGiftController : MonoBehaviour
{	
	[Tooltip("道具圖示上層")]
	public GameObject GiftIcon;
  
  [Tooltip("道具數量")]
	public UILabel GiftAmount;
	
	[Tooltip("累積說明內容")]
  public UILabel SerialLoginMessage;

  [Tooltip("累積數量")]
  public UILabel SerialLoginAmount;
	
	[Tooltip("領取獎勵按鈕")]
	public UIButton GetGiftButton;

	[Tooltip("已領取圖示")]
	public UISprite GiftReceivedIcon;
	
	[Tooltip("可領取外框")]
	public UISprite CanReceivedIcon;

    [Tooltip("碎片icon")]
    public UISprite sliceIcon;

	/// <summary>
	/// 累積登入次數編號
	/// </summary>
	private int serialIndex;
	
	/// <summary>
	/// 累積簽到獎勵狀態
	/// </summary>
	private DailyRewardService.SerialRewardState serialState;
    /// <summary>
    /// 設定點擊狀態
    /// </summary>
	private Func<bool, bool> SetupClickState;
    /// <summary>
    /// 是否需要長按事件
    /// </summary>
	private bool needToDoLongPressEvent = false;
	

	// Use this for initialization
	void Start()
 	{
 		// Registers for login-count changes so the texts and claim markers refresh without another
 		// SetupData call.
 		DailyRewardManager.Instance.SetLoginCountChangedEvent(UpdateCountText);

    // Clicks and long presses both arrive through this listener, which is added if absent.
    LongPressListener longPress = GetComponent<LongPressListener>();
    if (longPress == null) {
        longPress = gameObject.AddComponent<LongPressListener>();
    }
    if (longPress != null) {
        longPress.onClick = OnButtonClick;
        longPress.onLongPress = OnLongPress;
    }
	}
	
	
	//=====================【GameObject Method】=====================
	/// <summary>
	/// 資料配置
	/// </summary>
	public void SetupData(int iSerialIndex, Func<bool, bool> setupClickEvent ) {
		serialIndex = iSerialIndex;
    serialState = DailyRewardManager.Instance.GetSerialRewardData(serialIndex);

		SetupClickState = setupClickEvent; 
	
		// A null state means there is no reward at this index, so the button is disabled and every
		// field is blanked.
		if(serialState == null) { 
			UIButton button = gameObject.GetComponent<UIButton>();
			if(button != null) {
				button.isEnabled = false;
			}
			
			ClearData();
		} else {
			UIButton button = gameObject.GetComponent<UIButton>();
			if(button != null) {
				button.isEnabled = true;
			}
			
			ShowData();
		}
	}

	/// <summary>
	/// 清除資料
	/// </summary>
	public void ClearData() {
		if(GiftIcon != null) {
			GiftIcon.SetActive(false);
		}
		SetupText(GiftAmount, string.Empty);
		SetupText(SerialLoginMessage, string.Empty);
		SetupText(SerialLoginAmount, string.Empty);

		if(GetGiftButton != null) {
			GetGiftButton.isEnabled = false;
		}
        if (GiftReceivedIcon != null) {
            GiftReceivedIcon.gameObject.SetActive(false);
        }
		
        sliceIcon.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 顯示資料
	/// </summary>
	public void ShowData() {

		if(serialState == null) { return; }
		
		if(GiftIcon != null) {
            // The icon comes from the window's batched texture; a sprite missing from it shows the
            // fallback image.
            DailyRewardWindow.Inst.SetIcon(serialState.item.spriteName, GiftIcon.GetComponent<UITexture>());
        }

        SetupText(GiftAmount, serialState.amount.ToString());
        SetupText(SerialLoginMessage, TeldatiaModuleManager.dataModule.GetGameText("514", serialState.count.ToString()));
        SetupText(SerialLoginAmount, TeldatiaModuleManager.dataModule.GetGameText("DAILY_SERIAL_AMOUNT", DailyRewardManager.Instance.GetSerialLogingCount(), serialState.count));

        TeldatiaNGUITools.SetSliceIcon(sliceIcon, serialState.item);

        // With count 7, five logins keep the frame hidden and seven show it, unless the reward is
        // already claimed.
        if (!serialState.isReceived && DailyRewardManager.Instance.GetSerialLogingCount() >= serialState.count) {
            CanReceivedIcon.gameObject.SetActive(true);
        } else {
            CanReceivedIcon.gameObject.SetActive(false);
        }
		if(GetGiftButton != null) {
			// The button stays enabled while the reward is unclaimed, even before the count is
			// reached, so a click can still show the not-yet message.
			GetGiftButton.isEnabled = !serialState.isReceived;
		}
		if(GiftReceivedIcon != null) {	
			GiftReceivedIcon.gameObject.SetActive(serialState.isReceived);
		}
	}

    private void SetupText(UILabel iLabel, string iText) {
        if (iLabel != null) {
            iLabel.text = iText;
        }
    }

  /// <summary>
  /// 登入次數改變事件 - 用於更新UI顯示
  /// </summary>
  public void UpdateCountText() {
    ShowData();
  }
		
	/// <summary>
	/// 按鈕事件(按下累積按鈕時)
	/// </summary>
	public void OnButtonClick(GameObject obj) {
        OnSerialGiftClick();
	}

    public void OnSerialGiftClick() {
        if (DailyRewardManager.Instance == null) { return; }
        // Only shows the message; CanGetGift below is what stops the claim.
        if(DailyRewardManager.Instance.GetSerialLogingCount() < serialState.count) {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("DAILY_NOT_YET"));
        }
        if (SetupClickState == null) { return; }
        // A false result means another action holds the window's lock.
        if (!SetupClickState(true)) {
            return;
        }

        // Releases the lock at once, since no response will arrive to release it.
        if (!CanGetGift()) {
            SetupClickState(false); 
            return; 
        }

        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        SendPacket();
    }

  /// <summary>
  /// 按下按鈕時，向伺服器發送領取獎勵的封包
  /// </summary>
  private void SendPacket() {
    DailyRewardManager.Instance.GetSerialLoginReward(serialIndex, OnSendPacketResponce);
  }
  
  /// <summary>
  /// 封包回應
  /// </summary>
  ///<param name="resPacket"> 回應封包 </param>
  private void OnSendPacketResponce(object resPacket) { 
    Packet.SerialLoginRewardPacketRes response = (Packet.SerialLoginRewardPacketRes) resPacket;
    // errorCode 0 is success: the reward window opens and the slot re-renders from the manager's
    // updated state.
    if(response.errorCode == 0) { // success
        RewardWindow.OpenByResources(response.rewardItem);
        
        ShowData();
    } else { // failed

        DataModule dataModule = TeldatiaModuleManager.FindModule<DataModule>();
        switch(response.errorCode) {
        case (int)DailyRewardErrorTypeEnum.Received: // 已領取此累積獎勵
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                dataModule.GetGameText("DAILY_REWARD_ERROR_TITLE"),
                dataModule.GetGameText("DAILY_REWARD_ERROR_RECEIVED"));
            break;
        case (int)DailyRewardErrorTypeEnum.LoginNotEnough: // 連續登入次數不足
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                dataModule.GetGameText("DAILY_REWARD_ERROR_TITLE"),
                dataModule.GetGameText("DAILY_REWARD_ERROR_LOGIN_NOT_ENOUGH"));
            break;
        // Both index errors show the same text with the code inserted.
        case (int)DailyRewardErrorTypeEnum.ErrorIndex: // 超過領取編號
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, 
                                          dataModule.GetGameText("DAILY_REWARD_ERROR_TITLE"), 
                                          dataModule.GetGameText("DAILY_REWARD_ERROR_INDEX", response.errorCode));
            break;
        case (int)DailyRewardErrorTypeEnum.InvalidIndex: // 伺服器異常問題
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, 
                                          dataModule.GetGameText("DAILY_REWARD_ERROR_TITLE"),
                                          dataModule.GetGameText("DAILY_REWARD_ERROR_INDEX", response.errorCode));
            break;
        default: // other
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                                          dataModule.GetGameText("DAILY_REWARD_ERROR_TITLE"),
                                          dataModule.GetGameText("DAILY_REWARD_ERROR_CODE", response.errorCode));
            break;
        }
    }   
    // Runs on success and failure alike, closing the animation opened in OnSerialGiftClick and
    // releasing the lock.
    LoadingAnimation.Close();

    SetupClickState(false);
  }
	

	/// <summary>
	/// 此累積獎勵屬性
	/// </summary>
	public DailyRewardService.SerialRewardState GetGiftData() {
		return serialState;
	}

	//==========================================【Method】==========================================
	private bool CanGetGift() {
        // True only when a state exists, is unclaimed, and the login count has reached
        // state.count.
        return serialState != null && !serialState.isReceived && DailyRewardManager.Instance.GetSerialLogingCount() >= serialState.count ? true : false;
	}

	//==========================================【UI系事件】==========================================
	public void OnLongPress(GameObject pressObj, bool isPress) {
      // Shows the tooltip on press only, and only when the state has an item.
      if (isPress && serialState != null && serialState.item != null) {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(pressObj, serialState.item);
        }
	}
}
