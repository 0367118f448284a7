/*
 * Registers the battle controller's OnNotification handler at Start, if a controller exists then.
 * Whenever a collider enters this trigger, it sends a CrossTrigger event carrying the entering
 * GameObject. The type and index fields are not read here.
 */
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Event;
using System;
using UnityEngine;

public class BattleCrossTrigger : BaseComponet
{

    public enum TriggerType
    {
        Next,   //    通關
        Boss    //    波王
    }

    public TriggerType type = TriggerType.Next;
    public int index;

	// Use this for initialization
	void Start () 
	{
        if (BattleController.instance != null)
            addNotify(new EventHandler(BattleController.instance.OnNotification));
	}

    void OnTriggerEnter(Collider other)
    {
        notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.CrossTrigger, other.gameObject));
    }
}
