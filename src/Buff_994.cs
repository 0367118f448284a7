using UnityEngine;
/// <summary>
/// 减少霸体量
/// </summary>
public class Buff_994 : Buff
{
    
}
