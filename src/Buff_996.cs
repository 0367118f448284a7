using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Flow;
using Assets.Scripts.Battle.View.Effect;

/// <summary>
/// 使用技能改变4次buff
/// </summary>
public class Buff_996 : Buff
{

}
