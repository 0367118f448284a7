/*
 * Decides which of a battle's three star conditions were met. GetBattleStar hands each
 * ThreeStarRuleData entry to Factory, which dispatches on the rule's type id to one check and logs
 * the outcome. The checks read live battle state from ActorManager, the stage timer and the battle
 * service flags. Numeric checks share CheckOperationLogic, which compares a measured value against
 * conditionValue using the rule's logic id. The result is a three-bit BitArray, one bit per
 * condition in order.
 */
using System.Collections;
using Assets.Scripts.Battle.Controller.ActorPackage;
using System.Linq;
using UnityEngine;


public class BattleThreeStarRule
{
    /// <summary>
    /// notPass is never assigned, so it keeps the default false; the two fields serve as named
    /// false and true results.
    /// </summary>
    private static bool notPass;
    private static bool pass = true;

    /// <summary>
    /// Force id passed to ActorManager.GetSelfList to get the side whose actors the hero checks
    /// inspect.
    /// </summary>
    private const int challengerForce = 1;

    /// <summary>
    /// Values of ThreeStarRuleData.type that Factory recognises; any other type fails.
    /// </summary>
    private const int BattleThreeStarType_CheckHerosNoDie = 1;
    private const int BattleThreeStarType_CheckFriendNoDie = 2;
    private const int BattleThreeStarType_CheckNoUseUlt = 3;
    private const int BattleThreeStarType_CheckUltFinalHit = 4;
    private const int BattleThreeStarType_CompleteInTime = 5;
    private const int BattleThreeStarType_CheckHerosHp = 6;
    private const int BattleThreeStarType_CheckHerosJob = 7;
    private const int BattleThreeStarType_CheckHerosElement = 8;
    private const int BattleThreeStarType_CheckHeroCount = 9;
    private const int BattleThreeStarType_CheckNoFriendBattle = 10;
    private const int BattleThreeStarType_CheckBossElementAdd = 11;
    private const int BattleThreeStarType_CheckBossRaceKillerAdd = 12;

    /// <summary>
    /// Values of ThreeStarRuleData.logic; each picks how the measured value (left side) is compared
    /// with conditionValue (right side).
    /// </summary>
    private const int EventProgressLogic_Greater = 1;
    private const int EventProgressLogic_Less = 2;
    private const int EventProgressLogic_GreaterEqua = 3;
    private const int EventProgressLogic_LessEqua = 4;
    private const int EventProgressLogic_Equal = 5;
    private const int EventProgressLogic_NoEqual = 6;

    public static BitArray GetBattleStar(BattleData battleData)
    {
        // A BitArray starts all false, so a null condition leaves its star unset instead of
        // stopping the loop.
        var index = new BitArray(3);
        var rules = new[] { battleData.firstStarCondition, battleData.secondStarCondition, battleData.thirdStarCondition };
        for (var i = 0; i < rules.Length; i++)
        {           
            if (rules[i] == null)
            {
                Debug.LogError(string.Format("請檢查:戰鬥({0}),三星條件第({1})個條件是Null", battleData.id, i));
            }
            else
            {
                var star = Factory(rules[i]);
                index[i] = star;
            }
        }
        return index;
    }

