/*
 * Drives a battle scene through a per-frame state machine and routes input events to the active
 * hero, the friend actor or that state machine. Roll, joystick and hero-switch events are handled
 * directly. moveHit carries the latest joystick destination between events, so a roll can use it.
 * Anything not matched falls through to the state machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using Assets.Scripts.Battle.Controller.Flow.FSM;
using UnityEngine.UI;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.Ai;
using Assets.Scripts.Battle.View.Effect;

namespace Assets.Scripts.Battle.Controller
{
  public class BattleController : BaseComponet
  {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside the component's lifetime.
    /// </summary>
    public static BattleController instance = null;

    /// <summary>
    /// Stays null until initFSM runs, and Update skips ticking until then.
    /// </summary>
    public FSMSystem<BattleController> fsm;

    /// <summary>
    /// 自定义
    /// </summary>
    public Vector3? moveHit = null;

    void Awake()
    {
      instance = this;
    }


    public void OnDestroy()
    {
      instance = null;
    }
    // Update is called once per frame
    void Update()
    {
      if (fsm != null)
      {
        fsm.Update();
      }
    }

    public virtual void initFSM()
    {
      // Every StateID member needs a class of the same name in the Flow.FSM namespace, with a
      // constructor taking this controller and the state's int value; a missing class leaves
      // dynType null and creation fails.
      var assembly = Assembly.GetExecutingAssembly();
      Array stateList = Enum.GetValues(typeof(StateID));
      this.fsm = new FSMSystem<BattleController>();
      foreach (var i in stateList)
      {
        System.Type dynType = assembly.GetType("Assets.Scripts.Battle.Controller.Flow.FSM." + Enum.GetName(typeof(StateID), i));
        fsm.AddState((FSM.FSMState<BattleController>)System.Activator.CreateInstance(dynType, new object[] { this, (int)i }));
      }
      this.fsm.Start();
    }


    public override void OnNotification(object sender, EventArgs e)
    {
      // Events are identified by their ToString text, compared against action names.
      var name = e.ToString();
      if (e is NormalEventArgs2)
      {
        var hero = ActorManager.instance.GetUseHero();
        if (name == NormalEventArgs2.Action.RollButtonDown.ToString())
        {
          if (hero == null)
          {
            return;
          }
          // While the joystick is held, the roll carries the joystick destination; otherwise a
          // plain Roll is sent.
          if (moveHit!=null)
          {
            hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Roll, moveHit));
          }else
            hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Roll));
        }
        else if (hero != null)
        hero.OnNotification(sender, e);

        return;
      }

      if (name == NormalEventArgs.Action.ChangeHero.ToString())
      {
        var args = (NormalEventArgs)e;
        var inHero = args.model[1] as Hero;

        var outHero = ActorManager.instance.GetUseHero();
        ChangeHero(inHero, outHero);
      }
      else if (name == NormalEventArgs.Action.FriendUlt.ToString())
      {
        var fried = ActorManager.instance.GetFriend();
        if (fried!=null)
        {
          fried.OnNotification(sender, e);
        }
      }
      else if(name == NormalEventArgs.Action.ChangeControlType.ToString())
      {
        var hero = ActorManager.instance.GetUseHero();
        var type=ChangeContorlType();
        // Switching to joystick control drops the hero's attack target, idles it and hides the
        // move marker.
        if (type == (int)OutSideData.ControllerType.Joystick)
        {
          hero.RemoveAttackTarget();
          hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Idle));
          EffectManager.Instance.ShowMovePoint(false);
        }
      }else if (name == NormalEventArgs.Action.JoystickMove.ToString())
      {
        var args = (NormalEventArgs)e;
        var axis = (Vector2)args.model[1];
        var hero = ActorManager.instance.GetUseHero();
        if (hero==null)
        {
          return;
        }
        // A deflection inside the dead zone gives null, so no FingerDown is sent and moveHit is
        // cleared.
        moveHit = GetJoystickMove(axis, hero);
        if (moveHit != null&&hero.gameObject.activeSelf)
        {
          hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.FingerDown, moveHit));
        }
      }else if (name == NormalEventArgs.Action.JoystickMoveEnd.ToString())
      {
        // Clearing moveHit makes later rolls use no destination.
        moveHit = null;
        var hero = ActorManager.instance.GetUseHero();
        if (hero == null)
        {
          return;
        }
        
        hero.OnNotification(sender, e);
      }
      else
      {
        // Events not handled above go to the state machine, once it exists.
        if (fsm!=null)
        {
          fsm.OnNotification(sender, e);
        }
        
      }
    }
    /// <summary>
    /// 换操作类型
    /// </summary>
    public int ChangeContorlType()
    {
      OutSideData.ChangeControlType();
      ActorManager.instance.SetAiType(OutSideData.ControlType);
      return OutSideData.ControlType;
    }

    protected void ChangeHero(Hero inHero, Hero outHero)
    {
      // Nothing happens if the outgoing hero is already leaving or the incoming one cannot switch.
      // Otherwise both heroes are notified before the manager swaps them.
      if (outHero.IsChangeOut())
      {
        return;
      }
      if (!inHero.IsCanChange())
      {
        return;
      }
      inHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.ChangeIn, outHero));
      outHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.ChangeOut, inHero));
      ActorManager.instance.ChangeHero(inHero, outHero);
    }

    /// <summary>
    /// 虚拟摇杆移动
    /// </summary>
    /// <param name="axis"></param>
    /// <param name="hero"></param>
    /// <returns></returns>
    public Vector3? GetJoystickMove(Vector2 axis, Hero hero)
    {
      if (CameraManager.instance != null)
      {
        // A deflection below 0.3 is treated as no input.
        if (axis.magnitude < 0.3)
        {
          return null;
        }
        else
        {
          var camera = CameraManager.instance.mainCamera;
          var aim = camera.transform.TransformDirection(Vector3.forward);
          aim.y = 0;
          aim = aim.normalized;
          // Camera forward rotated 90° about y: forward (0,0,1) gives right (1,0,0). With axis
          // (1,0) and runSpeed 5, the destination is 5 units along +x from the hero.
          var cameraRight = new Vector3(aim.z, 0, -aim.x);
          float h = axis.x;
          float v = axis.y;
          Vector3 move = (h * cameraRight + v * aim) * hero.GetActorMove().runSpeed;
          move += hero.transform.position;
          return move;
        }
      }
      else
      {
        return null;
      }

      
    }

    /// <summary>
    /// 延迟操作
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static IEnumerator WaitToDo(float time, Action action)
    {
      // Runs only when started as a coroutine, and invokes the action once after the delay.
      yield return new WaitForSeconds(time);
      action.Invoke();
    }
  }
}
