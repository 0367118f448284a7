using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;

/// <summary>
/// 地板特效
/// </summary>
public class FloorEvent : Assets.Scripts.Battle.BaseComponet
{
    // Use this for initialization
    void Start()
    {
        // Marks the object so shots that collide with floors end when they touch it.
        tag = "Floor";
        gameObject.layer = LayerMask.NameToLayer("Floor");
    }
}
