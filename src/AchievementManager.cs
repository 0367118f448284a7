/*
 * Fetches achievement lists from the server, keeps the latest one sorted for the achievement view,
 * and handles reward claims for normal, VIP and month-card entries. Every request goes out through
 * View.SendPacketToServer, and the result comes back in a callback. The fields nowType and
 * thisAchievement carry the request context into those callbacks. Each reward response, whether it
 * succeeds or fails, triggers a fresh list request for the current tab so the view redraws with
 * the server's new states. The sort comparator reads challengeItem and nowType, so both must be
 * set before the list is sorted.
 */
using UnityEngine;
using Packet;
using System.Collections.Generic;
using System.Linq;

public class AchievementManager : MonoBehaviour {

    /// <summary>
    /// SystemIdData rows keyed by their value field, filled in Awake; Dictionary.Add throws
    /// ArgumentException if two rows share a value.
    /// </summary>
    private Dictionary<int, SystemIdData> systemDataDic = new Dictionary<int, SystemIdData>();
    /// <summary>
    /// First entry of the last received list whose id is above 5500000. It is taken before that
    /// entry may be removed from the list, so it still drives the pinning in AchievementSort.
    /// </summary>
    public AchievementData challengeItem;
    private INetworkModule netModule;
    /// <summary>
    /// Item set from the last successful reward response; the reward window is shown from it with
    /// every pack it holds, including action-point packs.
    /// </summary>
    private Acquisition achievementPack;
    /// <summary>
    /// Copy of todayEnterTimes from the last list response.
    /// </summary>
    public int achievementCount;
    /// <summary>
    /// Comparison results for List.Sort: Up (-1) puts x first, Down (1) puts y first, Equals (0)
    /// keeps them tied.
    /// </summary>
    enum SortingValue {
        Up = -1,
        Equals,
        Down
    }

    /// <summary>
    /// Exposes the static list, so it is shared by every instance and stays null until a list
    /// response arrives.
    /// </summary>
    public List<AchievementData> AchievementList
    {
        get
        {
            return achievementList;
        }
    }

    public static AchievementManager Instance { get; set; }


    private static List<AchievementData> achievementList = null;
    private IPlayerService playerService;
    private ITutorialService tutorialService;
	private int nowType; //請求的列表類型
    /// <summary>
    /// Achievement whose reward was last requested; OnAskAchievementRewardPacketRes reads it, so
    /// the two reward send methods set it before sending.
    /// </summary>
    private AchievementData thisAchievement;
    void Awake()
    {
        // The services and the SystemIdData table are read here, before Instance is published, so
        // other objects never see a half-set manager through Instance.
        DataModule dataMo = TeldatiaModuleManager.dataModule;
        playerService = dataMo.playerService;
        tutorialService = dataMo.tutorialService;

        List<SystemIdData> systemIdDataList = dataMo.LoadSourceData<SystemIdData>().ToList();
        foreach (SystemIdData item in systemIdDataList)
        {
            systemDataDic.Add(item.value, item);
        }

        Instance = this;
    }

    // Use this for initialization
    void Start () {
        
	}

	/// <summary>
	/// nowType is saved before sending because the response handler and AchievementSort both read
	/// it to pick the state field and the data table.
	/// </summary>
	public void SendAskAchievementListPacket(int Type)
	{
		nowType = Type;
        GetAchievementListPacket packet = new GetAchievementListPacket()
        {
            type = Type,
        };
        View.SendPacketToServer<GetAchievementListPacketRes>(packet, OnAskAchievementListPacket);
	}

    void OnAskAchievementListPacket(GetAchievementListPacketRes resPacket) {
        achievementCount =  resPacket.todayEnterTimes;
        achievementList = resPacket.achievementData;
        // State counts are taken before the challenge entry may be removed below, so a claimable
        // challenge is still counted.
        CheckAchievementState(nowType, achievementList);
        challengeItem = achievementList.FirstOrDefault(x => x.id > 5500000);
        if (AchievementView.Instance.AchievementType == 0)
        { //每日才有挑戰
            // When no entry has an id above 5500000, FirstOrDefault gives null and Remove(null)
            // just returns false, so nothing changes.
            if (resPacket.todayEnterTimes <= 2)
            { //未解放才剔除挑戰
				achievementList.Remove (achievementList.FirstOrDefault (x => x.id > 5500000));
			} 
        }
        // Sorting happens after the removal and before the view is told, so the view reads the
        // final order through AchievementList.
        achievementList.Sort(AchievementSort);
        AchievementView.Instance.OnAskAchievementPacketRes();

        SocialModule.SetAchievementData(achievementList);
    }    

