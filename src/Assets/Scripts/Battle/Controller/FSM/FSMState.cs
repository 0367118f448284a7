using System;
namespace Assets.Scripts.Battle.Controller.FSM
{
    /// <summary>
    /// FSM状态基类
    /// </summary>
    public abstract class FSMState<T>
    {
        /// <summary>
        /// When set, ReturnPreState goes back here instead of to the machine's last state.
        /// </summary>
        public FSMState<T> preState;
        public int stateID;
        /// <summary>
        /// The controller is not kept here; subclasses store it themselves.
        /// </summary>
        public FSMState(T controller, int state)
        {
            stateID = state;
        }

        /// <summary>
        /// Update must be combined with <see cref="Controller.FSMController.fSMService</see>.Update ... to cooperate
        /// </summary>
        public virtual void Update() { }

        /// <summary>
        /// FixedUpdate must be combined with <see cref="Controller.FSMController.fSMService</see>.FixedUpdate ... to cooperate
        /// </summary>
        public virtual void FixedUpdate() { }
         
        /// <summary>
        /// 取得出入后执行的状态
        /// </summary>
        /// <param name="trans"></param>
        /// <returns></returns>
        public int GetOutputState(Transition trans)
        {
            return trans.stateId;
        }

        /// <summary>
        /// 出入这个状态时会被执行的动作
        /// </summary>
        /// <param name="preState"></param>
        public virtual void OnEnter(FSMState<T> preState, object message = null)
        {

        }

        /// <summary>
        /// 退出这个状态时会被执行的动作
        /// </summary>
        public virtual void OnExit()
        {


        }
        /// <summary>
        /// This is called on the target state with its own id before any exit runs. Returning false
        /// cancels the transition. message is the params array, or null if a Transition had none.
        /// </summary>
        public virtual bool CanChange(int id, object message)
        {
            return true;

        }

        /// <summary>
        /// The machine calls AnyState's handler first, then the current state's.
        /// </summary>
        public virtual void OnNotification(object sender, EventArgs e) { }
    }
}
