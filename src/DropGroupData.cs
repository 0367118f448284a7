/*
 * One drop group row: a weight, an item and an amount for each of normal, material and equipment
 * drops, all read at a shared index.
 */
using UnityEngine;

public class DropGroupData
{
    public long group;
    public int sequence;
    public int normalPr;
    public ItemData normalDropID;
    public int normalDropAmount;
    public int materialPr;
    public ItemData materialDropID;
    public int materialDropAmount;
    public int equipmentPr;
    public ItemData equipmentDropID;
    public int equipmentAmount;
}
