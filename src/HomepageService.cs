using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

// Service 不要用關鍵字 this.
/// <summary>
/// Homepage state: the hints (red dots) per system, from the server's hint broadcasts and from the
/// views' own checks, some shown only within a time window; the bonus monster reward; banners and
/// the bulletin; the systems the server switched off; invite codes; and the ranking platform.
/// </summary>
public class HomepageService : ServiceBase, IHomepageService
{
	/// <summary>
	/// A hint a view set: on or off, or on from showTime until finishedTime (server times; 0 for
	/// no limit).
	/// </summary>
	private class LocalHint
	{
		public bool show;
		public long showTime;
		public long finishedTime;
	}

	private readonly Dictionary<SystemIdEnum, LocalHint> localHints = new Dictionary<SystemIdEnum, LocalHint>();
	private readonly Dictionary<long, Hint> serverHints = new Dictionary<long, Hint>();
	private Action hintCallback;

	private bool isMonsterTreasureAvailable;
	private Action<GetMonsterTreasurePacketRes> monsterTreasureCallback;
	private Action<GetTreasureMonsterConditionPacketRes> treasureMonsterConditionCallback;

	private Action<GetBannerPacketRes> bannerCallback;
	private Action refreshBannerCallback;

	private List<int> closeSystemIds = new List<int>();

	private Action rankingListCallback;

	private GetInviteInfoPacketRes inviteInfo;

	public bool IsDailyRewardChecked { get; set; }

	public bool IsFirstTimeHomepage { get; set; }

	public bool IsBannerShowNow { get; set; }

	public bool IsGetSystemOpenStateSuccess { get; private set; }

	public string BulletinUrl { get; private set; }

	public GetRankingListPacketRes GetRankingListPacketRes { get; set; }

	public HomepageService()
	{
		IsFirstTimeHomepage = true;
		IsBannerShowNow = true;
		BulletinUrl = string.Empty;
	}

	public override void OnLoginSelectServer()
	{
		// Each login has new services (LoginView.Initialize), so what its init packets filled stays. The
		// login's routing (LoginView's second story) and the advanced battle wait for the switches before
		// any home page asks for them.
		SendCheckSystemSwitchPacket();
	}

	#region Bonus monster
	public void ResetReward()
	{
		isMonsterTreasureAvailable = false;
	}

	/// <summary>
	/// Whether the bonus monster may appear: the server accepted the condition request and the
	/// reward has not been taken since.
	/// </summary>
	public bool ShouldShowReward()
	{
		return isMonsterTreasureAvailable;
	}

	public void SendGetTreasureMonsterConditionPacket(Action<GetTreasureMonsterConditionPacketRes> callback)
	{
		treasureMonsterConditionCallback = callback;
		NetworkModule.SendPacketToServer<GetTreasureMonsterConditionPacketRes>(new GetTreasureMonsterConditionPacket(), (resPacket) =>
		{
			isMonsterTreasureAvailable = (resPacket.errorCode == 0);
			if (treasureMonsterConditionCallback != null)
			{
				treasureMonsterConditionCallback(resPacket);
			}
		});
	}

	/// <summary>
	/// Takes the bonus monster's reward; it will not show again until the server allows it.
	/// </summary>
	public void GetRewardItem(Action<GetMonsterTreasurePacketRes> resPacket)
	{
		monsterTreasureCallback = resPacket;
		NetworkModule.SendPacketToServer<GetMonsterTreasurePacketRes>(new GetMonsterTreasurePacket(), (res) =>
		{
			isMonsterTreasureAvailable = false;
			if (monsterTreasureCallback != null)
			{
				monsterTreasureCallback(res);
			}
		});
	}

	public void ReleaseGetMonsterTreasurePacketCallback()
	{
		monsterTreasureCallback = null;
		treasureMonsterConditionCallback = null;
	}
	#endregion

	#region Hints
	public void SetHintCallback(Action callback)
	{
		hintCallback = callback;
	}