    private static bool Factory(ThreeStarRuleData threeStarRuleData)
    {
        // Defaults to failure, so an unrecognised type id earns no star.
        var isPass = notPass;

        switch (threeStarRuleData.type)
        {
            case BattleThreeStarType_CheckHerosNoDie:
                isPass = CheckHerosNoDie(threeStarRuleData);
                break;
            case BattleThreeStarType_CheckFriendNoDie:
                isPass = CheckFriendNoDie(threeStarRuleData);
                break;
            case BattleThreeStarType_CheckNoUseUlt:
                isPass = CheckNoUseUlt(threeStarRuleData);
                break;
            case BattleThreeStarType_CheckUltFinalHit:
                isPass = CheckUltFinalHit(threeStarRuleData);
                break;
            case BattleThreeStarType_CompleteInTime:
                isPass = CheckCompleteInTime(threeStarRuleData);
                break;
            case BattleThreeStarType_CheckHerosHp:
                isPass = CheckHerosHp(threeStarRuleData);
                break;
            case BattleThreeStarType_CheckHerosJob:
                isPass = CheckHerosJob(threeStarRuleData);
                break;
            case BattleThreeStarType_CheckHerosElement:
                isPass = CheckHerosElement(threeStarRuleData);
                break;
            case BattleThreeStarType_CheckHeroCount:
                isPass = CheckHeroCount(threeStarRuleData);
                break;
            case BattleThreeStarType_CheckNoFriendBattle:
                isPass = CheckNoFriendBattle(threeStarRuleData);
                break;
            case BattleThreeStarType_CheckBossElementAdd:
                isPass = CheckBossElementAdd();
                break;
            case BattleThreeStarType_CheckBossRaceKillerAdd:
                isPass = CheckBossRaceKillerAdd();
                break;
        }

        TeldatiaDebug.Log(string.Format("條件:({0}),ID:{1},完成:{2}",
            threeStarRuleData.description,
            threeStarRuleData.id,
            isPass
            ));

        return isPass;

    }

    
    private static bool CheckCompleteInTime(ThreeStarRuleData threeStarRuleData)
    {
        var isPass = notPass;
        // The timer's current reading is compared as it is, so conditionValue must use the same
        // unit: logic 4 with conditionValue 60 passes for a reading of 45 and fails for 61.
        var time = BattleView.instance.stageUI.timeAlarm.GetCurrentTime(); 
        if (CheckOperationLogic(threeStarRuleData, time))
        {
            isPass = pass;
        }

        return isPass;
    }

   
    private static bool CheckHerosNoDie(ThreeStarRuleData threeStarRuleData)
    {
        // Starts as passing and flips to failure on any dead actor, so an empty list passes.
        var isPass = pass;
        var actorModels = ActorManager.instance.GetSelfList(challengerForce);
        foreach (var actor in actorModels)
        {
            if (actor.IsDie())
            {
                isPass = notPass;
            }
        }
        return isPass;
    }

    
    private static bool CheckFriendNoDie(ThreeStarRuleData threeStarRuleData)
    {
        var isPass = pass;
        var Friend = ActorManager.instance.GetFriend();
        // A battle with no friend at all fails this rule, as well as one where the friend died.
        if (Friend == null)
        {
            isPass = notPass;
        }
        else if (Friend.IsDie())
        {
            isPass = notPass;
        }
        return isPass;
    }

    
    private static bool CheckHerosHp(ThreeStarRuleData threeStarRuleData)
    {
        var isPass = pass;
        var actorModels = ActorManager.instance.GetSelfList(challengerForce);
        foreach (var actor in actorModels)
        {
            // The HP fraction is multiplied by 100, so conditionValue is in percent, and every
            // actor must satisfy the comparison: logic 3 with conditionValue 50 fails if any actor
            // is at 0.4, which becomes 40.
            if (CheckOperationLogic(threeStarRuleData, actor.model.GetPercentHP() * 100f))
            {                
            }
            else
            {
                isPass = notPass;
            }
        }
        return isPass;
    }

    
    private static bool CheckHerosJob(ThreeStarRuleData threeStarRuleData)
    {
        var isPass = notPass;
        var actorModels = ActorManager.instance.GetSelfList(challengerForce);
        
        // Only Hero actors whose partner job id equals conditionType are counted. The rule's logic
        // is ignored and the count must equal conditionValue exactly, so conditionValue 2 fails
        // with three matching heroes.
        var selectJobCount =
                            actorModels.Where(x => (x is Hero) && ((Hero)x).GetModel().GetPartner().detail.jobType.id == threeStarRuleData.conditionType).Count();
        
        if (selectJobCount == threeStarRuleData.conditionValue)
        {
            isPass = pass;
        }

        return isPass;
    }

   
    private static bool CheckHerosElement(ThreeStarRuleData threeStarRuleData)
    {
        var isPass = notPass;
        var actorModels = ActorManager.instance.GetSelfList(challengerForce);

        // Counts the same way as CheckHerosJob but on the partner's element id; non-Hero actors
        // are never counted.
        var selectElementCount =
                            actorModels.Where(x => (x is Hero) && ((Hero)x).GetModel().GetPartner().detail.elementType.id == threeStarRuleData.conditionType).Count();

        if (selectElementCount == threeStarRuleData.conditionValue)
        {
            isPass = pass;
        }

        return isPass;
    }

    
    private static bool CheckHeroCount(ThreeStarRuleData threeStarRuleData)
    {
        var isPass = notPass;
        var actorModels = ActorManager.instance.GetSelfList(challengerForce);
        // Counts every actor in the list, Hero or not, then applies the rule's logic: logic 4 with
        // conditionValue 3 passes for a team of three or fewer.
        var heroCount = actorModels.Count();

         if (CheckOperationLogic(threeStarRuleData, heroCount))
         {
             isPass = pass;
         }

        return isPass;
    }

   
    private static bool CheckNoUseUlt(ThreeStarRuleData threeStarRuleData)
    {
        var isPass = pass;

        // The rule fails whenever the battle service's playerPlayUlt flag is set.
        if (TeldatiaModuleManager.dataModule.battleService.playerPlayUlt)
        {
            isPass = notPass;
        }

        return isPass;
    }

   
    private static bool CheckUltFinalHit(ThreeStarRuleData threeStarRuleData)
    {
        var isPass = notPass;

        // Passes only when the battle service has playerUltFinalHit set.
        if (TeldatiaModuleManager.dataModule.battleService.playerUltFinalHit)
        {
            isPass = pass;
        }

        return isPass;
    }

