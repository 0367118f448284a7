/*
 * Declares state IDs for the actor and flow state machines of battle and co-battle, animation
 * state names, and one observer callback interface. Three enums all named StateID sit in separate
 * namespaces, so the using directives pick which one a file means. Like-named states differ in
 * value between them; ShowStartState is 1, 3 and 2.
 */
namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public enum StateID
    {
        IdleState = 0,
        ShowStartState = 1,
        IdleNoDoState = 2,
        FindTargetState = 3,
        RunState = 4,
        RunWithTimeState = 5,
        RollState = 6,
        HurtState = 7,
        HurtFlyState = 8,
        HurtFlyPathState = 9,
        DownState = 10,
        FeverState = 11,
        FeverReleaseState = 12,
        PauseState = 13,
        BreakDefState = 14,
        IceState = 15,
        UltState = 16,
        UltFriendState = 17,
        ChangeInState = 18,
        ChangeOutState = 19,
        DeadState = 20,
        /// <summary>
        /// AnyState splits the plain states below it from the AI states above it, which start at
        /// 22.
        /// </summary>
        AnyState = 21,
        AiNothingState = 22,
        AiCircleMoveState = 23,
        AiRunOutState = 24,
        AiRunDistanceState = 25,
        AiAttackState = 26,
        AiMonsterUseSkillState = 27,
        AiComboAttackState = 28,
        AiUseThrowState = 29,
        AiUseSpecialSkillState = 30,
        AiMoveNowState = 31,
        AiFollowTargetState = 32,
        JoystickAttackState = 33,
    }
}

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public enum StateID
    {
        InitState = 0,
        ShowMapState = 1,
        ShowHeroState = 2,
        ShowStartState = 3,
        RoundStartState = 4,
        RoundBuildState = 5,
        RoundOverState = 6,
        ChangeSceneState = 7,
        FadeInSceneState = 8,
        BossShowState = 9,
        BossDeadState = 10,
        EliteDeadState = 11,
        PauseState = 12,
        OverState = 13,
        AnyState = 14,
        TutorialTipState = 15,
    }
}

namespace Assets.Scripts.Battle.Event
{
    /// <summary>
    /// An implementer gets BeNotify with the Observable that raised the event and an untyped
    /// argument it must cast itself.
    /// </summary>
    public interface Observabler
    {
        void BeNotify(Observable o, object arg);
    }
}

namespace Assets.Scripts.Battle.Model
{
    public enum AnimStateName
    {
        Run = 0,
        Roll = 1,
        Att01 = 2,
        Att02 = 3,
        Att03 = 4,
        MainSkill_01 = 5,
        MainSkill_02 = 6,
        Beaten = 7,
        Idle = 8,
        Victory = 9,
        Down = 10,
        Dead = 11,
        Stay = 12,
        Up = 13,
        SpecialSkill_01 = 14,
        SpecialSkill_02 = 15,
        SpecialSkill_03 = 16,
        ComboSkill_01 = 17,
        ComboSkill_02 = 18,
        Born = 19,
        Change = 20,
        Start = 21,
        StandUp = 22,
        Skill01 = 23,
        Skill02 = 24,
        Skill03 = 25,
        Skill04 = 26,
        Skill05 = 27,
        Drag = 28,
        /// <summary>
        /// None is last at 29, not 0, so default(AnimStateName) is Run rather than None.
        /// </summary>
        None = 29,
    }
}

namespace Assets.Scripts.Battle.View.ActorPackage
{
    /// <summary>
    /// Kept apart from AnimStateName: Idle is 0 here but 8 there, so casting between the two by
    /// number picks the wrong state.
    /// </summary>
    public enum CharAnimationState
    {
        Idle = 0,
        Run = 1,
        Roll = 2,
        Combo = 3,
        Combo2 = 4,
        FinalAtk = 5,
    }
}

namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public enum StateID
    {
        /// <summary>
        /// WaitToStartState takes 0, which pushes InitState to 1, unlike the battle flow StateID,
        /// where InitState is 0.
        /// </summary>
        WaitToStartState = 0,
        InitState = 1,
        ShowStartState = 2,
        RoundStartState = 3,
        RoundBuildState = 4,
        RoundOverState = 5,
        ChangeSceneState = 6,
        FadeInSceneState = 7,
        BossShowState = 8,
        BossDeadState = 9,
        OverState = 10,
        AnyState = 11,
    }
}