	/// <summary>
	/// Keeps the hints of the broadcast (one per system id), hands it to the rookie missions, and tells the homepage.
	/// </summary>
	public void OnHintPacketBroadcast(HintPacketBc hintResPacket)
	{
		foreach (Hint hint in hintResPacket.hints)
		{
			serverHints[hint.systemId] = hint;
		}
		TeldatiaModuleManager.dataModule.beginnerMissionService.CheckHintPacket(hintResPacket);
		NotifyHintChanged();
	}

	public Hint GetHint(SystemIdEnum systemIdEnum)
	{
		Hint hint;
		return serverHints.TryGetValue((long)systemIdEnum, out hint) ? hint : null;
	}

	public bool IsShowHintNow(SystemIdEnum systemIdEnum)
	{
		LocalHint local;
		if (localHints.TryGetValue(systemIdEnum, out local))
		{
			if (IsShown(local, Now))
			{
				return true;
			}
		}
		return GetHint(systemIdEnum) != null;
	}

	/// <summary>
	/// Server time at which the system's hint next turns on or off; long.MaxValue when it will not
	/// change by itself.
	/// </summary>
	public long FindNextHint(SystemIdEnum systemIdEnum)
	{
		LocalHint local;
		if (!localHints.TryGetValue(systemIdEnum, out local) || !local.show)
		{
			return long.MaxValue;
		}
		long now = Now;
		if (local.showTime > now)
		{
			return local.showTime;
		}
		if (local.finishedTime > now)
		{
			return local.finishedTime;
		}
		return long.MaxValue;
	}

	public void SetupHints(SystemIdEnum systemIdEnum, bool value)
	{
		SetupHints(systemIdEnum, value, true);
	}

	public void SetupHints(SystemIdEnum systemIdEnum, bool bShow, bool bUpdate)
	{
		localHints[systemIdEnum] = new LocalHint { show = bShow };
		if (!bShow)
		{
			// A view that finds nothing to do also clears the server's hint of that system.
			serverHints.Remove((long)systemIdEnum);
		}
		if (bUpdate)
		{
			NotifyHintChanged();
		}
	}

	public void SetupHints(SystemIdEnum systemIdEnum, DateTime showTime, DateTime finishedTime)
	{
		ITimeModule time = TeldatiaModuleManager.timeModule;
		localHints[systemIdEnum] = new LocalHint
		{
			show = true,
			showTime = time.ConvertToServerTime(showTime),
			finishedTime = time.ConvertToServerTime(finishedTime),
		};
		NotifyHintChanged();
	}

	private static bool IsShown(LocalHint hint, long now)
	{
		if (!hint.show)
		{
			return false;
		}
		if (hint.showTime > 0 && now < hint.showTime)
		{
			return false;
		}
		if (hint.finishedTime > 0 && now >= hint.finishedTime)
		{
			return false;
		}
		return true;
	}

	private static long Now
	{
		get
		{
			ITimeModule time = TeldatiaModuleManager.timeModule;
			return time.ConvertToServerTime(time.Now);
		}
	}

	private void NotifyHintChanged()
	{
		if (hintCallback != null)
		{
			hintCallback();
		}
	}
	#endregion

	#region Banner and bulletin
	public void SendGetBannerPacket(Action<GetBannerPacketRes> callback)
	{
		bannerCallback = callback;
		NetworkModule.SendPacketToServer<GetBannerPacketRes>(new GetBannerPacket(), (resPacket) =>
		{
			if (bannerCallback != null)
			{
				bannerCallback(resPacket);
			}
		});
	}

	public void RemoveGetBannerCallback()
	{
		bannerCallback = null;
	}

	public void RegisterRefreshBannerCallback(Action callback)
	{
		refreshBannerCallback = callback;
	}

	public void ReleaseRefreshBannerCallback()
	{
		refreshBannerCallback = null;
	}

