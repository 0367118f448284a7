/*
 * Shows the combined battle power of a set of partners. Each id is looked up among the player's
 * own partners, unknown ids are skipped, and the battlePower of each found partner's total ability
 * is summed into TotalPower.
 */
using UnityEngine;

public class ArenaSelfPowerCounter : MonoBehaviour 
{
    public UILabel TotalPower;

    private long allPower;
    private DataModule dataModule_;
    private DataModule dataModule
    {
        get
        {
            if (dataModule_ == null)
                dataModule_ = TeldatiaModuleManager.dataModule;
            return dataModule_;
        }
    }

    public void UpdateData(Packet.ChartsPlayerInfo info)
    {
        // When no label is assigned, a UILabel on the same object is used. If there is neither,
        // nothing is shown.
        if (TotalPower == null)
        {
            TotalPower = GetComponent<UILabel>();
            if (TotalPower == null)
                return;
        }
        UpdateData(info.partnerId.ToArray());

    }

    public void UpdateData(long[] partnerIds)
    {
        if (TotalPower == null)
        {
            TotalPower = GetComponent<UILabel>();
            if (TotalPower == null)
                return;
        }
        allPower = 0;

        foreach(long id in partnerIds)
        {
            Packet.Partner result = dataModule.partnerService.GetMyPartnerByID(id);
            if (result == null)
                continue;
            allPower += (dataModule.partnerService.GetMyPartnerTotalAbility(result)).battlePower;
        }

        GUIModule.SetupText(TotalPower, allPower.ToString());
    }
}
