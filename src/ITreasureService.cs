/*
 * Holds the owned treasure list and looks up treasure data by treasure, slice or partner ID, owned
 * treasures and their users by int SId, ability maxima, colours by ability level, and a homepage
 * hint.
 */
using Packet;
using System.Collections.Generic;
using UnityEngine;

public interface ITreasureService {
    List<Treasure> Treasures {
        get;
        set;
    }
    TreasureData GetTreasureData(long            treasureID_);
    TreasureData GetTreasureDataBySliceID(long   treasureSliceID_);
    TreasureData GetTreasureDataByPartnerID(long partnerID_);
    Treasure GetMyTreasure(int treasureSId_);
    Partner GetTreasureUser(int treasureSId_);
    void AddNewTreasure(Treasure newTreasure_);
    int GetRandomAbilityMaxValue(int abilityType_, TreasureData treasureData);
    Color GetTreasureAbilityColor(int abilityLv_);

    bool IsShowHomepageHint();
}
