/*
 * Joystick combo, fever and roll-button press signals, using the same shared-instance pattern as
 * NormalEventArgs, so each GetInstance call overwrites the previous model.
 */
using System;

namespace Assets.Scripts.Battle.Event
{
    /// <summary>
    /// 一般通知
    /// </summary>
    public class NormalEventArgs2 : EventArgs
    {
        /// <summary>
        /// Event目的
        /// </summary>
        public enum Action
        {
            JoystickComboDown,
            JoystickComboUp,
            JoystickFeverDown,
            JoystickFeverUp,
            RollButtonDown
        }

        public object[] model;

        private static NormalEventArgs2 instance;
        public static NormalEventArgs2 GetInstance(params object[] model)
        {
            if (instance == null) instance = new NormalEventArgs2();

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
