/*
 * Declares league-battle partner data, fetched with a time and an optional callback, queried by
 * partner id, and cleared by CleanAllData.
 */
using UnityEngine;
using System.Collections.Generic;
using Packet;

public interface ILeagueBattlePartnerService
{
  List<Packet.Partner> partners { get; set; }

	void GetLeagueBattlePartnersData(long nowTime, System.Action callback = null);
	
  int GetPartnerBattlePower(long partnerId);
  
  PartnerData GetPartnerDataByID(long partnerID_);

  PartnerTotalAbility GetMyPartnerTotalAbility(Packet.Partner partner_);

	void CleanAllData();
}