	public void OnRefreshBannerPacketBc(RefreshBannerPacketBc bcPacket)
	{
		if (refreshBannerCallback != null)
		{
			refreshBannerCallback();
		}
	}

	/// <summary>
	/// Asks the server for the bulletin's address; the callback gets it (empty when there is none).
	/// </summary>
	public void GetBulletinUrl(Action<string> getCallback)
	{
		NetworkModule.SendPacketToServer<GetBulletinUrlPacketRes>(new GetBulletinUrlPacket(), (resPacket) =>
		{
			BulletinUrl = (resPacket.errorCode == 0 && resPacket.url != null) ? resPacket.url : string.Empty;
			if (getCallback != null)
			{
				getCallback(BulletinUrl);
			}
		});
	}

	/// <summary>
	/// The game info articles (GameInfoData table).
	/// </summary>
	public GameInfoData[] gameInfoData
	{
		get
		{
			GameInfoData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<GameInfoData>();
			return datas ?? new GameInfoData[0];
		}
	}
	#endregion

	#region System switches
	/// <summary>
	/// Asks which systems the server switched off; the callback gets their ids.
	/// </summary>
	public void GetSystemCloseState(Action<List<int>> callback)
	{
		NetworkModule.SendPacketToServer<CheckSystemSwitchPacketRes>(new CheckSystemSwitchPacket(), (resPacket) =>
		{
			OnCheckSystemSwitchPacketRes(resPacket);
			if (callback != null)
			{
				callback(closeSystemIds);
			}
		});
	}

	public void SendCheckSystemSwitchPacket()
	{
		GetSystemCloseState(null);
	}

	public bool IsSystemOpen(SystemIdEnum systemIdEnum)
	{
		return !closeSystemIds.Contains((int)systemIdEnum);
	}

	/// <summary>
	/// Forgets the closed systems until the next check.
	/// </summary>
	public void ResetSystemCloseType()
	{
		closeSystemIds = new List<int>();
		IsGetSystemOpenStateSuccess = false;
		SendCheckSystemSwitchPacket();
	}

	/// <summary>
	/// The server changed its switches: ask again.
	/// </summary>
	public void OnRefreshSystemSwtichPacketBc(RefreshSystemSwitchPacketBc bcPacket)
	{
		SendCheckSystemSwitchPacket();
	}

	private void OnCheckSystemSwitchPacketRes(CheckSystemSwitchPacketRes resPacket)
	{
		if (resPacket.errorCode == 0)
		{
			closeSystemIds = resPacket.systemId.ToList();
			TeldatiaModuleManager.dataModule.systemIdService.SetSystemClosePacket(resPacket);
		}
		IsGetSystemOpenStateSuccess = true;
	}
	#endregion

	#region Invite code
	public void GetInviteInfo(Action<GetInviteInfoPacketRes> getCallback)
	{
		NetworkModule.SendPacketToServer<GetInviteInfoPacketRes>(new GetInviteInfoPacket(), (resPacket) =>
		{
			if (resPacket.errorCode == NetworkErrorCode.OK)
			{
				inviteInfo = resPacket;
			}
			if (getCallback != null)
			{
				getCallback(resPacket);
			}
		});
	}

	/// <summary>
	/// The invite code this player entered; empty before one is entered.
	/// </summary>
	public string InvitedSomeoneCode
	{
		get { return (inviteInfo == null || inviteInfo.invitedCode == null) ? string.Empty : inviteInfo.invitedCode; }
	}

	/// <summary>
	/// Reward for entering someone's invite code.
	/// </summary>
	public List<ItemAmount> SetupInvitedRewardList
	{
		get { return (inviteInfo == null) ? new List<ItemAmount>() : inviteInfo.inviteCodeRewards; }
	}

	/// <summary>
	/// Players who entered this player's code.
	/// </summary>
	public int InvitedCount
	{
		get { return (inviteInfo == null) ? 0 : inviteInfo.invitedCount; }
	}

