/*
 * Contract for the AngelEye mode, covering country choice, grid reads, cleansing grids with
 * partners, and a boss battle fought by an attack team. Its coroutine methods report results
 * through their Action parameters, because an iterator method cannot return a value to its caller.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;

public interface IAngelEyeService
{
	bool IsOpeningAngelEye { get; set; }

	long GetSelectCountry();

	AngelEyeGrid GetAngelEyeGrid(int index);

	List<long> GetCleansingPartnerList();

	bool GetCleansingPartnerStatus(long _partnerId);

	List<CountryData> GetOpenCountryrList();

	/// <summary>
	/// There are two GetBossHP overloads: this one returns its value at once, while the coroutine
	/// overload, which takes a grid index, passes its value to resFunc instead.
	/// </summary>
	long GetBossHP();

	void AngelEyeInit(AngelEyeInitPacket angelEyeInitPacket);

	IEnumerator SelectCountry(long _countryId);

	void InitGetGridData();

	IEnumerator GetGridData();

	IEnumerator StartCleansing(int _index, long _partnerId);

	IEnumerator CleansingFinish(int _index, System.Action resFunc);

	/// <summary>
	/// Speed-up takes both a type and a costAmount, and its result arrives only through resFunc
	/// after the coroutine has run.
	/// </summary>
	IEnumerator CleansingSpeedUp(int _index, int _type, int costAmount, System.Action resFunc);

	IEnumerator GetCleansingReward(int _index, System.Action<Package> resFunc);

	IEnumerator StartOneTouchCleansing(int oriGridIndex, System.Action endFunc);

	IEnumerator OneTouchCleansingFinish(System.Action endFunc);

	List<AngelEyeGrid> GetCanFinishAngelEyeGrids();

	IEnumerator GetBossHP(int _index, System.Action<long> resFunc);

	IEnumerator StartBossBattle(long _battleHelperId, List<long> _partnerIds);

	IEnumerator BossBattleFinish(long _bossHp, System.Action<AngelEyeBossBattleResultPacketRes> resFunc);

	bool GetResponse();

	void SetupAttackTeam(long[] attackTeam);

	Partner[] AttackTeam { get; }

	long[] GetAttackTeamIds();

	void AddFinishGrid(int gridIndex);

	int FinishGridCount();

	bool IsCanClearsingNow();

	bool IsPartnersIdle();

	void AngelEyeReorganizeData();

	bool AngelEyeSystemIsOpen();

	bool CheckAngelEyeHint();
}