    private static bool CheckNoFriendBattle(ThreeStarRuleData threeStarRuleData)
    {
        var isPass = pass;
        var friend = ActorManager.instance.GetFriend();
        if (friend != null)
        {
            isPass = notPass;
        }

        return isPass;
    }

    /// <summary>
    /// This check and CheckBossRaceKillerAdd ignore the rule data and return the battle service
    /// flag directly.
    /// </summary>
    private static bool CheckBossElementAdd()
    {
        return TeldatiaModuleManager.dataModule.battleService.bossElementAdd;
    }

    private static bool CheckBossRaceKillerAdd()
    {
        return TeldatiaModuleManager.dataModule.battleService.bossRaceKillerAdd;
    }

  
    private static bool CheckOperationLogic(ThreeStarRuleData threeStarRuleData, float value)
    {
        // Starts false, so a logic id outside 1..6 never passes.
        var isPass = false;

        switch (threeStarRuleData.logic)
        {
            // Example: with conditionValue 3 and value 3, Greater (1) fails while GreaterEqua (3)
            // passes.
            case EventProgressLogic_Greater:
                if (value > threeStarRuleData.conditionValue)
                {
                    isPass = true;
                }
                break;
            case EventProgressLogic_Less:
                if (value < threeStarRuleData.conditionValue)
                {
                    isPass = true;
                }
                break;
            case EventProgressLogic_GreaterEqua:
                if (value >= threeStarRuleData.conditionValue)
                {
                    isPass = true;
                }
                break;
            case EventProgressLogic_LessEqua:
                if (value <= threeStarRuleData.conditionValue)
                {
                    isPass = true;
                }       
                break;
            case EventProgressLogic_Equal:
                if (value == threeStarRuleData.conditionValue)
                {
                    isPass = true;
                }   
                break;
            case EventProgressLogic_NoEqual:
                if (value != threeStarRuleData.conditionValue)
                {
                    isPass = true;
                }                
                break;
        }

        return isPass;
    }

}