    /// <summary>
    /// Asks for list type 3 and then, only inside its response, for type 4, so the two requests run
    /// one after the other. The combined lists update the state count stored for type 3, and the
    /// callback receives the two lists separately, VIP list first. If the second response never
    /// arrives, the callback is never called.
    /// </summary>
    public void SendAskVIPListPacket(System.Action<List<AchievementData> , List<AchievementData>> callBack)
    {
        List<AchievementData> vipDataList = new List<AchievementData>();
        List<AchievementData> monthCardDataList = new List<AchievementData>();
        nowType = 3;
        GetAchievementListPacket packet = new GetAchievementListPacket()
        {
            type = 3,
        };

        View.SendPacketToServer<GetAchievementListPacketRes>(packet, (GetAchievementListPacketRes VIPRes) =>
        {
            vipDataList = VIPRes.achievementData;
            GetAchievementListPacket monthCardPacket = new GetAchievementListPacket()
            {
                type = 4,
            };
            View.SendPacketToServer<GetAchievementListPacketRes>(monthCardPacket, (GetAchievementListPacketRes monthCardRes) =>
            {
                monthCardDataList = monthCardRes.achievementData;
                List<AchievementData> combineDataList = new List<AchievementData>();
                combineDataList.AddRange(vipDataList);
                combineDataList.AddRange(monthCardDataList);
                // nowType is read here when the second response arrives, not when the request was
                // sent.
                CheckAchievementState(nowType, combineDataList);
                if (callBack != null) callBack(vipDataList, monthCardDataList);
            });
            
        });
    }

    /// <summary>
    /// Only entries of type 1 are sent for a reward. For any other type the loading animation that
    /// the caller opened is closed and no request is made.
    /// </summary>
    public void SendAskAchievementRewardPacket(AchievementData achievementId) {
        if (achievementId.type == 1)
        {
            thisAchievement = achievementId;
            GetAchievementRewardPacket packet = new GetAchievementRewardPacket()
            {
                id = achievementId.id, 
            };
            View.SendPacketToServer<GetAchievementRewardPacketRes>(packet, OnAskAchievementRewardPacketRes);
        }
        else
        {
            LoadingAnimation.Close();
            return;
        }
        
    }

    /// <summary>
    /// Data.Type picks the request: 0 sends the VIP reward packet, which carries no id, and 1 sends
    /// the card reward packet with the entry's id. Both share the normal reward handler and the
    /// expected response type. Any other value only closes the loading animation.
    /// </summary>
    public void SendAskVIPRewardPacket(VIPAchievementData data)
    {
        thisAchievement = data.AchievementData;
        if (data.Type == 0)
        {
            GetAchievementVipRewardPacket packet = new GetAchievementVipRewardPacket(){};
            View.SendPacketToServer<GetAchievementRewardPacketRes>(packet, OnAskAchievementRewardPacketRes, PacketType.GetAchievementRewardPacketRes);
        }
        else if(data.Type == 1)
        {
            GetAchievementCardRewardPacket packet = new GetAchievementCardRewardPacket()
            {
                id = data.AchievementData.id
            };
            View.SendPacketToServer<GetAchievementRewardPacketRes>(packet, OnAskAchievementRewardPacketRes, PacketType.GetAchievementRewardPacketRes);        
        }
        else
        {
            LoadingAnimation.Close();
        }
    }

