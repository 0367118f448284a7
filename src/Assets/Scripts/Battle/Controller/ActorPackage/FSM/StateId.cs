/*
 * Gives the actor state machine's transition targets readable int names, each equal to the number
 * of a StateID value. Because they are const, the numbers are fixed into the code that uses them
 * and change there only when that code is rebuilt.
 */
namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    /// <summary>
    /// Transition targets of the actor state machine by name: each is the StateID number of the
    /// state class it goes to.
    /// </summary>
    public static class StateId
    {
        public const int Idle = (int)StateID.IdleState;
        public const int IdleNoDo = (int)StateID.IdleNoDoState;
        public const int Run = (int)StateID.RunState;
        public const int Roll = (int)StateID.RollState;
        public const int Hurt = (int)StateID.HurtState;
        public const int FeverSkill = (int)StateID.FeverState;
        public const int Pause = (int)StateID.PauseState;
        /// <summary>
        /// The names need not match their StateID members: Break targets BreakDefState, Ulting
        /// targets UltState and Die targets DeadState.
        /// </summary>
        public const int Break = (int)StateID.BreakDefState;
        public const int Ice = (int)StateID.IceState;
        public const int Ulting = (int)StateID.UltState;
        public const int FriendUlt = (int)StateID.UltFriendState;
        public const int ChangeIn = (int)StateID.ChangeInState;
        public const int ChangeOut = (int)StateID.ChangeOutState;
        public const int Die = (int)StateID.DeadState;
        public const int UseSpeciallSkill = (int)StateID.AiUseSpecialSkillState;
        public const int MoveNow = (int)StateID.AiMoveNowState;
        public const int FeverJoystickComboDown = (int)StateID.JoystickAttackState;
    }
}
