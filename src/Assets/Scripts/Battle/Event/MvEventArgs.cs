/*
 * Event arguments sent from models to views; GetInstance reuses a single static instance and swaps
 * in the new model array, so a held reference sees later payloads.
 */
using System;

namespace Assets.Scripts.Battle.Event
{
    /// <summary>
    /// Send signal to views
    /// </summary>
    public class MvEventArgs : EventArgs
    {
        public enum Action
        {
            Fight,
            Pause,      //暫停
            InitTeam,   //初始化隊伍資訊
            AddCombo,   //加入連擊
            StartFerver, //開始Ferver模式
            FerverChange,//Ferver模式改變
            HpCahnge,      //血量更新
            ChangeCDTime,  //切換CD時間
            FriendCDTime,   //切換夥伴CD
            SpChange,       //SpUI更新
            ShieldChange,   //更新護盾
            AddBuff,       //加入Buff
            RemoveBuff,     //移除Buff
        }
        /// <summary>
        /// Laid out as the Action first and then its payload, e.g. ShieldChange with the shield
        /// percent, or AddBuff with buff id and actor id.
        /// </summary>
        public object[] model;

        private static MvEventArgs instance;
        public static MvEventArgs GetInstance(params object[] model)
        {
            if (instance == null) instance = new MvEventArgs();

            instance.model = model;

            return instance;
        }
        public override string ToString()
        {
            if (model == null) return base.ToString();

            return model[0].ToString();
        }
    }
}
