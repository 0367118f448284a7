using System;
using System.Collections;
using System.Collections.Generic;
using Packet;

/// <summary>
/// Contract for mining: mine data, exploring, guarders, robbing, rob battles and the diary. The
/// network calls are coroutines.
/// </summary>
public interface IMineService
{
	/// <summary>
	/// Gets the mine list data.
	/// </summary>
	/// <returns>The mine list data.</returns>
	List<Packet.Mine> GetMineListData();

	/// <summary>
	/// Gets the rob mine.
	/// </summary>
	/// <returns>The rob mine.</returns>
	Packet.Mine GetRobMine();

	/// <summary>
	/// Gets the robbed times.
	/// </summary>
	/// <returns>The robbed times.</returns>
	int GetRobbedTimes();

	/// <summary>
	/// Gets the rob mine reward.
	/// </summary>
	/// <returns>The rob mine reward.</returns>
	Packet.Acquisition GetRobMineReward ();
	
	/// <summary>
	/// Gets the rob team member hp.
	/// </summary>
	/// <returns>The rob team member hp.</returns>
	/// <param name="partnerId">Partner identifier.</param>
	Packet.PartnerHP GetRobTeamMemberHp(long partnerId);

	/// <summary>
	/// Gets the rob guarder hp list.
	/// </summary>
	/// <returns>The rob guarder hp list.</returns>
	/// <param name="_locate">Locate.</param>
	List<Packet.PartnerHP> GetRobGuarderHpList(int _locate);
	
	/// <summary>
	/// Clears the rob mine.
	/// </summary>
	void ClearRobMine();

	/// <summary>
	/// Gets the diary list.
	/// </summary>
	/// <returns>The diary list.</returns>
	List<Packet.Diary> GetDiaryList();

	/// <summary>
	/// Gets the response.
	/// </summary>
	/// <returns><c>true</c>, if response was gotten, <c>false</c> otherwise.</returns>
	bool GetResponse();

	/// <summary>
	/// Gets the mine.
	/// </summary>
	/// <returns>The mine.</returns>
	/// <param name="_mindId">Mind identifier.</param>
	Packet.Mine GetMine(Int64 _mindId);

	/// <summary>
	/// Determines whether this instance is enough cost.
	/// </summary>
	/// <returns><c>true</c> if this instance is enough cost ; otherwise, <c>false</c>.</returns>
	bool IsExploreEnoughCost();
	/// <summary>
	/// Determines whether this instance is enough cost.
	/// </summary>
	/// <returns><c>true</c> if this instance is enough cost ; otherwise, <c>false</c>.</returns>
	bool IsRobEnoughCost();
	/// <summary>
	/// Gets the explore cost.
	/// </summary>
	/// <returns>The explore cost.</returns>
	int GetExploreCost();
	/// <summary>
	/// Gets the rob cost.
	/// </summary>
	/// <returns>The rob cost.</returns>
	int GetRobCost();
	/// <summary>
	/// Determines whether this instance is rob free.
	/// </summary>
	/// <returns><c>true</c> if this instance is rob free; otherwise, <c>false</c>.</returns>
	bool IsRobFree();

	/// <summary>
	/// Gets all mine data.
	/// </summary>
	/// <returns>The all mine data.</returns>
	IEnumerator GetAllMineData();

	/// <summary>
	/// Gets the mine data.
	/// </summary>
	/// <returns>The mine data.</returns>
	/// <param name="_mindId">Mind identifier.</param>
	IEnumerator GetMineData(int _mindId);

	/// <summary>
	/// Starts the mining.
	/// </summary>
	/// <returns>The mining.</returns>
	/// <param name="_mindId">Mind identifier.</param>
	IEnumerator StartMining(int _mindId);

	/// <summary>
	/// Gets the guarder info list.
	/// </summary>
	/// <returns>The guarder info list.</returns>
	/// <param name="type">Type.</param>
	/// <param name="resFunc">Res func.</param>
	IEnumerator GetGuarderInfoList(int type, Action<List<GuarderInfo>> resFunc);
	
	/// <summary>
	/// Selects the guarder.
	/// </summary>
	/// <returns>The guarder.</returns>
	/// <param name="_mindId">Mind identifier.</param>
	/// <param name="_locate">Locate.</param>
	/// <param name="_guarderInfoId">Guarder info identifier.</param>
	IEnumerator SelectGuarder(int _mindId, int _locate, int _guarderInfoId);

	/// <summary>
	/// Gets the mine reward.
	/// </summary>
	/// <returns>The mine reward.</returns>
	/// <param name="_mineId">Mine identifier.</param>
	/// <param name="resFunc">Res func.</param>
	IEnumerator GetMineReward(int _mineId, Action<Acquisition> resFunc);

	/// <summary>
	/// Gets the rob mine data.
	/// </summary>
	/// <returns>The rob mine data.</returns>
	IEnumerator GetRobMineData();

	/// <summary>
	/// Starts the explore.
	/// </summary>
	/// <returns>The explore.</returns>
	IEnumerator StartExplore();

	/// <summary>
	/// Frees the rob battle.
	/// </summary>
	/// <returns>The rob battle.</returns>
	IEnumerator FreeRobBattle();

	/// <summary>
	/// Starts the rob battle.
	/// </summary>
	/// <returns>The rob battle.</returns>
	/// <param name="_partnerIds">Partner identifiers.</param>
	/// <param name="_buffIds">Buff identifiers.</param>
	IEnumerator StartRobBattle (List<long> _partnerIds, List<long> _buffIds);

	/// <summary>
	/// Robs the battle finish.
	/// </summary>
	/// <returns>The battle finish.</returns>
	/// <param name="_myPartnerHpList">My partner hp list.</param>
	/// <param name="enemypartnerHpList">Enemypartner hp list.</param>
	IEnumerator RobBattleFinish(List<Packet.PartnerHP> _myPartnerHpList, List<Packet.PartnerHP> enemypartnerHpList);

	/// <summary>
	/// Gets the diary data.
	/// </summary>
	/// <returns>The diary data.</returns>
	IEnumerator GetDiaryData();
}
