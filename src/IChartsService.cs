/*
 * Charts activity contract that syncs activity details by coroutine and reports rank, contribution
 * and reward state for each activityId. It also runs personal and global exchanges and loads
 * banner textures. Non-coroutine queries answer through System.Action callbacks, and most
 * per-activity methods take a long activityId as their key.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface IChartsService
{
	/// <summary>
	/// The delegate type is nested in ChartsService, so this interface cannot compile without that
	/// class.
	/// </summary>
	ChartsService.OnRefresh onRefreshDetail { get; set; }
	IEnumerator UpdateData();
	void ChartsRefreshActivityPacketBc();
	/// <summary>
	/// Unlike the other coroutines here, this one also takes a MonoBehaviour.
	/// </summary>
	IEnumerator ChartsTimeupGetRankReward(MonoBehaviour coroutineObject, ChartsActivityDetail detail);
	IEnumerator SendChartsGetActivityPacket();

	void OnChartsRemainContributionSyncPacket(ChartsRemainContributionSyncPacket syncPacket);

	ChartsActivityDetail JumpActivity { get; set; }

	List<ChartsActivityDetail> GetChartsActivityDetail();
	List<ChartsActivityDetail> GetSortChartsActivityDetail();

	ChartsMyActivityInfo GetChartsMyActivityInfo(long activityId);
	/// <summary>
	/// endFunc receives the reward list together with an int.
	/// </summary>
	void GetRankReward(long activityId, System.Action<List<ChartsRankReward>, int> endFunc);
	void GetPlayerInfo(long activityId, System.Action<List<ChartsPlayerInfo>> endFunc);

	void GetPersonalExchangeList(long activityId, System.Action<List<ChartsExchangeReward>> endFunc);
	void GetGlobalExchangeList(long activityId, System.Action<List<ChartsExchangeReward>> endFunc);

	void ExchangePersonalReward(long activityId, int itemSid, System.Action<Packet.Acquisition> endFunc);
	void ExchangeGlobalReward(long activityId, int itemSid, System.Action<Packet.Acquisition> endFunc);

	/// <summary>
	/// Rank is available as an int here or as a string from GetRankToString.
	/// </summary>
	int GetRank(long activityId);
	string GetRankToString(long activityId);

	int GetContribution(long activityId);

	int GetRemainContribution(long activityId);
	int GetGlobalContribution(long activityId);

	bool HasGlobalReward(long activityId);

	bool HasExchangeReward(long activityId);

	bool IsNewActivity(long activityId);
	void RecordKnowActivity(long activityId);

	//每千位隔开
	string GetThousands(int _value);

	ChartsActivityDetail GetChartsActivityDetailByType(int type);

	bool CheckChartsHint();
	bool CheckNewCharts();
	bool CheckGlobalReward();
	IEnumerator GetBannerTexture(string iImageUrl, System.Action<Texture2D> getBannerCallback);
}
