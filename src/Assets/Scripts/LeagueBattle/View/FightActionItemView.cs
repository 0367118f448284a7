using Assets.Scripts.LeagueBattle.Model;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// One row of the fight action list.
    /// </summary>
    public class FightActionItemView : BaseComponet
    {
        public UILabel labelMessage;

        public void UpdateView(EventActionData data)
        {
            labelMessage.text = data.GetFightActionString();
        }
    }
}
