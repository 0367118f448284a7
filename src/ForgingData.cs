/*
 * Forging terms for an equipment part, rarity and level: success rate, cost, and up to three
 * materials with their amounts.
 */
using UnityEngine;

public class ForgingData
{
    public long id;
    public int lockType;
    public int equipPart;
    public int rare;
    public int level;
    public int forgingSuccessRate;
    public int forgingCost;
    public ItemData forgingMaterials1;
    public int forgingAmount1;
    public ItemData forgingMaterials2;
    public int forgingAmount2;
    public ItemData forgingMaterials3;
    public int forgingAmount3;
}
