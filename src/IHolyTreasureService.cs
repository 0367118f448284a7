/*
 * Declares the player's holy treasure list and its lookups, plus a homepage hint check.
 */
using System.Collections.Generic;
using Packet;

public interface IHolyTreasureService
{
	List<Packet.HolyTreasure> HolyTreasures { get; set; }

	/// <summary>
	/// Lookups here take an int serial id, while GetHolyTreasureData takes a long id.
	/// </summary>
	Packet.HolyTreasure GetMyHolyTreasureByID(int holytTreasureSid_);

	HallowsData GetHolyTreasureData(long holyTreasureId_);

	Packet.Partner GetHolyTreasureUser(int holytTreasureSid_);

	void AddNewHolyTreasure(Packet.HolyTreasure holyTreasure_);

	bool IsShowHomepageHint ();
}
