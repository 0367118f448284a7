/*
 * Evolution terms for an id: success rate, cost, and up to three material items with their
 * amounts.
 */
using UnityEngine;

public class EvolveData
{
    public long id;
    public int evolveSuccessRate;
    public int evolveCost;
    public ItemData evolveMaterials1;
    public int evolveAmount1;
    public ItemData evolveMaterials2;
    public int evolveAmount2;
    public ItemData evolveMaterials3;
    public int evolveAmount3;
}
