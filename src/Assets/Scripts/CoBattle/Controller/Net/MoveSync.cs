/*
 * Sends and applies movement for a networked object. Every 0.25 seconds, the owning client sends
 * its position, facing and Time.time. Other clients turn each message into a Packet, ReceivePacket
 * keeps only newer ones and sets the target, and ClientUpdate moves the object each frame.
 * Depending on the flags, the object glides the remaining offset over InterpolationDuration, keeps
 * moving along the facing vector, or snaps straight to the received position.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle.Controller;

namespace Assets.Scripts.CoBattle.Controller.Net
{
public class MoveSync:NetSync
{
	/// <summary>
	/// When set, ReceivePacket pushes the received position forward along the movement vector by
	/// the elapsed time plus a random error within GlobalSetting.TimeSyncError.
	/// </summary>
	public bool IsPositionExtrapolated=false;
	public bool IsExtrapolation=false;
	public float InterpolationDuration = 0.25f;
	public bool IsInterpolation=true;

	float notifyTime = 0.25f;
	float tempNotifyTime = 0;
	enum Command
	{
		Move=0,
		Stop=1
	}
	string cmdPosition="P";
	string cmdDirection="Dir";
	string cmdTime="Ti";
	
	
	protected Vector3 _movementVector = Vector3.zero;
	protected Vector3 _interpolateDirection =Vector3.zero;
	protected Packet _latestPacket;
	protected float _accumulatedDelta = 0;

	public void Awake()
	{
		table=new Hashtable();
		SyncActionController.instance.addNotify(OnNotification);
	}
	
	public void Update()
	{
		tempNotifyTime+=Time.deltaTime;
		if(tempNotifyTime>notifyTime)
		{
			tempNotifyTime-=notifyTime;
			
			CmdSetMoveTarget(transform,Time.time);
		}
		ClientUpdate();
	}

	public void ClientUpdate()
	{
		if(IsLocal())
			return;
		if(IsExtrapolation)
		{
			// The movement vector is the sender's forward vector, roughly unit length, so
			// extrapolation moves at about one unit per second.
			transform.position += _movementVector*Time.deltaTime;
		}
		if(!IsInterpolation)
			return;
		if(_latestPacket==null)
			return;
		if (_accumulatedDelta >= InterpolationDuration)
		{
			return;
		}
		// Example with a 0.25 duration and 0.1-second frames: the steps are 0.1, 0.1 and then the
		// 0.05 left. That moves 40%, 40% and 20% of _interpolateDirection, so the whole offset is
		// covered and then movement stops.
		float remainingTime=InterpolationDuration - _accumulatedDelta;
		float t = Mathf.Min(remainingTime,Time.deltaTime);
		_accumulatedDelta += t;
		transform.position += (_interpolateDirection * t / InterpolationDuration);
	}
    Vector3 oldPos;
    //Client run
    public virtual void CmdSetMoveTarget(Transform transform,float time)
    {
		// Update calls this on every tick on all clients, so every client except the owner returns
		// here.
		if(!IsLocal())
			return ;
		table.Clear();
		Vector3 pos=transform.position;
		Vector3 dir=transform.forward;

		// Values travel as one-decimal strings, so the receiver sees positions to 0.1 units; for
		// example, 3.14 becomes "3.1".
		table.Add(cmdPosition,new string[3]{pos.x.ToString("F1"),pos.y.ToString("F1"),pos.z.ToString("F1")});
		table.Add(cmdDirection,new string[3]{dir.x.ToString("F1"),dir.y.ToString("F1"),dir.z.ToString("F1")});
		// This is the sender's Time.time, also rounded, and ReceivePacket uses it to order
		// packets.
		table.Add(cmdTime,time.ToString("F1"));
		SendCommand(table,cmdTarget,(int)Command.Move);
		oldPos=transform.position;
    }

    public virtual void RpcSetMoveTarget(Hashtable json)
    {
		ArrayList posArray=json[cmdPosition] as ArrayList;
		ArrayList dirArray=json[cmdDirection] as ArrayList;

		Vector3 pos=new Vector3(System.Convert.ToSingle(posArray[0]),System.Convert.ToSingle(posArray[1]),System.Convert.ToSingle(posArray[2]));
		Vector3 dir=new Vector3(System.Convert.ToSingle(dirArray[0]),System.Convert.ToSingle(dirArray[1]),System.Convert.ToSingle(dirArray[2]));
		float time=System.Convert.ToSingle(json[cmdTime]);

		ReceivePacket(new Packet(dir,pos,time));
    }
    public void ReceivePacket(Packet networkPacket)
    {
        if (_latestPacket == null)
            _latestPacket = networkPacket;
        else
        {
            // A packet with an equal or older timestamp is dropped, so a late duplicate cannot
            // move the object backwards.
            if (networkPacket.TimeSent <= _latestPacket.TimeSent)
                return;
        }
        _latestPacket = networkPacket;
        if (IsPositionExtrapolated)
            _latestPacket.Position += _latestPacket.MovementVector
                                    * (Time.time - _latestPacket.TimeSent + Random.Range(-GlobalSetting.Instance.TimeSyncError,GlobalSetting.Instance.TimeSyncError));

        transform.forward = _latestPacket.MovementVector;
        _movementVector = _latestPacket.MovementVector;
        _accumulatedDelta = 0;
        // The offset is measured from where the object stands now, so a glide that is still
        // unfinished is replaced by one that ends at the new position.
        _interpolateDirection=_latestPacket.Position-transform.position;
        // With both movement modes off, the object jumps straight to the received position.
        if (!IsExtrapolation && !IsInterpolation)
        {
            transform.position = _latestPacket.Position;
        }

    }

	public override void RunRpc (int command, Hashtable json)
	{
		// Every command number, Stop included, is handled as a move update.
		RpcSetMoveTarget(json);
	}



    /// <summary>
    /// One received movement sample: the facing vector, the position and the sender's timestamp.
    /// </summary>
    public class Packet
    {
        public Packet(Vector3 movement, Vector3 pos, float sent)
        {
            MovementVector = movement;
            Position = pos;
            TimeSent = sent;
        }
        public Vector3 MovementVector;
        public Vector3 Position;
        public float TimeSent;
    }
}
}