    /// <summary>
    /// On success this updates the services, puts the items into the bag without action-point
    /// packs, and shows the reward window. Experience is added only in the window's callback, after
    /// a level-up handler has been registered so that any level change plays its effect. On failure
    /// it shows an error message. In both cases it then asks again for the current tab.
    /// </summary>
    void OnAskAchievementRewardPacketRes(GetAchievementRewardPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            DataModule dataModule = TeldatiaModuleManager.dataModule;
            dataModule.achievementService.OnGetReward(thisAchievement);
            TutorialManager.OnAchievementCompleted(thisAchievement.id);
            achievementPack = resPacket.item;
            // A new Acquisition is built so the action-point packs can be dropped from what goes
            // into the bag, while achievementPack keeps them for the reward window.
            Acquisition acquisition = new Acquisition();
            acquisition.equipments.AddRange(resPacket.item.equipments);
			acquisition.packs.AddRange(resPacket.item.packs);
			acquisition.treasures.AddRange(resPacket.item.treasures);
            acquisition.holyTreasures.AddRange(resPacket.item.holyTreasures);
            List<Packet.Pack> packs = achievementPack.packs.Where(x => x.itemId == Constants.ItemId.ACTION_POINT).ToList();
            if (packs.Count > 0)
            {
                TeldatiaDebug.Log("移除ap獎勵中..." + packs.Count);
                foreach (Packet.Pack item in packs)
                {
                    // Removes the same Pack objects that AddRange copied in, so each matching pack
                    // found in achievementPack is taken out of acquisition.
                    acquisition.packs.Remove(item);
                }
            }

            dataModule.bagService.AddAcquisition(acquisition);
            dataModule.achievementService.SetAchievementState(AchievementView.Instance.AchievementType, thisAchievement);

            System.Action callBack = () =>
            {
                TeldatiaModuleManager.eventModule.RegisterHandler(TeldatiaEventType.PlayerLevelUp, PlayerLevelUpMessageToDo);
                TeldatiaModuleManager.dataModule.playerService.AddExp(resPacket.exp);
            };

            RewardWindow.OpenByResources(achievementPack, callBack);
            dataModule.playerService.vipExp = resPacket.vipExp;
            // Looks up the lifelong table row for the claimed id; only a row with a googleId
            // reports the achievement to SocialModule.
            AchievementLifelongData dataBase = dataModule.LoadSourceData<AchievementLifelongData>().FirstOrDefault(x => x.id == thisAchievement.id);

            //set google achievement
            if (dataBase != null && dataBase.googleId != null)
            {
                SocialModule.SetAchievementSuccess(dataBase.googleId);
            }

            //如果是領取評價獎勵，就不再彈出評價視窗
            if (thisAchievement.id == 5000018 )
            {
                dataModule.playerService.ShowAppraisalWindow(false, null);
            }
        }
        else {
            TeldatiaDebug.Log(resPacket.errorCode);
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode);
        }

        // Tab 3 refreshes through the view's VIP request, and every other tab refreshes through
        // the normal list request.
        if (AchievementView.Instance.AchievementType != 3)
        {
            SendAskAchievementListPacket(AchievementView.Instance.AchievementType);
        }
        else
        {
            AchievementView.Instance.SendAskVIPPacket(true);
        }
    }

    /// <summary>
    /// Expects param_[0] as the old level and param_[1] as the new one, converted with
    /// Convert.ToInt32. The effect coroutine starts only when they differ, for example 4 to 6 runs
    /// the effect from 4 to 6.
    /// </summary>
    void PlayerLevelUpMessageToDo(object[] param_)
    {
        if (param_ != null)
        {
            int oldLevel = System.Convert.ToInt32(param_[0]);
            int newLevel = System.Convert.ToInt32(param_[1]);

            if (oldLevel == newLevel)
            {
                return;
            }
            else
            {
                StartCoroutine(LevelUpEffectLauncher.LaunchRoutine(oldLevel, newLevel, null));
            }
            
        }
        else
        {
            TeldatiaDebug.Log("等級null");
        }
    }

    /// <summary>
    /// Counts entries of type 1, leaving out ids 5000001 and 5000002, and stores the count in the
    /// state field for the list type: 0 everyday, 1 lifelong, 2 commander, 3 daily reward. Other
    /// types change nothing. For example, three type-1 entries, one of which is 5000001, store 2.
    /// </summary>
    private void CheckAchievementState(int type, List<AchievementData> data)
    {
        int count = data.Where(x => x.id != 5000001 && x.id != 5000002 && x.type == 1).Count();
        IAchievementService service = TeldatiaModuleManager.dataModule.achievementService;
        switch (type)
        {
            case 0:
                if (service.AchievementState.everydayState != count)
                {
                    service.AchievementState.everydayState = count;
                }
                break;
            case 1:
                if (service.AchievementState.lifelongState != count)
                {
                    service.AchievementState.lifelongState = count;
                }
                break;
            case 2:
                if (service.AchievementState.commanderState != count)
                {
                    service.AchievementState.commanderState = count;
                }
                break;
            case 3:
                if (service.AchievementState.dailyRewardState != count)
                {
                    service.AchievementState.dailyRewardState = count;
                }
                break;
        }
    }

	/// <summary>
	/// The order is: the pinned challenge first, then entries of type 1, then the others, with
	/// entries of AchievementType.HasGet last, ordered by id. Two type-1 entries compare by table
	/// sequenceId, with the lower one first. Among the rest, entries with progress above zero come
	/// first, then by sequenceId. The daily table is used when nowType is 0 and the lifelong table
	/// otherwise.
	/// </summary>
	int AchievementSort(AchievementData xAchievement, AchievementData yAchievement)
	{
		// The challenge is pinned to the top only on the daily tab and only while it is unfinished
		// (type 2 means finished).
		if (AchievementView.Instance.AchievementType == 0 && challengeItem != null && challengeItem.type!=(int)AchievementType.HasGet)
		{ //挑戰任務尚未完成(挑戰任務要一直置頂)
			// Only applies when exactly one of the two ids is above 5500000; otherwise the general
			// rules below decide.
			if(xAchievement.id > 5500000 && yAchievement.id < 5500000)
			{ 
				return (int)SortingValue.Up;
			}
			else if(xAchievement.id < 5500000 && yAchievement.id > 5500000)
			{
				return (int)SortingValue.Down;
			}
		}
		//都未達到
		if (xAchievement.type == (int)AchievementType.HasGet && yAchievement.type == (int)AchievementType.HasGet)
		{
            // Ascending id, for example 5000003 before 5000007.
            return xAchievement.id.CompareTo(yAchievement.id);
		}
		//未達到與可住前
		else if (xAchievement.type == (int)AchievementType.HasGet && yAchievement.type != (int)AchievementType.HasGet)
		{
			return (int)SortingValue.Down;
		}
		else if (yAchievement.type == (int)AchievementType.HasGet && xAchievement.type != (int)AchievementType.HasGet)
		{
			return (int)SortingValue.Up;
		}
		
		//未達到與可住前
		else if (xAchievement.type == 1 && yAchievement.type != 1)
		{				
			return (int)SortingValue.Up;
		}
		else if (xAchievement.type != 1 && yAchievement.type == 1)
		{
			return (int)SortingValue.Down;
		}
			//都可領取
		else if (xAchievement.type == 1 && yAchievement.type == 1)
		{
			// Both indexes stay 0 when a table row is missing, so the pair compares as Equals
			// after the error log.
			int xIndex = 0;
			int yIndex = 0;
            if (nowType == 0)
            {

                AchievementEveryDayData dataX = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementEveryDayData>().FirstOrDefault(x => x.id == xAchievement.id);
                AchievementEveryDayData dataY = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementEveryDayData>().FirstOrDefault(x => x.id == yAchievement.id);

                if (dataX == null || dataY == null)
                {
                    Debug.LogError("AchievementEveryDayData表格資料出錯摟 請檢查前端orServer表格內容是否一致");
                }
                else
                {
                    xIndex = dataX.sequenceId;
                    yIndex = dataY.sequenceId;
                }
            }
            else
            {
                AchievementLifelongData dataX = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().FirstOrDefault(x => x.id == xAchievement.id);
                AchievementLifelongData dataY = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().FirstOrDefault(x => x.id == yAchievement.id);

                if (dataX == null || dataY == null)
                {
                    Debug.LogError("AchievementLifelongData表格資料出錯摟 請檢查前端orServer表格內容是否一致");
                }
                else
                {
                    // Lifelong entries take sequenceId from their type object, not from the row
                    // itself.
                    xIndex = dataX.type.sequenceId;
                    yIndex = dataY.type.sequenceId;
                }
            }

            // A lower sequenceId sorts first: 2 against 5 gives Up, so x comes before y.
            if (xIndex > yIndex)
            {
                return (int)SortingValue.Down;
            }
            else if(yIndex > xIndex)
            {
                return (int)SortingValue.Up;
            }
            else
            {
                return (int)SortingValue.Equals;
            }

			
		}

		//未達到時 先處理頻道內
		else {
			// Here neither entry is HasGet nor type 1, so started entries come before ones with
			// zero progress.
			if(xAchievement.progress>0 && yAchievement.progress == 0)
			{
				return (int)SortingValue.Up;
			}
			else if(xAchievement.progress == 0 && yAchievement.progress>0)
			{
				return (int)SortingValue.Down;
			}
			else 
			{
                int xIndex = 0;
                int yIndex = 0;
                if (nowType == 0)
                {

                    AchievementEveryDayData dataX = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementEveryDayData>().FirstOrDefault(x => x.id == xAchievement.id);
                    AchievementEveryDayData dataY = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementEveryDayData>().FirstOrDefault(x => x.id == yAchievement.id);

                    if (dataX == null || dataY == null)
                    {
                        Debug.LogError("AchievementEveryDayData表格資料出錯摟 請檢查前端orServer表格內容是否一致");
                    }
                    else
                    {
                        xIndex = dataX.sequenceId;
                        yIndex = dataY.sequenceId;
                    }
                }
                else
                {
                    AchievementLifelongData dataX = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().FirstOrDefault(x => x.id == xAchievement.id);
                    AchievementLifelongData dataY = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().FirstOrDefault(x => x.id == yAchievement.id);

                    if (dataX == null || dataY == null)
                    {
                        Debug.LogError("AchievementLifelongData表格資料出錯摟 請檢查前端orServer表格內容是否一致");
                    }
                    else
                    {
                        xIndex = dataX.type.sequenceId;
                        yIndex = dataY.type.sequenceId;
                    }
                }

                if (xIndex > yIndex)
                {
                    return (int)SortingValue.Down;
                }
                else if (yIndex > xIndex)
                {
                    return (int)SortingValue.Up;
                }
                else
                {
                    return (int)SortingValue.Equals;
                }

				
			}
		}
	}
	
}
