/*
 * Drop table read by DropDataExtensions.GetItems: fixed drops first, then dropTimes weighted rolls
 * over its groups.
 */
using UnityEngine;

public class DropData
{
    public long id;
    public MustDropGroupData[] mustDropGroup;
    public int unidentifiedPr;
    public int dropTimes;
    public int noDropPr;
    public int normalPr;
    public int materialPr;
    public int equipmentPr;
    public DropGroupData[] dropGroup;
}
