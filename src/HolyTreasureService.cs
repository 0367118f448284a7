/*
 * Keeps the player's owned holy treasures and answers lookups about them. The static HallowsData
 * table is loaded lazily from the data module. Lookups also find which partner in the partner
 * service holds a given treasure sid.
 */
using System;
using System.Collections.Generic;
using Packet;
using System.Linq;

public class HolyTreasureService : ServiceBase, IHolyTreasureService
{
    /// <summary>
    /// Loaded from the data module on the first GetHolyTreasureData call, and loaded again whenever
    /// it is empty.
    /// </summary>
    private List<HallowsData> hallowDatas = new List<HallowsData>();

    private List<HolyTreasure> holyTreasures = new List<HolyTreasure>();
    public List<HolyTreasure> HolyTreasures { get { return holyTreasures; } set { holyTreasures = value; } }

    public HolyTreasure GetMyHolyTreasureByID(int holyTreasureSid_)
    {
        if (holyTreasures == null)
        {
            return null;
        }

        return holyTreasures.FirstOrDefault(x => x.id == holyTreasureSid_);
    }

    public HallowsData GetHolyTreasureData(long holyTreasureId_)
    {
        if (hallowDatas == null || hallowDatas.Count <= 0)
        {
            hallowDatas = TeldatiaModuleManager.dataModule.LoadSourceData<HallowsData>().ToList();
        }

        return hallowDatas.FirstOrDefault(x => x.id == holyTreasureId_);
    }

    /// <summary>
    /// Returns the first partner whose holyTreasureSid equals the given sid, or null when none
    /// holds it.
    /// </summary>
    public Partner GetHolyTreasureUser(int holytTreasureSid_)
    {
        Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
        return partners.FirstOrDefault(x => x.holyTreasureSid == holytTreasureSid_);
    }

    public void AddNewHolyTreasure(HolyTreasure holyTreasure_)
    {
        // Duplicates are checked with List.Contains, so the check follows HolyTreasure's equality,
        // not the id.
        if (holyTreasures.Contains(holyTreasure_))
        {
            return;
        }


        holyTreasures.Add(holyTreasure_);
    }

    // 神器是否有登錄首頁的需求
    public bool IsShowHomepageHint()
    {
        // Always false, so holy treasures never raise a homepage hint.
        return false;
    }
}
