/*
 * Holds a weapon's attack level, rates and attack type, read from a Hashtable whose "value" list
 * gives them in that order, and writes them back in the same order.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;

public class WeaponValue
{
    private Actor holder;
    public AttStateValue attStateValue;
    private int atkType;

    public WeaponValue(Actor actor, System.Collections.Hashtable table)
    {
        holder = actor;

        System.Collections.ArrayList list = table["value"] as System.Collections.ArrayList;

        attStateValue = new AttStateValue();
        attStateValue.tempAtkLevel = System.Convert.ToInt32(list[0]);
        attStateValue.tempAtkRate = System.Convert.ToSingle(list[1]);
        attStateValue.tempDamageRate = System.Convert.ToSingle(list[2]);
        atkType = System.Convert.ToInt32(list[3]);

    }

    public void SetJsonTable(System.Collections.Hashtable table)
    {
        // All four go out as floats, so level and type come back as whole-number floats.
        float[] list = new[]
        {
            attStateValue.tempAtkLevel,
            attStateValue.tempAtkRate,
            attStateValue.tempDamageRate,
            atkType
        };

        // Hashtable.Add throws if the table already has a "value" key.
        table.Add("value", list);
    }
}
