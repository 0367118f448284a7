using System;
using System.Linq;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// Action points (WP) of the league battle: the current amount, its recovery of
    /// TERRITORYWAR_WP_ADD points every TERRITORYWAR_WP_ADD_TIME seconds up to the cap, and the
    /// player's coin for buying them. Changes are sent through the model as Wp and Ecoin events.
    /// </summary>
    public class WpModel
    {
        private LeagueBattleModel model;
        public int actionPoint;
        public int actionPointMax;
        public int ecoin;
        /// <summary>Points recovered each time.</summary>
        public int recoverPoint;
        private DateTime lastAddTime;
        private DateTime nowTime;

        public WpModel(LeagueBattleModel model)
        {
            this.model = model;
            recoverPoint = (int)ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_ADD);
            actionPointMax = (int)ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_LIMIT);
            lastAddTime = GameTimeModel.Now();
            nowTime = lastAddTime;
        }

        private TimeSpan GetRecoverSpan()
        {
            return TimeSpan.FromSeconds(ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_ADD_TIME));
        }

        /// <summary>
        /// Adds the points recovered since the last recovery time.
        /// </summary>
        public void Update()
        {
            nowTime = GameTimeModel.Now();
            TimeSpan span = GetRecoverSpan();
            if (span <= TimeSpan.Zero)
                return;
            if (actionPoint >= actionPointMax)
            {
                lastAddTime = nowTime;
                return;
            }
            int times = (int)((nowTime - lastAddTime).Ticks / span.Ticks);
            if (times <= 0)
                return;
            lastAddTime = lastAddTime.AddTicks(span.Ticks * times);
            SetActionPoint(Math.Min(actionPointMax, actionPoint + times * recoverPoint));
        }

        /// <summary>
        /// Takes the amount, the cap and the last recovery time from the fight state.
        /// </summary>
        public void SetWpStartTime(Packet.LeagueBattleGetFightStatePacketRes res)
        {
            if (res.actionPointMax > 0)
                actionPointMax = res.actionPointMax;
            if (res.lastAddWpTime > 0)
                lastAddTime = GameTimeModel.ConvertToLocalTime(res.lastAddWpTime);
            else
                lastAddTime = GameTimeModel.Now();
            SetActionPoint(res.actionPoint);
        }

        public void SetActionPoint(int point)
        {
            actionPoint = point;
            model.notify(MVEventArgs.GetInstance(MVEventArgs.Action.Wp, actionPoint));
        }

        public void SetEcoin(int ecoin)
        {
            this.ecoin = ecoin;
            model.notify(MVEventArgs.GetInstance(MVEventArgs.Action.Ecoin, ecoin));
        }

        public void BuyRecover(Packet.BuyWpPacketRes res)
        {
            SetActionPoint(res.wpAmount);
            SetEcoin(OutSideData.GetCoin());
        }

        public int GetMaxActionPoint()
        {
            return actionPointMax;
        }

        public BuyWpData[] GetBuyItemList()
        {
            return TeldatiaModuleManager.dataModule.LoadSourceData<BuyWpData>().ToArray();
        }

        /// <summary>
        /// Time until the next recovery; zero when full.
        /// </summary>
        public TimeSpan GetWpOneDurationTime()
        {
            if (actionPoint >= actionPointMax)
                return TimeSpan.Zero;
            TimeSpan left = lastAddTime + GetRecoverSpan() - nowTime;
            return left < TimeSpan.Zero ? TimeSpan.Zero : left;
        }

        /// <summary>
        /// Time until the points are full.
        /// </summary>
        public TimeSpan GetWpAllDurationTime()
        {
            if (actionPoint >= actionPointMax || recoverPoint <= 0)
                return TimeSpan.Zero;
            int times = (actionPointMax - actionPoint + recoverPoint - 1) / recoverPoint;
            return GetWpOneDurationTime() + TimeSpan.FromTicks(GetRecoverSpan().Ticks * (times - 1));
        }
    }
}
