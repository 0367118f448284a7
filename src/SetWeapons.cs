/*
 * Turns the colliders of an array of Weapon components on or off, either weapon 0 alone or the
 * indices in a comma-separated string such as "0,2". It also gives every weapon the holder actor,
 * the skill and the actor's current attack value.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;

public class SetWeapons : MonoBehaviour
{
    public Weapon[] weapons;

    /// <summary>
    /// Acts only on weapons[0]; an empty array throws IndexOutOfRangeException.
    /// </summary>
    public void OpenWeaopnColider()
    {
        weapons[0].Open();
    }

    public void CloseWeaopnColider()
    {
        weapons[0].Close();
    }

    /// <summary>
    /// 可以設定,0,1,2,3 字串,使用「,」來分開號碼 開啟指定的weapon碰撞
    /// </summary>
    public void OpenTargetWeaopnColider(string value)
    {
        // Null or empty text does nothing. Otherwise each part is parsed with int.Parse, so "0,2"
        // opens weapons 0 and 2; indices at or past the array length are skipped, and non-numeric
        // parts throw FormatException.
        if (value != null && value != string.Empty)
        {
            string[] indexTexts = value.Split(',');
            foreach (string indexText in indexTexts)
            {
                int index = int.Parse(indexText);
                if (index < weapons.Length)
                {
                    weapons[index].Open();
                }
            }
        }
    }

    /// <summary>
    /// 可以設定,0,1,2,3 字串,使用「,」來分開號碼 關閉指定的weapon碰撞
    /// </summary>
    public void CloseTargetWeaopnColider(string value)
    {
        // Uses the same parsing as OpenTargetWeaopnColider but closes the weapons instead.
        if (value != null && value != string.Empty)
        {
            string[] indexTexts = value.Split(',');
            foreach (string indexText in indexTexts)
            {
                int index = int.Parse(indexText);
                if (index < weapons.Length)
                {
                    weapons[index].Close();
                }
            }
        }
    }

    public void SetWeaponHolder(Actor actor, SkillData skillData)
    {
        foreach (Weapon item in weapons)
        {
            // Every weapon gets the actor's currentAttValue as it stands at the time of this call.
            item.SetHolder(actor, skillData, actor.currentAttValue);
        }
    }
}