	/// <summary>
	/// Invited players who reached the goal.
	/// </summary>
	public int InvitedAchievedCount
	{
		get { return (inviteInfo == null) ? 0 : inviteInfo.achievedCount; }
	}

	/// <summary>
	/// Rewards by count of invited players who reached the goal, in ascending count; null before the
	/// invite info arrives.
	/// </summary>
	public List<InviteAchievedReward> InviteCountAchievedRewardList
	{
		get { return (inviteInfo == null) ? null : inviteInfo.achievedRewards.OrderBy(x => x.requiredAchievedCount).ToList(); }
	}

	/// <summary>
	/// Whether a reward of the invited-count goals is reached and not taken yet.
	/// </summary>
	public bool IsInviteCodeRewardCanReceive()
	{
		List<InviteAchievedReward> rewards = InviteCountAchievedRewardList;
		return rewards != null && rewards.Any(x => x.rewardState == 0 && InvitedAchievedCount >= x.requiredAchievedCount);
	}

	public bool IsAlreadyInputSomeoneInvitedCode()
	{
		return !string.IsNullOrEmpty(InvitedSomeoneCode);
	}

	public void SendInviteCodeToServer(string inviteCode, Action<GetInviteRewardPacketRes> callback)
	{
		GetInviteRewardPacket packet = new GetInviteRewardPacket();
		packet.inviteCode = inviteCode;
		NetworkModule.SendPacketToServer<GetInviteRewardPacketRes>(packet, (resPacket) =>
		{
			if (resPacket.errorCode == NetworkErrorCode.OK && inviteInfo != null)
			{
				inviteInfo.invitedCode = inviteCode;
			}
			if (callback != null)
			{
				callback(resPacket);
			}
		});
	}

	/// <summary>
	/// Takes the reward of one invited-count goal; on success the goal is marked taken.
	/// </summary>
	public void GetInvitedCountReward(InviteAchievedReward achievedData, Action<GetInviteAchievedRewardPacketRes> callback)
	{
		GetInviteAchievedRewardPacket packet = new GetInviteAchievedRewardPacket();
		packet.index = achievedData.index;
		NetworkModule.SendPacketToServer<GetInviteAchievedRewardPacketRes>(packet, (resPacket) =>
		{
			if (resPacket.errorCode == 0)
			{
				achievedData.rewardState = 1;
			}
			if (callback != null)
			{
				callback(resPacket);
			}
		});
	}

	/// <summary>
	/// Whether enough invited players reached the goal for the reward at this index.
	/// </summary>
	public bool IsInvitedCountCanReward(int count)
	{
		List<InviteAchievedReward> rewards = InviteCountAchievedRewardList;
		if (rewards == null)
		{
			return false;
		}
		InviteAchievedReward reward = rewards.FirstOrDefault(x => x.index == count);
		return reward != null && InvitedAchievedCount >= reward.requiredAchievedCount;
	}

	/// <summary>
	/// Asks again how many invited players reached the goal.
	/// </summary>
	public void UpdateInvitedCount()
	{
		NetworkModule.SendPacketToServer<GetInviteAchievedCountPacketRes>(new GetInviteAchievedCountPacket(), (resPacket) =>
		{
			if (resPacket.errorCode == 0 && inviteInfo != null)
			{
				inviteInfo.invitedCount = resPacket.invitedCount;
				inviteInfo.achievedCount = resPacket.achievedCount;
			}
		});
	}
	#endregion

	#region Ranking
	public void SendGetRankingListPacket(Action callback)
	{
		rankingListCallback = callback;
		NetworkModule.SendPacketToServer<GetRankingListPacketRes>(new GetRankingListPacket(), (resPacket) =>
		{
			if (resPacket.errorCode == 0)
			{
				GetRankingListPacketRes = resPacket;
			}
			if (rankingListCallback != null)
			{
				rankingListCallback();
			}
		});
	}

	public void ReleaseGetRankingListCallback()
	{
		rankingListCallback = null;
	}
	#endregion
}
