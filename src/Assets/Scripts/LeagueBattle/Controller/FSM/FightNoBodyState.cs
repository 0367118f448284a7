/*
 * Empty state for a grid with no occupant: entering and updating do nothing, and it defines no
 * transitions of its own.
 */
namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightNoBodyState : FSMState
    {

        public FightNoBodyState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
        }

        public override void OnEnter(FSMState preState, object message)
        {
        }

        public override void Update()
        {
        }
    }
}
