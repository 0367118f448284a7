/*
 * Drives one battle combatant: an ActorModel holds its stats, an FSMSystem<Actor> holds its
 * behaviour states, and the ActorMove, ActorView, AIController and ActorSync components are
 * fetched lazily and cached. Awake builds the helper objects and adds ActorMove. Initialize then
 * loads skills, sets run speed, builds the state machine by reflection and enters IdleState at
 * full HP. Commands such as Ice, Pause or Kill become FSM notifications or transitions, and Update
 * and FixedUpdate forward to the FSM once it exists. Damage flows from HitTarget into the target's
 * DoHurtProcess, and target lookup reads ActorManager.instance.all by id.
 */
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller.ActorPackage.AniState;
using Assets.Scripts.Battle.Controller.Ai;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.CoBattle.Controller.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage
{
	public class Actor : BaseComponet
	{
		/// <summary>
		/// Actor states that other code checks by number.
		/// </summary>
		public enum State
		{
			/// <summary>
			/// Reuses the FSM's DeadState number, so casting to int compares equal to fsm state
			/// ids.
			/// </summary>
			Dead = FSM.StateID.DeadState,
		}
		public ActorModel model;
		public FSMSystem<Actor> fsm;
		public bool isYMove;
		/// <summary>
		/// Team number. InitLayer maps it to a physics layer named ActorGroup plus this number, and
		/// SetAttackTarget and FindTargetByScope reject actors that share it.
		/// </summary>
		public int group;
		public SkillData lastUseSkillData;
		private AiFindCondition findCondition;
		private AttackTarget attackTarget;
		protected ActorView tempActorView;
		protected ActorMove tempActorMove;
		protected AIController tempAiController;
		public AttStateValue currentAttValue;
		public bool isRepel;
		public AIController aiControll;
		/// <summary>
		/// Created in the constructor with this actor as owner. DoHurt and DoBuffHurt delegate to
		/// it.
		/// </summary>
		public DoHurtProcess doHurt;
		public bool dpsDebug;
		/// <summary>
		/// Holds each damage value dealt by HitTarget while dpsDebug is set. GetDpsValue sums it.
		/// </summary>
		public List<float> dpsList;
		[HideInInspector]
		public bool isClient;
		private ActorSync tempActorSync;
		/// <summary>
		/// The constructor runs when the component is created, so the hurt processor and the DPS
		/// list already exist before any Unity callback.
		/// </summary>
		public Actor()
		{
			this.dpsList = new List<float>();
			this.doHurt = new DoHurtProcess(this);
		}
		public virtual void Awake()
		{
			// Instantiated prefabs get a (Clone) suffix. Stripping it keeps the name equal to the
			// prefab's.
			base.name = base.name.Replace("(Clone)", string.Empty);
			base.tag = "Actor";
			this.currentAttValue = new AttStateValue();
			this.attackTarget = new AttackTarget();
			this.findCondition = new AiFindCondition();
			// ActorMove is always added here, not looked up, so GetActorMove returns this cached
			// instance.
			this.tempActorMove = base.gameObject.AddComponent<ActorMove>();
			// Routes model change events to the view. It reads the field directly, so
			// tempActorView must already be assigned at this point.
			this.model.addNotify(new EventHandler(this.tempActorView.OnNotification));
		}
		private void Start()
		{
			// Applied in Start, after every Awake, and again in ToInitState, so a group assigned
			// after creation still reaches the layer.
			this.InitLayer();
		}
		private void InitLayer()
		{
			// Example: group 2 selects the layer named ActorGroup2.
			base.gameObject.layer = LayerMask.NameToLayer("ActorGroup" + this.group);
		}
		/// <summary>
		/// Order matters. Skills and speed come first, then InitCompleted builds the FSM, and only
		/// then does ToInitState run, because it needs fsm to be non-null.
		/// </summary>
		public void Initialize()
		{
			this.tempActorView.LoadSkill(this);
			// Copies the model's moveSpeed into ActorMove as both the current speed and the run
			// speed.
			this.GetActorMove().SetRunSpeed(this.GetRunSpeed());
            SetWeapons setWeapons = base.GetComponent<SetWeapons>();
			if (setWeapons != null)
			{
				setWeapons.SetWeaponHolder(this, null);
			}
            this.InitCompleted();
			this.ToInitState();
		}
		public float GetRunSpeed()
		{
			return this.model.attributes.moveSpeed.value;
		}
		/// <summary>
		/// Virtual hook for subclass setup. Overrides must still build the FSM, since Initialize
		/// calls ToInitState right after.
		/// </summary>
		protected virtual void InitCompleted()
		{
			this.initFSM();
		}
		public void IdleNoDo()
		{
			// Ignored in ChangeInState or ChangeOutState so those states are not disturbed. Ice
			// and Pause use the same guard, while RemoveIdleNoDo and Resume do not.
			if (this.fsm.currentState.stateID == (int)FSM.StateID.ChangeInState || this.fsm.currentState.stateID == (int)FSM.StateID.ChangeOutState)
			{
				return;
			}
			// The action reaches the FSM as a notification rather than as a direct transition.
			this.fsm.OnNotification(this, NormalEventArgs.GetInstance(new object[]
			{
				NormalEventArgs.Action.IdleNoDo
			}));
		}
		public void RemoveIdleNoDo()
		{
			this.fsm.OnNotification(this, NormalEventArgs.GetInstance(new object[]
			{
				NormalEventArgs.Action.RemoveIdleNoDo
			}));
		}
		public void Ice()
		{
			if (this.fsm.currentState.stateID == (int)FSM.StateID.ChangeInState || this.fsm.currentState.stateID == (int)FSM.StateID.ChangeOutState)
			{
				return;
			}
			this.fsm.OnNotification(this, NormalEventArgs.GetInstance(new object[]
			{
				NormalEventArgs.Action.Ice
			}));
		}
		public void Pause()
		{
			if (this.fsm.currentState.stateID == (int)FSM.StateID.ChangeInState || this.fsm.currentState.stateID == (int)FSM.StateID.ChangeOutState)
			{
				return;
			}
			this.fsm.OnNotification(this, NormalEventArgs.GetInstance(new object[]
			{
				NormalEventArgs.Action.Pause
			}));
		}
		public void Resume()
		{
			this.fsm.OnNotification(this, NormalEventArgs.GetInstance(new object[]
			{
				NormalEventArgs.Action.Resume
			}));
		}
		public void FixedUpdate()
		{
			// Both update loops return early until initFSM has created the FSM.
			if (this.fsm == null)
			{
				return;
			}
			this.fsm.FixedUpdate();
		}
		public virtual void Update()
		{
			if (this.fsm == null)
			{
				return;
			}
			this.fsm.Update();
		}
		public void SetState(int state)
		{
			this.fsm.SetCurrentStateNoUpdaste(state);
		}
		public void ToInitState()
		{
			// Refills HP to max and reapplies the layer before entering IdleState with an empty
			// message.
			this.model.SetHp(this.GetMaxHP(), true);
			this.InitLayer();
			this.fsm.PerformTransition((int)FSM.StateID.IdleState, new object[0]);
		}
		public void ReturnPreState()
		{
			this.fsm.ReturnPreState();
		}
		public FSMState<Actor> GetCurrentState()
		{
			return this.fsm.currentState;
		}
		public int GetCurrentStateId()
		{
			// Returns -1 before the FSM exists, so callers can query the state id at any time.
			// SetCurrentAttState records this value.
			if (this.fsm == null)
			{
				return -1;
			}
			return this.fsm.currentState.stateID;
		}
		public void PerformTransition(Transition tran)
		{
			this.PerformTransition(tran.stateId, tran.message);
		}
		public void PerformTransition(int id, params object[] message)
		{
			this.fsm.PerformTransition(id, message);
		}
		public virtual float GetAtk()
		{
			return 0f;
		}
		public float GetHP()
		{
			return this.model.attributes.hp.value;
		}
		public float GetMaxHP()
		{
			return this.model.attributes.hp.max;
		}
		/// <summary>
		/// Builds one state object per StateID value by reflection. Each enum name must match a
		/// class in the FSM namespace of this assembly that has a constructor taking (Actor, int).
		/// Example: the value DeadState maps to the type FSM.DeadState, constructed with this actor
		/// and its numeric id. A missing class makes GetType return null, and
		/// Activator.CreateInstance then throws.
		/// </summary>
		public void initFSM()
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			Array values = Enum.GetValues(typeof(Assets.Scripts.Battle.Controller.ActorPackage.FSM.StateID));
			this.fsm = new FSMSystem<Actor>();
			foreach (object stateValue in values)
			{
				Type type = executingAssembly.GetType("Assets.Scripts.Battle.Controller.ActorPackage.FSM." + Enum.GetName(typeof(Assets.Scripts.Battle.Controller.ActorPackage.FSM.StateID), stateValue));
				this.fsm.AddState((FSMState<Actor>)Activator.CreateInstance(type, new object[]
				{
					this,
					(int)stateValue
				}));
			}
			// Started only after every state has been added.
			this.fsm.Start();
		}
		public bool IsCanUlt()
		{
			// Ult is allowed in every state except idle-lock, down, dead and the two change
			// states. This includes HurtState and IceState, which IsControll rejects.
			return this.fsm.currentState.stateID != (int)FSM.StateID.IdleNoDoState && this.fsm.currentState.stateID != (int)FSM.StateID.DownState && this.fsm.currentState.stateID != (int)FSM.StateID.DeadState && this.fsm.currentState.stateID != (int)FSM.StateID.ChangeInState && this.fsm.currentState.stateID != (int)FSM.StateID.ChangeOutState;
		}
		public bool IsControll()
		{
			// Stricter than IsCanUlt. It is also false in Ice, Hurt, Pause, Roll and Ult, while
			// knocked airborne (frozen rotation per IsRepelFly), or while isYMove is set.
			return this.fsm.currentState.stateID != (int)FSM.StateID.IdleNoDoState && this.fsm.currentState.stateID != (int)FSM.StateID.IceState && this.fsm.currentState.stateID != (int)FSM.StateID.HurtState && this.fsm.currentState.stateID != (int)FSM.StateID.DownState && this.fsm.currentState.stateID != (int)FSM.StateID.PauseState && this.fsm.currentState.stateID != (int)FSM.StateID.DeadState && this.fsm.currentState.stateID != (int)FSM.StateID.RollState && this.fsm.currentState.stateID != (int)FSM.StateID.DeadState && this.fsm.currentState.stateID != (int)FSM.StateID.ChangeInState && this.fsm.currentState.stateID != (int)FSM.StateID.ChangeOutState && this.fsm.currentState.stateID != (int)FSM.StateID.UltState && !this.tempActorMove.IsRepelFly() && !this.isYMove;
		}
		public void SetCurrentAttState(AttState state)
		{
			this.currentAttValue.pAtkRate = state.patkRate;
			this.currentAttValue.atkRate = state.atkRate;
			this.currentAttValue.defRate = state.defRate;
			this.currentAttValue.defLevel = state.atkLevel;
			this.currentAttValue.shieldValue = state.shieldValue;
			// Stamps the FSM state the values were taken in. ResultCurrentAttState clears them
			// through Reset.
			this.currentAttValue.stateId = this.GetCurrentStateId();
		}
		public void ResultCurrentAttState()
		{
			this.currentAttValue.Reset();
		}
		public virtual Formula.Result HitTarget(Weapon weapon, Actor target)
		{
			// Damage is computed only on an actor whose isClient is false. Here the result is
			// null, so callers must handle null.
			if (this.isClient)
			{
				return null;
			}
			// The target applies the damage through its DoHurtProcess and returns the formula
			// result.
			Formula.Result result = target.DoHurt(weapon);
			if (this.dpsDebug)
			{
				this.dpsList.Add(result.value);
			}
			// For a client-side target, the hurt is shown locally only for Monster targets, and a
			// SetHitTarget event carrying the target and weapon goes to subscribers. A local
			// target always shows its hurt.
			if (target.isClient)
			{
                if (target is Monster)
                {
                    target.GetActorView().ShowHurt(result);
                }
                this.notify(NormalEventArgs.GetInstance(new object[]
                {
                    NormalEventArgs.Action.SetHitTarget,
                    target,
                    weapon
                }));
			}
			else
			{
				target.GetActorView().ShowHurt(result);
			}
			return result;
		}
		public Actor GetTarget(int id)
		{
			// Returns null when the manager is absent or the id is not registered.
			if (ActorManager.instance == null)
			{
				return null;
			}
			if (ActorManager.instance.all.ContainsKey(id))
			{
				return ActorManager.instance.all[id];
			}
			return null;
		}
		public void RemoveAttackTarget()
		{
			this.attackTarget.RemoveAttackTarget();
		}
		public void SetAttackTarget(Actor target, int hateValue = 0)
		{
			this.attackTarget.SetAttackTarget(target, this, hateValue);
		}
		/// <summary>
		/// Ignores ids that resolve to nothing, to a teammate or to a dead actor. Otherwise it sets
		/// the target with hate value 0.
		/// </summary>
		public void SetAttackTarget(int id)
		{
			Actor target = this.GetTarget(id);
			if (target == null)
			{
				return;
			}
			if (target.group == this.group)
			{
				return;
			}
			if (target.IsDie())
			{
				return;
			}
			this.SetAttackTarget(target, 0);
		}
		public Actor GetAttackTarget()
		{
			return this.attackTarget.target;
		}
		public GameObject GetAttackTargetGameObject()
		{
			if (this.attackTarget.target != null)
			{
				return this.attackTarget.target.gameObject;
			}
			return null;
		}
		public Actor FindTarget(int find, int targetType, float[] conditionValue)
		{
			return this.findCondition.FindTarget(this, find, targetType, conditionValue);
		}
		public IEnumerable<Actor> FindMinDistanceTargets(int targetType, float[] conditionValue = null)
		{
			if (ActorManager.instance == null)
			{
				return null;
			}
			Dictionary<int, Actor>.ValueCollection enumerable = ActorManager.instance.all.Values;
			return from s in enumerable.OrderBy((Actor s) => s.GetActorMove().GetDistance(base.gameObject))
			where this.findCondition.IsTarget(this, s, targetType)
			select s;
		}
		public void Kill()
		{
			// Does nothing if already dead. Otherwise it zeroes HP before the transition, so IsDie
			// is true even while DeadState is being entered.
			if (this.IsDie())
			{
				return;
			}
			this.model.attributes.hp.value = 0f;
			this.fsm.PerformTransition(new Transition((int)FSM.StateID.DeadState));
		}
		public bool IsDie()
		{
			// An actor counts as dead in DeadState or at HP 0 or below, but never before the FSM
			// exists.
			return this.fsm != null && (this.fsm.currentState.stateID == (int)FSM.StateID.DeadState || this.GetHP() <= 0f);
		}
		public virtual bool IsBreak()
		{
			return false;
		}
		public bool IsShieldFull()
		{
			return this.model.shieldValue.IsFull();
		}
		public bool IsInvincible()
		{
			// Invincible when the model flag is set, or during ult, AI special skill, roll, either
			// change state or the start show. Always false before the FSM exists.
			return this.fsm != null && (this.model.states.isInvincible || this.fsm.currentState.stateID == (int)FSM.StateID.UltState || this.fsm.currentState.stateID == (int)FSM.StateID.AiUseSpecialSkillState || this.fsm.currentState.stateID == (int)FSM.StateID.RollState || this.fsm.currentState.stateID == (int)FSM.StateID.ChangeOutState || this.fsm.currentState.stateID == (int)FSM.StateID.ChangeInState || this.fsm.currentState.stateID == (int)FSM.StateID.ShowStartState);
		}
		public virtual Formula.Result DoHurt(Weapon weapon)
		{
			return this.doHurt.DoHurt(weapon);
		}
		public void DoBuffHurt(int buffDamage)
		{
			this.doHurt.DoBuffHurt(buffDamage);
		}
		public Vector3 GetDirection(Transform trans)
		{
			return this.GetActorMove().GetDirection(trans.position, base.transform.position).normalized;
		}
		public override void OnNotification(object sender, EventArgs e)
		{
			this.fsm.OnNotification(this, e);
		}
		/// <summary>
		/// Probes left, right, forward and back, in that order, with raycasts of the given length.
		/// It returns a point half that distance along the first clear direction, with height
		/// offset removed, or the current position if all four rays hit. Example: distance 4 with
		/// the left side clear gives position plus left times 2.
		/// </summary>
		public Vector3? GetCanPos(float distance)
		{
			Vector3 position = base.transform.position;
			Vector3 vector = base.transform.TransformDirection(Vector3.forward);
			Vector3 vector2 = base.transform.TransformDirection(Vector3.right);
			if (!Physics.Raycast(position, -vector2, distance))
			{
				return new Vector3?(position + new Vector3(-vector2.x, 0f, -vector2.z) * distance / 2f);
			}
			if (!Physics.Raycast(position, vector2, distance))
			{
				return new Vector3?(position + new Vector3(vector2.x, 0f, vector2.z) * distance / 2f);
			}
			if (!Physics.Raycast(position, vector, distance))
			{
				return new Vector3?(position + new Vector3(vector.x, 0f, vector.z) * distance / 2f);
			}
			if (!Physics.Raycast(position, -vector, distance))
			{
				return new Vector3?(position + new Vector3(-vector.x, 0f, -vector.z) * distance / 2f);
			}
			return new Vector3?(position);
		}
		/// <summary>
		/// Picks the nearest enemy within scope that is in another group, has HP above 0 and is not
		/// in a Y move. Returns null if the list is null or nothing qualifies. Example: enemies at
		/// 3 and 7 with scope 5 give the one at 3.
		/// </summary>
		public Actor FindTargetByScope(float scope)
		{
			IEnumerable<Actor> enemyList = ActorManager.instance.GetEnemyList(this.group);
			Vector3 thisPosition = base.transform.position;
			if (enemyList != null)
			{
			    var nearest = (from y in
			            (from x in enemyList
			             select new beh<Actor, float>(x, Vector3.Distance(thisPosition, x.transform.position)))
			        where y.dist <= scope && this.@group != y.obj.@group && y.obj.GetHP() > 0f && !y.obj.isYMove
			        select y).OrderBy(x => x.dist).FirstOrDefault();
                if (nearest == null)
                {
                    return null;
                }
			    return nearest.obj;
			}
			return null;
		}
		public GameObject GetEffectRoot()
		{
			return this.GetActorView().GetEffectRoot();
		}
        /// <summary>
        /// Fetched once and cached. GetActorMove, GetAIController and GetActorSync follow the same
        /// pattern, so a component added later is found on the next call while the cache is still
        /// null.
        /// </summary>
        public ActorView GetActorView()
        {
            if (this.tempActorView == null)
            {
                this.tempActorView = base.GetComponent<ActorView>();
            }
            return this.tempActorView;
        }
		public ActorMove GetActorMove()
		{
			if (this.tempActorMove == null)
			{
				this.tempActorMove = base.GetComponent<ActorMove>();
			}
			return this.tempActorMove;
		}
		public AIController GetAIController()
		{
			if (this.tempAiController == null)
			{
				this.tempAiController = base.GetComponent<AIController>();
			}
			return this.tempAiController;
		}
		/// <summary>
		/// Adds an AIController only when aiControll is unset, so repeated calls reuse the same
		/// controller and just reload its data.
		/// </summary>
		public void InitAI(AIData[] data)
		{
			if (this.aiControll == null)
			{
				this.aiControll = base.gameObject.AddComponent<AIController>();
			}
			this.aiControll.isRun = true;
			this.aiControll.InitAiData(this, data);
		}
		public ActorSync GetActorSync()
		{
			if (this.tempActorSync == null)
			{
				this.tempActorSync = base.GetComponent<ActorSync>();
			}
			return this.tempActorSync;
		}
		/// <summary>
		/// Sums every recorded hit value. Returns 0 if nothing was recorded.
		/// </summary>
		public float GetDpsValue()
		{
			float totalDps = 0f;
			using (List<float>.Enumerator enumerator = this.dpsList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					float dps = enumerator.Current;
					totalDps += dps;
				}
			}
			return totalDps;
		}
	}
}
