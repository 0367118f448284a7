/*
 * Keeps the player's control mode as a static int saved in PlayerPrefs under "ControlType".
 * ChangeControlType cycles through Joystick, Support and Auto and saves each change.
 * LoadControlType reads the saved value and keeps the current one when nothing is stored.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.Model
{
    public class OutSideData
    {
        public static int ControlType;

        public enum ControllerType
        {
            Joystick,
            Support,
            Auto
        }

        public static void LoadControlType()
        {
            ControlType = PlayerPrefs.GetInt("ControlType", ControlType);
        }

        public static void ChangeControlType()
        {
            // Wraps past Auto: 2 (Auto) becomes 3, which resets to 0 (Joystick).
            ControlType++;
            if (ControlType > (int) ControllerType.Auto)
            {
                ControlType = (int) ControllerType.Joystick;
            }
            PlayerPrefs.SetInt("ControlType", ControlType);
        }

        public static bool IsJoystick()
        {
            return ControlType == (int) ControllerType.Joystick;
        }

        public static bool IsAuto()
        {
            return ControlType == (int) ControllerType.Auto;
        }
    }
}
