using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The family save: partner HP kept on this device between runs (JSON under a PlayerPrefs key),
/// which VirtualServer reads back. The save is read once, on the first ReadFinish.
/// </summary>
public static class FamilySaveUtility
{
    private const string PARTNER_HP_KEY = "family_partner_hp";

    private static List<Packet.PartnerHP> partnerHp;

    /// <summary>
    /// Whether the save has been read; reads it when it has not.
    /// </summary>
    public static bool ReadFinish()
    {
        if (partnerHp == null)
        {
            Read();
        }
        return partnerHp != null;
    }

    /// <summary>
    /// The partners' HP in the save; empty before it is read or when it holds none.
    /// </summary>
    public static IEnumerable<Packet.PartnerHP> GetPartnerHP()
    {
        return partnerHp ?? new List<Packet.PartnerHP>();
    }

    private static void Read()
    {
        string json = PlayerPrefs.GetString(PARTNER_HP_KEY, string.Empty);
        List<Packet.PartnerHP> read = null;
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                read = JsonConvert.DeserializeObject<List<Packet.PartnerHP>>(json);
            }
            catch (JsonException e)
            {
                TeldatiaDebug.LogWarning("FamilySaveUtility: the partner HP save could not be read: " + e.Message);
            }
        }
        partnerHp = read ?? new List<Packet.PartnerHP>();
    }
}
