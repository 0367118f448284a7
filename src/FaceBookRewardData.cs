/*
 * A reward item and its amount, keyed by id, type and two values.
 */
using UnityEngine;

public class FaceBookRewardData
{
    public long id;
    public int type;
    public int value_1;
    public int value_2;
    public ItemData reward;
    public int rewardAmount;
}
