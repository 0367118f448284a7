/*
 * Chooses a target actor for AI from all actors registered with ActorManager. IsTarget filters
 * candidates by active state, death and group relation. FindTarget combines that filter with a
 * numeric search code whose values match FindCondition. It then either takes the first match in
 * registry order or sorts by HP, distance or attack and takes the lowest or highest match.
 */
using System.Linq;
using Assets.Scripts.Battle.Controller.ActorPackage;

namespace Assets.Scripts.Battle.Controller.Ai
{
  public class AiFindCondition
  {
    /// <summary>
    /// 是否生存
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool IsTarget(Actor actor, Actor target, int targetType)
    {
      // Inactive or dead actors are rejected before any group test, so they never count as enemy,
      // teammate or self.
      if (!target.gameObject.activeSelf)
      {
        return false;
      }
      if (target.IsDie())
      {
        return false;
      }
      // targetType holds TargetType values cast to int; any other value yields false.
      if (targetType == (int)TargetType.Enemy)
      {
        return actor.group != target.group;
      }
      if (targetType == (int)TargetType.Team)
      {
        // Team excludes the searching actor itself, while Self accepts only it.
        if (target == actor)
        {
          return false;
        }
        return actor.group == target.group;
      }
      if (targetType == (int)TargetType.Self)
      {
        return actor == target;
      }
      return false;
    }
    /// <summary>
    /// 敌人选中条件
    /// </summary>
    public enum FindCondition
    {
      //hp小于80%
      HpLess80 = 1,
      //hp小于60%
      HpLess60 = 2,
      //hp小于40%
      HpLess40 = 3,
      //最低血量
      HpMin = 4,
      //最高血量
      HpMax = 5,
      //最远
      DistanceMax = 6,
      //最近
      DistanceMin = 7,
      //最小攻击
      AtkMin = 8,
      //最大攻击
      AtkMax = 9,
      //有减益状态
      HaveDeBuff = 10,
      //不改变
      NoChange = 11,
      //距离大于X
      DistanceMore = 12,
      //距离小于X
      DistancelLess = 13
    }

    public enum TargetType
    {
      Enemy = 1,
      Team = 2,
      Self = 3
    }

    public Actor FindTarget(Actor actor, int searchCondition, int target, float[] conditionValue = null)
    {
      // Without an ActorManager there is nothing to search, so null is returned.
      if (ActorManager.instance == null)
      {
        return null;
      }
      var actors = ActorManager.instance.all.Values;
      //按照自己状态索敌
      if (searchCondition == 1)
      {
        // Codes 1–3, 12 and 13 return the first passing actor in registry order, not the weakest
        // or nearest. For example, 70 of 100 HP passes code 1 (70 < 80) but not code 2 (70 < 60
        // fails).
        return actors.FirstOrDefault(x => IsTarget(actor, x, target) && x.GetHP() < x.GetMaxHP() * 0.8);
      }
      if (searchCondition == 2)
      {
        return actors.FirstOrDefault(x => IsTarget(actor, x, target) && x.GetHP() < x.GetMaxHP() * 0.6);
      }
      if (searchCondition == 3)
      {
        return actors.FirstOrDefault(x => IsTarget(actor, x, target) && x.GetHP() < x.GetMaxHP() * 0.4);
      }
      if (searchCondition == 4)
      {
        // Sorting ascending and taking the first or last passing actor gives the minimum or
        // maximum; tied actors keep registry order.
        return actors.OrderBy(s => s.GetHP()).FirstOrDefault(x => IsTarget(actor, x, target));
      }
      if (searchCondition == 5)
      {
        return actors.OrderBy(s => s.GetHP()).LastOrDefault(x => IsTarget(actor, x, target));
      }
      if (searchCondition == 6)
      {
        // Distance runs from each candidate's ActorMove to the searching actor, so 6 gives the
        // farthest and 7 the nearest.
        return actors.OrderBy(s => s.GetActorMove().GetDistance(actor.gameObject)).LastOrDefault(x => IsTarget(actor, x, target));
      }
      if (searchCondition == 7)
      {
        return actors.OrderBy(s => s.GetActorMove().GetDistance(actor.gameObject)).FirstOrDefault(x => IsTarget(actor, x, target));
      }
      if (searchCondition == 8)
      {
        return actors.OrderBy(s => s.GetAtk()).FirstOrDefault(x => IsTarget(actor, x, target));
      }
      if (searchCondition == 9)
      {
        return actors.OrderBy(s => s.GetAtk()).LastOrDefault(x => IsTarget(actor, x, target));
      }
      if (searchCondition == 10)
      {
      }
      else if(searchCondition == 11)
      {
        // Returns the current attack target without applying IsTarget.
        return actor.GetAttackTarget();
      }
      else if (searchCondition == 12)
      {
        // conditionValue must hold at least one element here; conditionValue[0] is the distance
        // threshold, compared strictly.
        return actors.FirstOrDefault(x => IsTarget(actor, x, target) && actor.GetActorMove().GetDistance(x.gameObject) > conditionValue[0]);
      }
      else if (searchCondition == 13)
      {
        return actors.FirstOrDefault(x => IsTarget(actor, x, target) && actor.GetActorMove().GetDistance(x.gameObject) < conditionValue[0]);
      }
      return null;
    }
  }
}
